/*
 * Groups three integer lists. Clone returns a copy whose lists are rebuilt, and because int is a
 * value type the copy shares no list state with the source.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class IndexGroups : ICloneable, IBinaryPacket
    {
        public IndexGroups()
        {}

        /// <summary>
        /// Each of other's three lists must be non-null, or new List&lt;int&gt; throws
        /// ArgumentNullException.
        /// </summary>
        public IndexGroups(IndexGroups other)
        {
            primary = new List<int>(other.primary);
            secondary = new List<int>(other.secondary);
            tertiary = new List<int>(other.tertiary);
        }

        /// <summary>
        /// The getter returns the live list, so callers edit this object's data directly.
        /// </summary>
        private List<int> primary = new List<int>();
        public List<int> Primary
        {
            get { return primary; }
            set { primary = value; }
        }

        private List<int> secondary = new List<int>();
        public List<int> Secondary
        {
            get { return secondary; }
            set { secondary = value; }
        }

        private List<int> tertiary = new List<int>();
        public List<int> Tertiary
        {
            get { return tertiary; }
            set { tertiary = value; }
        }

        public virtual object Clone()
        {
            IndexGroups copy = new IndexGroups(this);

            return copy;
        }
    }
}
