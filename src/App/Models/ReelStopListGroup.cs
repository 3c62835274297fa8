/*
 * A list of ReelStopList lists, tagged IBinaryPacket, adding no members.
 */
namespace App.Models
{
   public class ReelStopListGroup : System.Collections.Generic.List<ReelStopList>, IBinaryPacket
   {
      public ReelStopListGroup()
      {
      }
   }
}
