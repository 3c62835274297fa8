/*
 * Pairs a packet body with one of eight SecondaryKind codes, 0 to 7, cast to uint for NetMessage's
 * constructor.
 */
namespace App.Models
{
  public class SecondaryRequest : NetMessage
  {
    public SecondaryRequest()
    {
    }
    public SecondaryRequest(SecondaryRequest.SecondaryKind id, IBinaryPacket body) : base((uint) id, body)  
    {
    }
    public enum SecondaryKind
    {
      Option0 = 0,
      Option1 = 1,
      Option2 = 2,
      Option3 = 3,
      Option4 = 4,
      Option5 = 5,
      Option6 = 6,
      Option7 = 7,
    }
  }
}
