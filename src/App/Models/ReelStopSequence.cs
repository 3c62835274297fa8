/*
 * Another int list tagged IBinaryPacket, with no members of its own.
 */
namespace App.Models
{
   public class ReelStopSequence : System.Collections.Generic.List<int>, IBinaryPacket
   {
      public ReelStopSequence()
      {
      }
   }
}
