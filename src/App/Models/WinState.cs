/*
 * Holds a win's values, kind, hits and flags ints, amount and total longs and a Grid detail,
 * behind get/set properties. Nothing ties total to amount or hits; callers keep any such rule.
 * Clone uses the copy constructor.
 */
namespace App.Models
{
   public class WinState : System.ICloneable, IBinaryPacket
   {
      private int kind;
      private int hits;
      private long amount;
      private Grid detail = new Grid();
      private long total;
      private int flags;

      public WinState()
      {
      }

      /// <summary>
      /// A null other or detail throws NullReferenceException; detail is replaced by its own Clone
      /// result, and one that is not a Grid leaves the field null.
      /// </summary>
      public WinState(WinState other)
      {
         kind = other.kind;
         hits = other.hits;
         amount = other.amount;
         detail = other.detail.Clone() as Grid;
         total = other.total;
         flags = other.flags;
      }

      public int Kind
      {
         get
         {
            return kind;
         }
         set
         {
            kind = value;
         }
      }

      public int Hits
      {
         get
         {
            return hits;
         }
         set
         {
            hits = value;
         }
      }

      public long Amount
      {
         get
         {
            return amount;
         }
         set
         {
            amount = value;
         }
      }

      public Grid Detail
      {
         get
         {
            return detail;
         }
         set
         {
            detail = value;
         }
      }

      public long Total
      {
         get
         {
            return total;
         }
         set
         {
            total = value;
         }
      }

      public int Flags
      {
         get
         {
            return flags;
         }
         set
         {
            flags = value;
         }
      }

      public virtual object Clone()
      {
         WinState copy = new WinState(this);
         return copy;
      }
   }
}
