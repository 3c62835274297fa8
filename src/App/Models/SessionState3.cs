/*
 * Holds session values, start and end ints, an elapsed long, a Grid context and a checksum, behind
 * get/set properties. Clone uses the copy constructor, which copies the scalars and replaces
 * context with context.Clone().
 */
namespace App.Models
{
   public class SessionState3 : System.ICloneable, IBinaryPacket
   {
      private int start;
      private int end;
      private long elapsed;
      private Grid context = new Grid();
      /// <summary>
      /// checksum is stored as given; no member here computes it or checks it against the other
      /// fields.
      /// </summary>
      private long checksum;

      public SessionState3()
      {
      }

      /// <summary>
      /// A null other or context throws NullReferenceException; a Clone result that is not a Grid
      /// leaves context null.
      /// </summary>
      public SessionState3(SessionState3 other)
      {
         start = other.start;
         end = other.end;
         elapsed = other.elapsed;
         context = other.context.Clone() as Grid;
         checksum = other.checksum;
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

      public Grid Context
      {
         get
         {
            return context;
         }
         set
         {
            context = value;
         }
      }

      public long Checksum
      {
         get
         {
            return checksum;
         }
         set
         {
            checksum = value;
         }
      }

      public virtual object Clone()
      {
         SessionState3 copy = new SessionState3(this);
         return copy;
      }
   }
}
