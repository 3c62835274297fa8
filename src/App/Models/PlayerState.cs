/*
 * Holds a player's values, ints, longs, a lock flag, an int history list and a Grid buffer, behind
 * get/set properties that accept any value. Nothing here ties balance, coins and winnings together
 * or stops lives, balance or spins from going negative; callers keep those rules. Clone runs the
 * copy constructor, which copies the scalars, gives history a new list and replaces buffer with
 * its Clone result.
 */
namespace App.Models
{
   public class PlayerState : System.ICloneable, IBinaryPacket
   {
      private int level;
      private int lives;
      private int score;
      private System.Collections.Generic.List<int> history = new System.Collections.Generic.List<int>();
      private int streak;
      private long coins;
      private long winnings;
      private long balance;
      private Grid buffer = new Grid();
      private int multiplier;
      /// <summary>
      /// isLocked is stored only; no member of this class reads it, so a locked state still lets
      /// every setter run.
      /// </summary>
      private bool isLocked;
      private int spins;

      public PlayerState()
      {
      }

      /// <summary>
      /// A null other or buffer throws NullReferenceException, and a history set to null makes the
      /// List constructor throw ArgumentNullException; a buffer Clone result that is not a Grid
      /// leaves buffer null.
      /// </summary>
      public PlayerState(PlayerState other)
      {
         level = other.level;
         lives = other.lives;
         score = other.score;
         // history holds ints, so the copy's list is independent: appending to one player's
         // history does not change the other's.
         history = new System.Collections.Generic.List<int>(other.history as System.Collections.Generic.IEnumerable<int>);
         streak = other.streak;
         coins = other.coins;
         winnings = other.winnings;
         balance = other.balance;
         buffer = other.buffer.Clone() as Grid;
         multiplier = other.multiplier;
         isLocked = other.isLocked;
         spins = other.spins;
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

      public int Lives
      {
         get
         {
            return lives;
         }
         set
         {
            lives = value;
         }
      }

      public int Score
      {
         get
         {
            return score;
         }
         set
         {
            score = value;
         }
      }

      public System.Collections.Generic.List<int> History
      {
         get
         {
            return history;
         }
         set
         {
            history = value;
         }
      }

      public int Streak
      {
         get
         {
            return streak;
         }
         set
         {
            streak = value;
         }
      }

      public long Coins
      {
         get
         {
            return coins;
         }
         set
         {
            coins = value;
         }
      }

      public long Winnings
      {
         get
         {
            return winnings;
         }
         set
         {
            winnings = value;
         }
      }

      public long Balance
      {
         get
         {
            return balance;
         }
         set
         {
            balance = value;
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

      public int Multiplier
      {
         get
         {
            return multiplier;
         }
         set
         {
            multiplier = value;
         }
      }

      public bool IsLocked
      {
         get
         {
            return isLocked;
         }
         set
         {
            isLocked = value;
         }
      }

      public int Spins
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

      public virtual object Clone()
      {
         PlayerState copy = new PlayerState(this);
         return copy;
      }
   }
}
