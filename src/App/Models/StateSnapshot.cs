/*
 * Collects int and long values and five lists into one cloneable payload, exposed through plain
 * get/set properties with no checks. Clone delegates to the copy constructor, which copies all
 * scalars by value and gives every list field a new List. codes and flags, being int lists, are
 * fully independent afterwards. The other three lists receive their source's elements as they are,
 * with no per-element Clone.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: StateSnapshot
    public class StateSnapshot: System.ICloneable, IBinaryPacket
    {
        public StateSnapshot()
        {}

        /// <summary>
        /// other and each of its five list properties must be non-null; a null list makes the List
        /// copy constructor throw ArgumentNullException.
        /// </summary>
        public StateSnapshot(StateSnapshot other)
        {
            tier = other.tier;
            score = other.score;
            rank = other.rank;
            wave = other.wave;
            turn = other.turn;
            // codes holds ints, so this copy is fully independent of the source list; flags below
            // is handled the same way.
            codes = new System.Collections.Generic.List<int>(other.codes);
            // Here and in the next two lines only the outer list is new. PayoutState,
            // NestedIntList and IntSequence2 elements are placed into it as they are, with no
            // per-element Clone. Adding or removing elements on the copy leaves the source's list
            // untouched.
            entries = new System.Collections.Generic.List<PayoutState>(other.entries);
            items = new System.Collections.Generic.List<NestedIntList>(other.items);
            achievements = new System.Collections.Generic.List<IntSequence2>(other.achievements);
            lives = other.lives;
            flags = new System.Collections.Generic.List<int>(other.flags);
            kills = other.kills;
            deaths = other.deaths;
            elapsed = other.elapsed;
            combo = other.combo;
            // seed is copied like any other long, so a clone starts from the same seed value as
            // its source.
            seed = other.seed;
            stage = other.stage;
            phase = other.phase;
            total = other.total;
        }

        /// <summary>
        /// Every list field starts empty rather than null, so a new snapshot can be cloned before
        /// any list is assigned.
        /// </summary>
        private System.Collections.Generic.List<int> codes = new System.Collections.Generic.List<int>();

        private System.Collections.Generic.List<PayoutState> entries = new System.Collections.Generic.List<PayoutState>();

        private System.Collections.Generic.List<NestedIntList> items = new System.Collections.Generic.List<NestedIntList>();

        private System.Collections.Generic.List<IntSequence2> achievements = new System.Collections.Generic.List<IntSequence2>();

        private System.Collections.Generic.List<int> flags = new System.Collections.Generic.List<int>();

        private int tier;

        /// <summary>
        /// score, elapsed, seed and total are long while the remaining scalars are int; all are
        /// copied verbatim, with no wrap or range check.
        /// </summary>
        private long score;

        private int rank;

        private int wave;

        private int turn;

        /// <summary>
        /// No scalar is bounded: lives, kills and deaths can be set negative, and the copy keeps
        /// them that way.
        /// </summary>
        private int lives;

        private int kills;

        private int deaths;

        private long elapsed;

        private int combo;

        private long seed;

        private int stage;

        private int phase;

        private long total;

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

        public long Score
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

        public int Rank
        {
            get
            {
                return rank;
            }

            set
            {
                rank = value;
            }
        }

        public int Wave
        {
            get
            {
                return wave;
            }

            set
            {
                wave = value;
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

        /// <summary>
        /// List getters return the live list and setters keep the given reference; a null assigned
        /// here makes a later Clone throw in the copy constructor.
        /// </summary>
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

        public System.Collections.Generic.List<PayoutState> Entries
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

        public System.Collections.Generic.List<NestedIntList> Items
        {
            get
            {
                return items;
            }

            set
            {
                items = value;
            }
        }

        public System.Collections.Generic.List<IntSequence2> Achievements
        {
            get
            {
                return achievements;
            }

            set
            {
                achievements = value;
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

        public System.Collections.Generic.List<int> Flags
        {
            get
            {
                return flags;
            }

            set
            {
                flags = value;
            }
        }

        public int Kills
        {
            get
            {
                return kills;
            }

            set
            {
                kills = value;
            }
        }

        public int Deaths
        {
            get
            {
                return deaths;
            }

            set
            {
                deaths = value;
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

        public int Combo
        {
            get
            {
                return combo;
            }

            set
            {
                combo = value;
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

        public long Total
        {
            get
            {
                return total;
            }

            set
            {
                total = value;
            }
        }

        /// <summary>
        /// Virtual and typed as object, per ICloneable; callers cast the result to StateSnapshot.
        /// </summary>
        public virtual object Clone()
        {
            StateSnapshot copy = new StateSnapshot(this);
            return copy;
        }
    }
    #endregion
}
