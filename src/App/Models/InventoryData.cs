/*
 * Holds inventory values as get/set properties: several int counters, long values, a list of
 * NamedEntry and a Grid of bonuses. No setter checks its value, so encumbrance above capacity, for
 * example, is stored as given. Clone goes through the copy constructor, which copies scalars,
 * builds a new entries list over the same NamedEntry objects and replaces bonuses with
 * Grid.Clone's result.
 */
using System.Collections.Generic;
namespace App.Models{
    #region type: InventoryData
    public class InventoryData: System.ICloneable, IBinaryPacket
    {
        public InventoryData()
        {}

        /// <summary>
        /// Requires other.entries and other.bonuses to be non-null. A null list makes the List
        /// constructor throw ArgumentNullException, and a null bonuses throws when Clone is called
        /// on it.
        /// </summary>
        public InventoryData(InventoryData other)
        {
            capacity = other.capacity;
            slots = other.slots;
            encumbrance = other.encumbrance;
            // NamedEntry instances are shared, not cloned: changing Priority on copy.Entries[0]
            // changes the source's entry too. Adding or removing entries affects only one list.
            entries = new System.Collections.Generic.List<NamedEntry>(other.entries);
            gems = other.gems;
            keys = other.keys;
            refreshed = other.refreshed;
            sorting = other.sorting;
            filter = other.filter;
            revision = other.revision;
            // The cast assumes Grid.Clone returns a Grid; any other type throws
            // InvalidCastException here.
            bonuses = (Grid)other.bonuses.Clone();
        }

        private System.Collections.Generic.List<NamedEntry> entries = new System.Collections.Generic.List<NamedEntry>();

        private Grid bonuses = new Grid();

        private int capacity;

        private int slots;

        private int encumbrance;

        private int gems;

        private int keys;

        private long refreshed;

        private int sorting;

        private int filter;

        private long revision;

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

        public int Slots
        {
            get
            {
                return slots;
            }

            set
            {
                slots = value;
            }
        }

        public int Encumbrance
        {
            get
            {
                return encumbrance;
            }

            set
            {
                encumbrance = value;
            }
        }

        /// <summary>
        /// Returns the live list, so callers adding items here change this instance. The setter
        /// keeps the caller's list reference rather than copying it.
        /// </summary>
        public System.Collections.Generic.List<NamedEntry> Entries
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

        public int Gems
        {
            get
            {
                return gems;
            }

            set
            {
                gems = value;
            }
        }

        public int Keys
        {
            get
            {
                return keys;
            }

            set
            {
                keys = value;
            }
        }

        public long Refreshed
        {
            get
            {
                return refreshed;
            }

            set
            {
                refreshed = value;
            }
        }

        public int Sorting
        {
            get
            {
                return sorting;
            }

            set
            {
                sorting = value;
            }
        }

        public int Filter
        {
            get
            {
                return filter;
            }

            set
            {
                filter = value;
            }
        }

        public long Revision
        {
            get
            {
                return revision;
            }

            set
            {
                revision = value;
            }
        }

        public Grid Bonuses
        {
            get
            {
                return bonuses;
            }

            set
            {
                bonuses = value;
            }
        }

        /// <summary>
        /// Virtual; the returned object has to be cast back to InventoryData by the caller.
        /// </summary>
        public virtual object Clone()
        {
            InventoryData copy = new InventoryData(this);
            return copy;
        }
    }
    #endregion
}
