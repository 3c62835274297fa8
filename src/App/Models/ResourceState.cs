/*
 * Holds resource amounts, further int and long values and five lists in one cloneable payload,
 * with plain get/set properties and no range checks. Clone goes through the copy constructor,
 * which copies every scalar by value and rebuilds each list as a new List over the source's
 * elements. recipes and unlocked, being int lists, end up fully independent. crates, containers
 * and stacks keep sharing their TickRecord, IdListGroup and ScoreList objects with the source.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: ResourceState
    public class ResourceState: System.ICloneable, IBinaryPacket
    {
        public ResourceState()
        {}

        /// <summary>
        /// Each of the five list properties of other must be non-null, since the List copy
        /// constructor throws ArgumentNullException on a null source.
        /// </summary>
        public ResourceState(ResourceState other)
        {
            food = other.food;
            gold = other.gold;
            wood = other.wood;
            iron = other.iron;
            coal = other.coal;
            recipes = new System.Collections.Generic.List<int>(other.recipes);
            // The new list holds the same TickRecord instances, so changing Duration on
            // copy.Crates[0] changes the original's record too.
            crates = new System.Collections.Generic.List<TickRecord>(other.crates);
            // Two levels stay shared, the IdListGroup objects and the IdList objects inside them,
            // so copy.Containers[0][0].Clear() empties the source's inner list as well.
            containers = new System.Collections.Generic.List<IdListGroup>(other.containers);
            // ScoreList elements are shared, so only changes to which lists are present stay
            // private to the copy.
            stacks = new System.Collections.Generic.List<ScoreList>(other.stacks);
            capacity = other.capacity;
            // unlocked is copied element by element like recipes, so the clone can add or remove
            // values without affecting the source.
            unlocked = new System.Collections.Generic.List<int>(other.unlocked);
            spoilage = other.spoilage;
            yieldRate = other.yieldRate;
            interval = other.interval;
            cost = other.cost;
            period = other.period;
            grade = other.grade;
            quality = other.quality;
            deadline = other.deadline;
        }

        /// <summary>
        /// All list fields start empty rather than null, which lets a default-constructed instance
        /// be cloned straight away.
        /// </summary>
        private System.Collections.Generic.List<int> recipes = new System.Collections.Generic.List<int>();

        private System.Collections.Generic.List<TickRecord> crates = new System.Collections.Generic.List<TickRecord>();

        private System.Collections.Generic.List<IdListGroup> containers = new System.Collections.Generic.List<IdListGroup>();

        private System.Collections.Generic.List<ScoreList> stacks = new System.Collections.Generic.List<ScoreList>();

        private System.Collections.Generic.List<int> unlocked = new System.Collections.Generic.List<int>();

        private int food;

        /// <summary>
        /// gold is long while food, wood, iron and coal are int, so only gold can hold values above
        /// int.MaxValue (2147483647).
        /// </summary>
        private long gold;

        private int wood;

        private int iron;

        private int coal;

        /// <summary>
        /// capacity is not checked against food or the other amounts when either is set.
        /// </summary>
        private int capacity;

        private int spoilage;

        private int yieldRate;

        private long interval;

        private int cost;

        private long period;

        private int grade;

        private int quality;

        /// <summary>
        /// No link between deadline, period and interval is enforced; each is stored and copied as
        /// its own long.
        /// </summary>
        private long deadline;

        public int Food
        {
            get
            {
                return food;
            }

            set
            {
                food = value;
            }
        }

        public long Gold
        {
            get
            {
                return gold;
            }

            set
            {
                gold = value;
            }
        }

        public int Wood
        {
            get
            {
                return wood;
            }

            set
            {
                wood = value;
            }
        }

        public int Iron
        {
            get
            {
                return iron;
            }

            set
            {
                iron = value;
            }
        }

        public int Coal
        {
            get
            {
                return coal;
            }

            set
            {
                coal = value;
            }
        }

        /// <summary>
        /// List getters hand out the live list, and setters keep the given reference, so assigning
        /// one list to two instances makes them share it until one is cloned.
        /// </summary>
        public System.Collections.Generic.List<int> Recipes
        {
            get
            {
                return recipes;
            }

            set
            {
                recipes = value;
            }
        }

        public System.Collections.Generic.List<TickRecord> Crates
        {
            get
            {
                return crates;
            }

            set
            {
                crates = value;
            }
        }

        public System.Collections.Generic.List<IdListGroup> Containers
        {
            get
            {
                return containers;
            }

            set
            {
                containers = value;
            }
        }

        public System.Collections.Generic.List<ScoreList> Stacks
        {
            get
            {
                return stacks;
            }

            set
            {
                stacks = value;
            }
        }

        public int Capacity
        {
            get
            {
                return capacity;
            }

            set
            {
                capacity = value;
            }
        }

        public System.Collections.Generic.List<int> Unlocked
        {
            get
            {
                return unlocked;
            }

            set
            {
                unlocked = value;
            }
        }

        public int Spoilage
        {
            get
            {
                return spoilage;
            }

            set
            {
                spoilage = value;
            }
        }

        public int YieldRate
        {
            get
            {
                return yieldRate;
            }

            set
            {
                yieldRate = value;
            }
        }

        public long Interval
        {
            get
            {
                return interval;
            }

            set
            {
                interval = value;
            }
        }

        public int Cost
        {
            get
            {
                return cost;
            }

            set
            {
                cost = value;
            }
        }

        public long Period
        {
            get
            {
                return period;
            }

            set
            {
                period = value;
            }
        }

        public int Grade
        {
            get
            {
                return grade;
            }

            set
            {
                grade = value;
            }
        }

        public int Quality
        {
            get
            {
                return quality;
            }

            set
            {
                quality = value;
            }
        }

        public long Deadline
        {
            get
            {
                return deadline;
            }

            set
            {
                deadline = value;
            }
        }

        /// <summary>
        /// Virtual and returning object; the caller casts the result to ResourceState.
        /// </summary>
        public virtual object Clone()
        {
            ResourceState copy = new ResourceState(this);
            return copy;
        }
    }
    #endregion
}
