/*
 * Holds one configuration record: ints, longs, one bool, eight lists and an IndexGroups and an
 * IndexTables object, each in a private field behind a get/set property. None of the setters
 * checks or converts its value, so any relation between fields has to be kept by whatever code
 * fills the object. Clone goes through the copy constructor, which copies the scalar fields, gives
 * every list a new list object and clones the two index objects, so a copy can gain or lose list
 * items without touching the source.
 */
namespace App.Models
{
   public class GameConfig2 : System.ICloneable, IBinaryPacket
   {
      private int version;
      /// <summary>
      /// timestamp, duration and expiry are independent longs; no code here derives one from
      /// another or compares any of them with a clock.
      /// </summary>
      private long timestamp;
      private int rows;
      private int columns;
      private int lines;
      private System.Collections.Generic.List<int> lineIndices = new System.Collections.Generic.List<int>();
      private System.Collections.Generic.List<Stamp2> wins = new System.Collections.Generic.List<Stamp2>();
      private System.Collections.Generic.List<BucketList> rules = new System.Collections.Generic.List<BucketList>();
      private System.Collections.Generic.List<IntSequence> payRules = new System.Collections.Generic.List<IntSequence>();
      private System.Collections.Generic.List<Vector32> reelList = new System.Collections.Generic.List<Vector32>();
      private System.Collections.Generic.List<Vector32> triggers = new System.Collections.Generic.List<Vector32>();
      private IndexGroups counter = new IndexGroups();
      private IndexTables randomState = new IndexTables();
      private int stake;
      private System.Collections.Generic.List<int> weights = new System.Collections.Generic.List<int>();
      private int multiplier;
      private long seed;
      private System.Collections.Generic.List<Matrix> candidates = new System.Collections.Generic.List<Matrix>();
      /// <summary>
      /// Nothing in this class keeps minBet at or below maxBet, or keeps stake between them; any
      /// int is stored as given.
      /// </summary>
      private int minBet;
      private int maxBet;
      /// <summary>
      /// isEnabled is stored only; no member of this class reads it, so setting it false does not
      /// stop the properties or Clone from working.
      /// </summary>
      private bool isEnabled;
      private int retries;
      private long duration;
      private int phase;
      private long expiry;
      private long budget;

      public GameConfig2()
      {
      }

      /// <summary>
      /// A null other, counter or randomState throws NullReferenceException, and any of the eight
      /// lists set to null through its property makes the List constructor throw
      /// ArgumentNullException, so a half-filled config can fail to copy.
      /// </summary>
      public GameConfig2(GameConfig2 other)
      {
         version = other.version;
         timestamp = other.timestamp;
         rows = other.rows;
         columns = other.columns;
         lines = other.lines;
         // The int lists, lineIndices here and weights below, get independent copies of their
         // values.
         lineIndices = new System.Collections.Generic.List<int>(other.lineIndices as System.Collections.Generic.IEnumerable<int>);
         // The Stamp2, BucketList, IntSequence, Vector32 and Matrix lists get new list objects
         // holding the source's elements, which stay shared wherever the element type is a class,
         // so edits to such an element show in both configs.
         wins = new System.Collections.Generic.List<Stamp2>(other.wins as System.Collections.Generic.IEnumerable<Stamp2>);
         rules = new System.Collections.Generic.List<BucketList>(other.rules as System.Collections.Generic.IEnumerable<BucketList>);
         payRules = new System.Collections.Generic.List<IntSequence>(other.payRules as System.Collections.Generic.IEnumerable<IntSequence>);
         reelList = new System.Collections.Generic.List<Vector32>(other.reelList as System.Collections.Generic.IEnumerable<Vector32>);
         triggers = new System.Collections.Generic.List<Vector32>(other.triggers as System.Collections.Generic.IEnumerable<Vector32>);
         // Clone returns object; the as cast leaves counter null if the result is not an
         // IndexGroups, and a later copy of this copy would then throw.
         counter = other.counter.Clone() as IndexGroups;
         // randomState follows the same pattern, replaced by its own Clone result, and a null
         // there throws during copying.
         randomState = other.randomState.Clone() as IndexTables;
         stake = other.stake;
         weights = new System.Collections.Generic.List<int>(other.weights as System.Collections.Generic.IEnumerable<int>);
         multiplier = other.multiplier;
         seed = other.seed;
         candidates = new System.Collections.Generic.List<Matrix>(other.candidates as System.Collections.Generic.IEnumerable<Matrix>);
         minBet = other.minBet;
         maxBet = other.maxBet;
         isEnabled = other.isEnabled;
         retries = other.retries;
         duration = other.duration;
         phase = other.phase;
         expiry = other.expiry;
         budget = other.budget;
      }

      public int Version
      {
         get
         {
            return version;
         }
         set
         {
            version = value;
         }
      }

      public long Timestamp
      {
         get
         {
            return timestamp;
         }
         set
         {
            timestamp = value;
         }
      }

      public int Rows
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

      public int Columns
      {
         get
         {
            return columns;
         }
         set
         {
            columns = value;
         }
      }

      public int Lines
      {
         get
         {
            return lines;
         }
         set
         {
            lines = value;
         }
      }

      /// <summary>
      /// The getter returns the stored list itself, as every list property here does, so callers
      /// that add to it change this config; the setter swaps the reference and accepts null.
      /// </summary>
      public System.Collections.Generic.List<int> LineIndices
      {
         get
         {
            return lineIndices;
         }
         set
         {
            lineIndices = value;
         }
      }

      public System.Collections.Generic.List<Stamp2> Wins
      {
         get
         {
            return wins;
         }
         set
         {
            wins = value;
         }
      }

      public System.Collections.Generic.List<BucketList> Rules
      {
         get
         {
            return rules;
         }
         set
         {
            rules = value;
         }
      }

      public System.Collections.Generic.List<IntSequence> PayRules
      {
         get
         {
            return payRules;
         }
         set
         {
            payRules = value;
         }
      }

      public System.Collections.Generic.List<Vector32> ReelList
      {
         get
         {
            return reelList;
         }
         set
         {
            reelList = value;
         }
      }

      public System.Collections.Generic.List<Vector32> Triggers
      {
         get
         {
            return triggers;
         }
         set
         {
            triggers = value;
         }
      }

      /// <summary>
      /// Setting null is accepted here but makes a later copy constructor or Clone call throw
      /// NullReferenceException.
      /// </summary>
      public IndexGroups Counter
      {
         get
         {
            return counter;
         }
         set
         {
            counter = value;
         }
      }

      public IndexTables RandomState
      {
         get
         {
            return randomState;
         }
         set
         {
            randomState = value;
         }
      }

      public int Stake
      {
         get
         {
            return stake;
         }
         set
         {
            stake = value;
         }
      }

      public System.Collections.Generic.List<int> Weights
      {
         get
         {
            return weights;
         }
         set
         {
            weights = value;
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

      public System.Collections.Generic.List<Matrix> Candidates
      {
         get
         {
            return candidates;
         }
         set
         {
            candidates = value;
         }
      }

      public int MinBet
      {
         get
         {
            return minBet;
         }
         set
         {
            minBet = value;
         }
      }

      public int MaxBet
      {
         get
         {
            return maxBet;
         }
         set
         {
            maxBet = value;
         }
      }

      public bool IsEnabled
      {
         get
         {
            return isEnabled;
         }
         set
         {
            isEnabled = value;
         }
      }

      public int Retries
      {
         get
         {
            return retries;
         }
         set
         {
            retries = value;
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

      public int Phase
      {
         get
         {
            return phase;
         }
         set
         {
            phase = value;
         }
      }

      public long Expiry
      {
         get
         {
            return expiry;
         }
         set
         {
            expiry = value;
         }
      }

      public long Budget
      {
         get
         {
            return budget;
         }
         set
         {
            budget = value;
         }
      }

      /// <summary>
      /// Returns object, so callers cast back to GameConfig2; because it is virtual, a derived
      /// class can override it to copy its own fields too.
      /// </summary>
      public virtual object Clone()
      {
         GameConfig2 copy = new GameConfig2(this);
         return copy;
      }
   }
}
