/*
 * A NetMessage whose constructor passes a SymbolKind, cast to uint, and a packet to the base
 * message.
 */
namespace App.Models
{
   public class ReelSet : NetMessage
   {
      public enum SymbolKind : int
      {
         Blank = 0,
         Cherry = 1,
         Bar = 2,
         Seven = 3,
         Bell = 4,
         Lemon = 5,
         Wild = 6,
         Scatter = 7
      }

      public ReelSet()
      {
      }

      public ReelSet(ReelSet.SymbolKind kind, IBinaryPacket packet) : base((uint)kind, packet)
      {
      }
   }
}
