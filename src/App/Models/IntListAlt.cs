/*
 * Same shape as IntList: an int list tagged IBinaryPacket, nothing added.
 */
namespace App.Models
{
   public class IntListAlt : System.Collections.Generic.List<int>, IBinaryPacket
   {
      public IntListAlt()
      {
      }
   }
}
