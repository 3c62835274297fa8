/*
 * Keeps the state of one bonus sequence in private fields behind plain get/set properties, and
 * supports copying through ICloneable. Clone calls the copy constructor, which copies the int and
 * long fields, replaces currentPick and reels with their own Clone results and puts picks into a
 * new list. The getters hand out the stored references, so code that edits a returned list, pick
 * or grid edits this object rather than a copy, and the setters accept any value, null included.
 */
namespace App.Models
{
   public class BonusState : System.ICloneable, IBinaryPacket
   {
      private int stage;
      private int round;
      private Matrix currentPick = new Matrix();
      private System.Collections.Generic.List<Matrix> picks = new System.Collections.Generic.List<Matrix>();
      private int index;
      private long prize;
      private int tier;
      private long pot;
      private long seed;
      private Grid reels = new Grid();

      public BonusState()
      {
      }

      /// <summary>
      /// A null other, or a null currentPick or reels in it, throws NullReferenceException; a picks
      /// list set to null makes the List constructor throw ArgumentNullException. If a Clone result
      /// is not of the field's type, the as cast stores null.
      /// </summary>
      public BonusState(BonusState other)
      {
         stage = other.stage;
         round = other.round;
         currentPick = other.currentPick.Clone() as Matrix;
         picks = new System.Collections.Generic.List<Matrix>(other.picks as System.Collections.Generic.IEnumerable<Matrix>);
         index = other.index;
         prize = other.prize;
         tier = other.tier;
         pot = other.pot;
         seed = other.seed;
         reels = other.reels.Clone() as Grid;
      }

      public int Stage
      {
         get
         {
            return stage;
         }
         set
         {
            stage = value;
         }
      }

      public int Round
      {
         get
         {
            return round;
         }
         set
         {
            round = value;
         }
      }

      public Matrix CurrentPick
      {
         get
         {
            return currentPick;
         }
         set
         {
            currentPick = value;
         }
      }

      public System.Collections.Generic.List<Matrix> Picks
      {
         get
         {
            return picks;
         }
         set
         {
            picks = value;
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

      public long Prize
      {
         get
         {
            return prize;
         }
         set
         {
            prize = value;
         }
      }

      public int Tier
      {
         get
         {
            return tier;
         }
         set
         {
            tier = value;
         }
      }

      public long Pot
      {
         get
         {
            return pot;
         }
         set
         {
            pot = value;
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

      public Grid Reels
      {
         get
         {
            return reels;
         }
         set
         {
            reels = value;
         }
      }

      public virtual object Clone()
      {
         BonusState copy = new BonusState(this);
         return copy;
      }
   }
}
