/*
 * Holds one int total behind a get/set property; Clone returns a new LineCounter with the same
 * total, built by a copy constructor that throws on a null source.
 */
namespace App.Models
{
   public class LineCounter : System.ICloneable, IBinaryPacket
   {
      private int total;

      public LineCounter()
      {
      }

      public LineCounter(LineCounter other)
      {
         total = other.total;
      }

      public int Total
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
         LineCounter copy = new LineCounter(this);
         return copy;
      }
   }
}
