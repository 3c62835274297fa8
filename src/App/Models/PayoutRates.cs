/*
 * Holds three int rates, small, medium and large, behind get/set properties; nothing orders them
 * or limits their range. Clone copies all three into a new PayoutRates through the copy
 * constructor.
 */
namespace App.Models
{
   public class PayoutRates : System.ICloneable, IBinaryPacket
   {
      private int small;
      private int medium;
      private int large;

      public PayoutRates()
      {
      }

      /// <summary>
      /// A null other throws NullReferenceException; all three values are ints, so the copy is
      /// fully independent.
      /// </summary>
      public PayoutRates(PayoutRates other)
      {
         small = other.small;
         medium = other.medium;
         large = other.large;
      }

      public int Small
      {
         get
         {
            return small;
         }
         set
         {
            small = value;
         }
      }

      public int Medium
      {
         get
         {
            return medium;
         }
         set
         {
            medium = value;
         }
      }

      public int Large
      {
         get
         {
            return large;
         }
         set
         {
            large = value;
         }
      }

      public virtual object Clone()
      {
         PayoutRates copy = new PayoutRates(this);
         return copy;
      }
   }
}
