/*
 * Holds one pay table row of six ints behind get/set properties. Clone returns a new PaytableRow
 * whose fields all equal the source's, and since every field is an int, editing the copy never
 * reaches the original.
 */
namespace App.Models
{
   public class PaytableRow : System.ICloneable, IBinaryPacket
   {
      private int symbol;
      private int count;
      /// <summary>
      /// No code here keeps min at or below max, or count between them; the setters store any int.
      /// </summary>
      private int min;
      private int max;
      /// <summary>
      /// payout and multiplier are stored apart; no product of the two is computed here.
      /// </summary>
      private int payout;
      private int multiplier;

      public PaytableRow()
      {
      }

      /// <summary>
      /// Throws NullReferenceException if other is null.
      /// </summary>
      public PaytableRow(PaytableRow other)
      {
         symbol = other.symbol;
         count = other.count;
         min = other.min;
         max = other.max;
         payout = other.payout;
         multiplier = other.multiplier;
      }

      public int Symbol
      {
         get
         {
            return symbol;
         }
         set
         {
            symbol = value;
         }
      }

      public int Count
      {
         get
         {
            return count;
         }
         set
         {
            count = value;
         }
      }

      public int Min
      {
         get
         {
            return min;
         }
         set
         {
            min = value;
         }
      }

      public int Max
      {
         get
         {
            return max;
         }
         set
         {
            max = value;
         }
      }

      public int Payout
      {
         get
         {
            return payout;
         }
         set
         {
            payout = value;
         }
      }

      public int Multiplier
      {
         get
         {
            return multiplier;
         }
         set
         {
            multiplier = value;
         }
      }

      public virtual object Clone()
      {
         PaytableRow copy = new PaytableRow(this);
         return copy;
      }
   }
}
