/*
 * Holds one bool behind a get/set property; Clone returns a new FlagState carrying the same value,
 * built by a copy constructor that throws on a null source.
 */
namespace App.Models
{
   public class FlagState : System.ICloneable, IBinaryPacket
   {
      private bool enabled;

      public FlagState()
      {
      }

      public FlagState(FlagState other)
      {
         enabled = other.enabled;
      }

      public bool Enabled
      {
         get
         {
            return enabled;
         }
         set
         {
            enabled = value;
         }
      }

      public virtual object Clone()
      {
         FlagState copy = new FlagState(this);
         return copy;
      }
   }
}
