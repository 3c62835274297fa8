/*
 * Holds group-level values as get/set properties: int and long scalars, a list of Coordinates and
 * a Grid of effects. Clone goes through the copy constructor, which gives the clone its own
 * coordinates list and the Grid that Grid.Clone returns. The Coordinates objects inside the list
 * remain shared with the source.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: GroupStats
    public class GroupStats: System.ICloneable, IBinaryPacket
    {
        public GroupStats()
        {}

        /// <summary>
        /// other, other.coordinates and other.effects must be non-null. The List copy constructor
        /// throws on a null collection, and effects is dereferenced to clone it.
        /// </summary>
        public GroupStats(GroupStats other)
        {
            strength = other.strength;
            agility = other.agility;
            intellect = other.intellect;
            // Coordinates has its own Clone, but it is not called here. Setting
            // copy.Coordinates[0].X therefore also changes the original's point; only adding,
            // removing or reordering entries is independent.
            coordinates = new System.Collections.Generic.List<Coordinates>(other.coordinates);
            morale = other.morale;
            income = other.income;
            upkeep = other.upkeep;
            reserve = other.reserve;
            horizon = other.horizon;
            expiry = other.expiry;
            // The cast requires Grid.Clone to return a Grid; otherwise InvalidCastException is
            // thrown during the copy.
            effects = (Grid)other.effects.Clone();
        }

        private System.Collections.Generic.List<Coordinates> coordinates = new System.Collections.Generic.List<Coordinates>();

        private Grid effects = new Grid();

        private int strength;

        private int agility;

        private int intellect;

        private int morale;

        private long income;

        private int upkeep;

        private int reserve;

        private long horizon;

        private long expiry;

        public int Strength
        {
            get
            {
                return strength;
            }

            set
            {
                strength = value;
            }
        }

        public int Agility
        {
            get
            {
                return agility;
            }

            set
            {
                agility = value;
            }
        }

        public int Intellect
        {
            get
            {
                return intellect;
            }

            set
            {
                intellect = value;
            }
        }

        public System.Collections.Generic.List<Coordinates> Coordinates
        {
            get
            {
                return coordinates;
            }

            set
            {
                coordinates = value;
            }
        }

        public int Morale
        {
            get
            {
                return morale;
            }

            set
            {
                morale = value;
            }
        }

        public long Income
        {
            get
            {
                return income;
            }

            set
            {
                income = value;
            }
        }

        public int Upkeep
        {
            get
            {
                return upkeep;
            }

            set
            {
                upkeep = value;
            }
        }

        public int Reserve
        {
            get
            {
                return reserve;
            }

            set
            {
                reserve = value;
            }
        }

        public long Horizon
        {
            get
            {
                return horizon;
            }

            set
            {
                horizon = value;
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

        /// <summary>
        /// The setter stores the reference as given, so assigning one Grid to two instances makes
        /// them share it until one of them is cloned.
        /// </summary>
        public Grid Effects
        {
            get
            {
                return effects;
            }

            set
            {
                effects = value;
            }
        }

        /// <summary>
        /// Virtual and typed as object, as ICloneable requires; callers cast the result back to
        /// GroupStats.
        /// </summary>
        public virtual object Clone()
        {
            GroupStats copy = new GroupStats(this);
            return copy;
        }
    }
    #endregion
}
