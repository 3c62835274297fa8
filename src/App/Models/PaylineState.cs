/*
 * Holds payline state: three long time values, a ReelSpin, a mode and a step, an int list, a list
 * of ReelSpinExtended and an active flag, behind get/set properties. The nyl and result properties
 * read and write the same fields as Spins and Indices, so both names see one list. Clone goes
 * through the copy constructor.
 */
namespace App.Models
{
   public class PaylineState : System.ICloneable, IBinaryPacket
   {
      private long start;
      private long end;
      /// <summary>
      /// elapsed is stored separately; nothing here computes it from start and end.
      /// </summary>
      private long elapsed;
      private ReelSpin spin = new ReelSpin();
      private int mode;
      private System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
      private System.Collections.Generic.List<ReelSpinExtended> spins = new System.Collections.Generic.List<ReelSpinExtended>();
      private int step;
      private bool isActive;

      public PaylineState()
      {
      }

      /// <summary>
      /// A null other or spin throws NullReferenceException; null indices or spins set through a
      /// property make the List constructor throw ArgumentNullException. spin is replaced through
      /// ReelSpin.Clone, which is virtual, so a ReelSpinExtended stored in spin is copied as one.
      /// </summary>
      public PaylineState(PaylineState other)
      {
         start = other.start;
         end = other.end;
         elapsed = other.elapsed;
         spin = other.spin.Clone() as ReelSpin;
         mode = other.mode;
         indices = new System.Collections.Generic.List<int>(other.indices as System.Collections.Generic.IEnumerable<int>);
         // ReelSpinExtended is a class, so the new spins list shares its elements with the source;
         // editing a spin's stops or flags shows in both states.
         spins = new System.Collections.Generic.List<ReelSpinExtended>(other.spins as System.Collections.Generic.IEnumerable<ReelSpinExtended>);
         step = other.step;
         isActive = other.isActive;
      }

      public long Start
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

      public long End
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

      public long Elapsed
      {
         get
         {
            return elapsed;
         }
         set
         {
            elapsed = value;
         }
      }

      public ReelSpin Spin
      {
         get
         {
            return spin;
         }
         set
         {
            spin = value;
         }
      }

      public int Mode
      {
         get
         {
            return mode;
         }
         set
         {
            mode = value;
         }
      }

      public System.Collections.Generic.List<int> Indices
      {
         get
         {
            return indices;
         }
         set
         {
            indices = value;
         }
      }

      /// <summary>
      /// Names the C00 machine reads: the free spins and the collection symbols of the bonus reels.
      /// </summary>
      [NotOnWire] public System.Collections.Generic.List<ReelSpinExtended> nyl { get { return Spins; } set { Spins = value; } }
      /// <summary>
      /// Assigning result replaces the Indices list itself, so a list set through either name is
      /// what the other name returns.
      /// </summary>
      [NotOnWire] public System.Collections.Generic.List<int> result { get { return Indices; } set { Indices = value; } }

      public System.Collections.Generic.List<ReelSpinExtended> Spins
      {
         get
         {
            return spins;
         }
         set
         {
            spins = value;
         }
      }

      public int Step
      {
         get
         {
            return step;
         }
         set
         {
            step = value;
         }
      }

      public bool IsActive
      {
         get
         {
            return isActive;
         }
         set
         {
            isActive = value;
         }
      }

      public virtual object Clone()
      {
         PaylineState copy = new PaylineState(this);
         return copy;
      }
   }
}
