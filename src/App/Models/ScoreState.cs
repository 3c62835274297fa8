/*
 * Holds an int points and a long bonus behind get/set properties. Clone returns a new ScoreState
 * with both values, so the copy is independent of the source.
 */
namespace App.Models
{
   public class ScoreState : System.ICloneable, IBinaryPacket
   {
      private int points;
      private long bonus;

      public ScoreState()
      {
      }

      /// <summary>
      /// Throws NullReferenceException if other is null.
      /// </summary>
      public ScoreState(ScoreState other)
      {
         points = other.points;
         bonus = other.bonus;
      }

      public int Points
      {
         get
         {
            return points;
         }
         set
         {
            points = value;
         }
      }

      public long Bonus
      {
         get
         {
            return bonus;
         }
         set
         {
            bonus = value;
         }
      }

      public virtual object Clone()
      {
         ScoreState copy = new ScoreState(this);
         return copy;
      }
   }
}
