/*
 * A list of IntList lists, tagged IBinaryPacket, adding no members.
 */
namespace App.Models
{
   public class IntListGroup : System.Collections.Generic.List<IntList>, IBinaryPacket
   {
      public IntListGroup()
      {
      }
   }
}
