/*
 * Pairs an integer index with a name, and Clone copies both into a new object.
 */
using System;

namespace App.Models
{
    public class NamedCounter : ICloneable, IBinaryPacket
    {
        public NamedCounter()
        {}

        public NamedCounter(NamedCounter other)
        {
            index = other.index;
            // Strings are immutable, so the shared reference cannot be changed through either
            // object.
            name = other.name;
        }

        private int index;
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Defaults to empty, not null. The setter accepts null without a check.
        /// </summary>
        private string name = string.Empty;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public virtual object Clone()
        {
            NamedCounter copy = new NamedCounter(this);

            return copy;
        }
    }
}
