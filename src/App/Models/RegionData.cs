/*
 * Holds per-region int values, a long epoch, and four lists: int tags, TickRecord timers,
 * IdListGroup groups and ScoreList levels. Clone relies on the copy constructor, which copies the
 * scalars and wraps each list in a new List. Only tags becomes fully independent. The other three
 * lists keep references to the same TickRecord, IdListGroup and ScoreList objects as the source.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: RegionData
    public class RegionData: System.ICloneable, IBinaryPacket
    {
        public RegionData()
        {}

        /// <summary>
        /// All four list properties of other must be non-null, or the List copy constructor throws
        /// ArgumentNullException.
        /// </summary>
        public RegionData(RegionData other)
        {
            regionId = other.regionId;
            height = other.height;
            epoch = other.epoch;
            biome = other.biome;
            population = other.population;
            difficulty = other.difficulty;
            tags = new System.Collections.Generic.List<int>(other.tags);
            // TickRecord has a Clone of its own that is not used here, so editing Frames on
            // copy.Timers[0] is seen by the source as well.
            timers = new System.Collections.Generic.List<TickRecord>(other.timers);
            // Groups are two levels deep, IdListGroup of IdList of int, and neither level is
            // copied; copy.Groups[0][0].Add(7) changes the source's inner list too.
            groups = new System.Collections.Generic.List<IdListGroup>(other.groups);
            // ScoreList elements are shared the same way, so only adding or removing whole
            // ScoreLists is independent between the two instances.
            levels = new System.Collections.Generic.List<ScoreList>(other.levels);
        }

        private System.Collections.Generic.List<int> tags = new System.Collections.Generic.List<int>();

        private System.Collections.Generic.List<TickRecord> timers = new System.Collections.Generic.List<TickRecord>();

        private System.Collections.Generic.List<IdListGroup> groups = new System.Collections.Generic.List<IdListGroup>();

        private System.Collections.Generic.List<ScoreList> levels = new System.Collections.Generic.List<ScoreList>();

        private int regionId;

        private int height;

        private long epoch;

        private int biome;

        private int population;

        private int difficulty;

        public int RegionId
        {
            get
            {
                return regionId;
            }

            set
            {
                regionId = value;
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

        public long Epoch
        {
            get
            {
                return epoch;
            }

            set
            {
                epoch = value;
            }
        }

        public int Biome
        {
            get
            {
                return biome;
            }

            set
            {
                biome = value;
            }
        }

        public int Population
        {
            get
            {
                return population;
            }

            set
            {
                population = value;
            }
        }

        public int Difficulty
        {
            get
            {
                return difficulty;
            }

            set
            {
                difficulty = value;
            }
        }

        /// <summary>
        /// The getter returns the live list, and the setter stores whatever list it is given,
        /// including null.
        /// </summary>
        public System.Collections.Generic.List<int> Tags
        {
            get
            {
                return tags;
            }

            set
            {
                tags = value;
            }
        }

        public System.Collections.Generic.List<TickRecord> Timers
        {
            get
            {
                return timers;
            }

            set
            {
                timers = value;
            }
        }

        public System.Collections.Generic.List<IdListGroup> Groups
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

        public System.Collections.Generic.List<ScoreList> Levels
        {
            get
            {
                return levels;
            }

            set
            {
                levels = value;
            }
        }

        /// <summary>
        /// Virtual; callers cast the returned object to RegionData.
        /// </summary>
        public virtual object Clone()
        {
            RegionData copy = new RegionData(this);
            return copy;
        }
    }
    #endregion
}
