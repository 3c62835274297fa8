/*
 * Pairs a packet body with one of 28 CommandId codes; the constructor casts the code to uint for
 * NetMessage, so Code5 reaches the base constructor as 5.
 */
namespace App.Models
{
  public class CommandRequest : NetMessage
  {
    public CommandRequest()
    {
    }
    public CommandRequest(CommandRequest.CommandId id, IBinaryPacket body) : base((uint) id, body)  
    {
    }
    public enum CommandId
    {
      Code0 = 0,
      Code1 = 1,
      Code2 = 2,
      Code3 = 3,
      Code4 = 4,
      Code5 = 5,
      Code6 = 6,
      Code7 = 7,
      Code8 = 8,
      Code9 = 9,
      Code10 = 10,
      Code11 = 11,
      Code12 = 12,
      Code13 = 13,
      Code14 = 14,
      Code15 = 15,
      Code16 = 16,
      Code17 = 17,
      Code18 = 18,
      Code19 = 19,
      Code20 = 20,
      Code21 = 21,
      Code22 = 22,
      Code23 = 23,
      Code24 = 24,
      Code25 = 25,
      Code26 = 26,
      Code27 = 27,
    }
  }
}
