/*
 * Holds the state of a game round as six scalar fields, six lists, a PaylineState and an
 * int-to-int dictionary, each behind a get/set property with no checks. Clone builds a copy
 * through the copy constructor; the getters return the stored objects, so edits through them land
 * in this instance.
 */
namespace App.Models
{
   public class GameState2 : System.ICloneable, IBinaryPacket
   {
      private int round;
      private int phase;
      private long timestamp;
      private int turn;
      private int stage;
      private int mode;
      private System.Collections.Generic.List<int> codes = new System.Collections.Generic.List<int>();
      private System.Collections.Generic.List<ScoreState> entries = new System.Collections.Generic.List<ScoreState>();
      private System.Collections.Generic.List<IntListGroup> groups = new System.Collections.Generic.List<IntListGroup>();
      private System.Collections.Generic.List<IntListGroup> batches = new System.Collections.Generic.List<IntListGroup>();
      private System.Collections.Generic.List<int> marks = new System.Collections.Generic.List<int>();
      private PaylineState payline = new PaylineState();
      private System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
      private System.Collections.Generic.Dictionary<int, int> lookup = new System.Collections.Generic.Dictionary<int, int>();

      public GameState2()
      {
      }

      /// <summary>
      /// A null other or payline throws NullReferenceException; a null list or lookup set through a
      /// property makes the List or Dictionary constructor throw ArgumentNullException.
      /// </summary>
      public GameState2(GameState2 other)
      {
         round = other.round;
         phase = other.phase;
         timestamp = other.timestamp;
         turn = other.turn;
         stage = other.stage;
         mode = other.mode;
         codes = new System.Collections.Generic.List<int>(other.codes as System.Collections.Generic.IEnumerable<int>);
         // ScoreState is a class, so the new entries list holds the same ScoreState objects as the
         // source; changing an entry's points through either state changes both.
         entries = new System.Collections.Generic.List<ScoreState>(other.entries as System.Collections.Generic.IEnumerable<ScoreState>);
         // IntListGroup is also a class, so groups and batches get new outer lists that share
         // their IntListGroup objects, and adding to a shared group shows in both states.
         groups = new System.Collections.Generic.List<IntListGroup>(other.groups as System.Collections.Generic.IEnumerable<IntListGroup>);
         batches = new System.Collections.Generic.List<IntListGroup>(other.batches as System.Collections.Generic.IEnumerable<IntListGroup>);
         marks = new System.Collections.Generic.List<int>(other.marks as System.Collections.Generic.IEnumerable<int>);
         // PaylineState.Clone gives the copy its own payline whose indices and spins are new
         // lists, while the ReelSpinExtended items inside spins stay shared with the source.
         payline = other.payline.Clone() as PaylineState;
         indices = new System.Collections.Generic.List<int>(other.indices as System.Collections.Generic.IEnumerable<int>);
         // The Dictionary copy constructor copies the key/value pairs, so adds and removals on
         // either lookup after copying do not reach the other.
         lookup = new System.Collections.Generic.Dictionary<int, int>(other.lookup as System.Collections.Generic.IDictionary<int, int>);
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

      public int Turn
      {
         get
         {
            return turn;
         }
         set
         {
            turn = value;
         }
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

      public System.Collections.Generic.List<int> Codes
      {
         get
         {
            return codes;
         }
         set
         {
            codes = value;
         }
      }

      public System.Collections.Generic.List<ScoreState> Entries
      {
         get
         {
            return entries;
         }
         set
         {
            entries = value;
         }
      }

      public System.Collections.Generic.List<IntListGroup> Groups
      {
         get
         {
            return groups;
         }
         set
         {
            groups = value;
         }
      }

      public System.Collections.Generic.List<IntListGroup> Batches
      {
         get
         {
            return batches;
         }
         set
         {
            batches = value;
         }
      }

      public System.Collections.Generic.List<int> Marks
      {
         get
         {
            return marks;
         }
         set
         {
            marks = value;
         }
      }

      public PaylineState Payline
      {
         get
         {
            return payline;
         }
         set
         {
            payline = value;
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
      /// Keys are unique, as Dictionary requires; writing an existing key through the indexer
      /// replaces its value, while Add with an existing key throws ArgumentException.
      /// </summary>
      public System.Collections.Generic.Dictionary<int, int> Lookup
      {
         get
         {
            return lookup;
         }
         set
         {
            lookup = value;
         }
      }

      public virtual object Clone()
      {
         GameState2 copy = new GameState2(this);
         return copy;
      }
   }
}
