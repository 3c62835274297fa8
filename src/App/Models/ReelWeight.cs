/*
 * Holds an int weight and a long total behind get/set properties; nothing keeps total in line with
 * weight. Clone copies both into a new ReelWeight through the copy constructor, which throws for a
 * null source.
 */
namespace App.Models
{
   public class ReelWeight : System.ICloneable, IBinaryPacket
   {
      private int weight;
      private long total;

      public ReelWeight()
      {
      }

      public ReelWeight(ReelWeight other)
      {
         weight = other.weight;
         total = other.total;
      }

      public int Weight
      {
         get
         {
            return weight;
         }
         set
         {
            weight = value;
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

      public virtual object Clone()
      {
         ReelWeight copy = new ReelWeight(this);
         return copy;
      }
   }
}
