/*
 * Extends ReelSpin with a bool flags list and a long seed. Its Clone override builds a
 * ReelSpinExtended, so the base fields and the new ones are copied together.
 */
namespace App.Models
{
   public class ReelSpinExtended : ReelSpin, System.ICloneable, IBinaryPacket
   {
      private System.Collections.Generic.List<bool> flags = new System.Collections.Generic.List<bool>();
      private long seed;

      public ReelSpinExtended()
      {
      }

      /// <summary>
      /// base(other) copies the ReelSpin fields first; then flags gets a new list, and a null flags
      /// list throws ArgumentNullException.
      /// </summary>
      public ReelSpinExtended(ReelSpinExtended other) : base(other)
      {
         flags = new System.Collections.Generic.List<bool>(other.flags as System.Collections.Generic.IEnumerable<bool>);
         seed = other.seed;
      }

      public System.Collections.Generic.List<bool> Flags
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

      public long Seed
      {
         get
         {
            return seed;
         }
         set
         {
            seed = value;
         }
      }

      public override object Clone()
      {
         ReelSpinExtended copy = new ReelSpinExtended(this);
         return copy;
      }
   }
}
