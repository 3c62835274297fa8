/*
 * An int list tagged IBinaryPacket, with no members of its own.
 */
namespace App.Models
{
   public class IntList : System.Collections.Generic.List<int>, IBinaryPacket
   {
      public IntList()
      {
      }
   }
}
