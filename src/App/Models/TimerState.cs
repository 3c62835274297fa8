/*
 * Holds one int ticks behind a get/set property; Clone returns a new TimerState with the same
 * count through the copy constructor.
 */
namespace App.Models
{
   public class TimerState : System.ICloneable, IBinaryPacket
   {
      private int ticks;

      public TimerState()
      {
      }

      public TimerState(TimerState other)
      {
         ticks = other.ticks;
      }

      public int Ticks
      {
         get
         {
            return ticks;
         }
         set
         {
            ticks = value;
         }
      }

      public virtual object Clone()
      {
         TimerState copy = new TimerState(this);
         return copy;
      }
   }
}
