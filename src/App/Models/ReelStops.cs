/*
 * Holds a start and end int, a PaylineState and a Grid behind get/set properties. Clone uses the
 * copy constructor, which clones both objects, so the copy gets its own payline.
 */
namespace App.Models
{
   public class ReelStops : System.ICloneable, IBinaryPacket
   {
      private int start;
      private int end;
      private PaylineState payline = new PaylineState();
      private Grid cache = new Grid();

      public ReelStops()
      {
      }

      /// <summary>
      /// Throws NullReferenceException when other, payline or cache is null; an as cast that fails
      /// leaves the field null. Nothing here keeps end at or after start.
      /// </summary>
      public ReelStops(ReelStops other)
      {
         start = other.start;
         end = other.end;
         payline = other.payline.Clone() as PaylineState;
         cache = other.cache.Clone() as Grid;
      }

      public int Start
      {
         get
         {
            return start;
         }
         set
         {
            start = value;
         }
      }

      public int End
      {
         get
         {
            return end;
         }
         set
         {
            end = value;
         }
      }

      public PaylineState Payline
      {
         get
         {
            return payline;
         }
         set
         {
            payline = value;
         }
      }

      public Grid Cache
      {
         get
         {
            return cache;
         }
         set
         {
            cache = value;
         }
      }

      public virtual object Clone()
      {
         ReelStops copy = new ReelStops(this);
         return copy;
      }
   }
}
