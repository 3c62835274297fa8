/*
 * Holds a titled entry with category, priority and weight integers as get/set properties. Clone
 * uses the copy constructor, which copies all four fields; since the title is an immutable string,
 * the result is independent of its source. The list-copying constructors of InventoryData and
 * ExtendedState do not call this Clone, so entries in those lists stay shared.
 */
namespace App.Models{
    #region type: NamedEntry
    public class NamedEntry: System.ICloneable, IBinaryPacket
    {
        public NamedEntry()
        {}

        public NamedEntry(NamedEntry other)
        {
            category = other.category;
            priority = other.priority;
            weight = other.weight;
            title = other.title;
        }

        /// <summary>
        /// Initialised to empty, so Title is not null on a new entry.
        /// </summary>
        private string title = string.Empty;

        private int category;

        private int priority;

        private int weight;

        public int Category
        {
            get
            {
                return category;
            }

            set
            {
                category = value;
            }
        }

        public int Priority
        {
            get
            {
                return priority;
            }

            set
            {
                priority = value;
            }
        }

        public int Weight
        {
            get
            {
                return weight;
            }

            set
            {
                weight = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
            }
        }

        public virtual object Clone()
        {
            NamedEntry copy = new NamedEntry(this);
            return copy;
        }
    }
    #endregion
}
