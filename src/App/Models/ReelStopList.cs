/*
 * An int list tagged IBinaryPacket, with no members of its own.
 */
namespace App.Models
{
   public class ReelStopList : System.Collections.Generic.List<int>, IBinaryPacket
   {
      public ReelStopList()
      {
      }
   }
}
