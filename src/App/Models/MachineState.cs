/*
 * Holds machine values, four ints, a start and end long, one PaytableRow, a list of PaytableRow
 * and a Grid, behind get/set properties that store whatever they receive. Clone uses the copy
 * constructor, so the copy gets its own paytable object and row list, and a cache replaced by the
 * Grid's Clone result.
 */
namespace App.Models
{
   public class MachineState : System.ICloneable, IBinaryPacket
   {
      private int mode;
      private int level;
      private PaytableRow paytable = new PaytableRow();
      private System.Collections.Generic.List<PaytableRow> rows = new System.Collections.Generic.List<PaytableRow>();
      private int count;
      private int index;
      private long start;
      /// <summary>
      /// Nothing here keeps end at or after start, or count in line with rows.Count.
      /// </summary>
      private long end;
      private Grid cache = new Grid();

      public MachineState()
      {
      }

      /// <summary>
      /// A null other, paytable or cache throws NullReferenceException, and a rows list set to null
      /// makes the List constructor throw ArgumentNullException.
      /// </summary>
      public MachineState(MachineState other)
      {
         mode = other.mode;
         level = other.level;
         paytable = other.paytable.Clone() as PaytableRow;
         // PaytableRow is a class, so the new list shares its row objects with the source:
         // reordering rows in the copy is independent, but editing a row's payout shows in both.
         rows = new System.Collections.Generic.List<PaytableRow>(other.rows as System.Collections.Generic.IEnumerable<PaytableRow>);
         count = other.count;
         index = other.index;
         start = other.start;
         end = other.end;
         cache = other.cache.Clone() as Grid;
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

      public int Level
      {
         get
         {
            return level;
         }
         set
         {
            level = value;
         }
      }

      public PaytableRow Paytable
      {
         get
         {
            return paytable;
         }
         set
         {
            paytable = value;
         }
      }

      public System.Collections.Generic.List<PaytableRow> Rows
      {
         get
         {
            return rows;
         }
         set
         {
            rows = value;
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
         MachineState copy = new MachineState(this);
         return copy;
      }
   }
}
