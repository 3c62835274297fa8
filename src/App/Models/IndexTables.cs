/*
 * Groups six integer lists behind properties. Clone builds a copy that owns new lists holding the
 * same integers, so later edits on either side stay separate.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class IndexTables : ICloneable, IBinaryPacket
    {
        public IndexTables()
        {}

        /// <summary>
        /// other and every one of its six lists must be non-null, or new List&lt;int&gt; throws.
        /// </summary>
        public IndexTables(IndexTables other)
        {
            first = new List<int>(other.first);
            second = new List<int>(other.second);
            third = new List<int>(other.third);
            fourth = new List<int>(other.fourth);
            fifth = new List<int>(other.fifth);
            sixth = new List<int>(other.sixth);
        }

        /// <summary>
        /// Setters keep the caller's list reference, so assigning a list and then changing it
        /// alters this table.
        /// </summary>
        private List<int> first = new List<int>();
        public List<int> First
        {
            get { return first; }
            set { first = value; }
        }

        private List<int> second = new List<int>();
        public List<int> Second
        {
            get { return second; }
            set { second = value; }
        }

        private List<int> third = new List<int>();
        public List<int> Third
        {
            get { return third; }
            set { third = value; }
        }

        private List<int> fourth = new List<int>();
        public List<int> Fourth
        {
            get { return fourth; }
            set { fourth = value; }
        }

        private List<int> fifth = new List<int>();
        public List<int> Fifth
        {
            get { return fifth; }
            set { fifth = value; }
        }

        private List<int> sixth = new List<int>();
        public List<int> Sixth
        {
            get { return sixth; }
            set { sixth = value; }
        }

        /// <summary>
        /// Catalog's copy constructor calls this method, so a copied catalog gets its own Tables
        /// lists.
        /// </summary>
        public virtual object Clone()
        {
            IndexTables copy = new IndexTables(this);

            return copy;
        }
    }
}
