/*
 * Holds layout values, width, height, depth and offset, a wild flag, an int positions list, start,
 * end and duration longs and a Grid buffer, behind get/set properties with no checks. Clone uses
 * the copy constructor, which copies the scalars, puts positions into a new list and replaces
 * buffer with its own Clone result.
 */
namespace App.Models
{
   public class ReelLayout : System.ICloneable, IBinaryPacket
   {
      private int width;
      private int height;
      private bool isWild;
      private int depth;
      /// <summary>
      /// Nothing ties the length of positions to width, height or depth; a caller can store any
      /// count.
      /// </summary>
      private System.Collections.Generic.List<int> positions = new System.Collections.Generic.List<int>();
      private int offset;
      private long start;
      private long end;
      /// <summary>
      /// duration is set on its own; no code here derives it from start and end or checks end
      /// against start.
      /// </summary>
      private long duration;
      private Grid buffer = new Grid();

      public ReelLayout()
      {
      }

      /// <summary>
      /// A null other or buffer throws NullReferenceException; positions set to null makes the List
      /// constructor throw ArgumentNullException; a non-Grid Clone result leaves buffer null.
      /// </summary>
      public ReelLayout(ReelLayout other)
      {
         width = other.width;
         height = other.height;
         isWild = other.isWild;
         depth = other.depth;
         positions = new System.Collections.Generic.List<int>(other.positions as System.Collections.Generic.IEnumerable<int>);
         offset = other.offset;
         start = other.start;
         end = other.end;
         duration = other.duration;
         buffer = other.buffer.Clone() as Grid;
      }

      public int Width
      {
         get
         {
            return width;
         }
         set
         {
            width = value;
         }
      }

      public int Height
      {
         get
         {
            return height;
         }
         set
         {
            height = value;
         }
      }

      public bool IsWild
      {
         get
         {
            return isWild;
         }
         set
         {
            isWild = value;
         }
      }

      public int Depth
      {
         get
         {
            return depth;
         }
         set
         {
            depth = value;
         }
      }

      public System.Collections.Generic.List<int> Positions
      {
         get
         {
            return positions;
         }
         set
         {
            positions = value;
         }
      }

      public int Offset
      {
         get
         {
            return offset;
         }
         set
         {
            offset = value;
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

      public long Duration
      {
         get
         {
            return duration;
         }
         set
         {
            duration = value;
         }
      }

      public Grid Buffer
      {
         get
         {
            return buffer;
         }
         set
         {
            buffer = value;
         }
      }

      public virtual object Clone()
      {
         ReelLayout copy = new ReelLayout(this);
         return copy;
      }
   }
}
