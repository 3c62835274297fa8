/*
 * Holds one spin's values, an index, a count, a time and two int lists, behind get/set properties.
 * Clone goes through the copy constructor, which copies the scalars and gives symbols and stops
 * new lists, so the copy can be edited without touching the source.
 */
namespace App.Models
{
   public class ReelSpin : System.ICloneable, IBinaryPacket
   {
      private int index;
      private System.Collections.Generic.List<int> symbols = new System.Collections.Generic.List<int>();
      private System.Collections.Generic.List<int> stops = new System.Collections.Generic.List<int>();
      private int count;
      private long time;

      public ReelSpin()
      {
      }

      /// <summary>
      /// A null other throws NullReferenceException; a list set to null through Symbols or Stops
      /// makes the List constructor throw ArgumentNullException.
      /// </summary>
      public ReelSpin(ReelSpin other)
      {
         index = other.index;
         symbols = new System.Collections.Generic.List<int>(other.symbols as System.Collections.Generic.IEnumerable<int>);
         stops = new System.Collections.Generic.List<int>(other.stops as System.Collections.Generic.IEnumerable<int>);
         count = other.count;
         time = other.time;
      }

      public int Index
      {
         get
         {
            return index;
         }
         set
         {
            index = value;
         }
      }

      public System.Collections.Generic.List<int> Symbols
      {
         get
         {
            return symbols;
         }
         set
         {
            symbols = value;
         }
      }

      public System.Collections.Generic.List<int> Stops
      {
         get
         {
            return stops;
         }
         set
         {
            stops = value;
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

      public long Time
      {
         get
         {
            return time;
         }
         set
         {
            time = value;
         }
      }

      /// <summary>
      /// Virtual; ReelSpinExtended overrides it, so cloning through a ReelSpin reference still
      /// returns the extended type.
      /// </summary>
      public virtual object Clone()
      {
         ReelSpin copy = new ReelSpin(this);
         return copy;
      }
   }
}
