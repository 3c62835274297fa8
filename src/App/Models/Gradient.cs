/*
 * Holds three color components, an integer index list, range values and a Grid of attributes, with
 * Clone built on a copy constructor. The indices list is rebuilt and the Grid is copied through
 * its own Clone. Editing either one in the copy therefore leaves the source's list and Grid alone.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Gradient : ICloneable, IBinaryPacket
    {
        public Gradient()
        {}

        /// <summary>
        /// other, its Indices and its Attributes must all be non-null, or the copy throws.
        /// </summary>
        public Gradient(Gradient other)
        {
            red = other.red;
            green = other.green;
            blue = other.blue;
            indices = new List<int>(other.indices);
            offset = other.offset;
            start = other.start;
            end = other.end;
            step = other.step;
            attributes = (Grid)other.attributes.Clone();
        }

        private int red;
        public int Red
        {
            get { return red; }
            set { red = value; }
        }

        private int green;
        public int Green
        {
            get { return green; }
            set { green = value; }
        }

        private int blue;
        public int Blue
        {
            get { return blue; }
            set { blue = value; }
        }

        /// <summary>
        /// The setter stores the caller's list itself, so later changes made by the caller show up
        /// here.
        /// </summary>
        private List<int> indices = new List<int>();
        public List<int> Indices
        {
            get { return indices; }
            set { indices = value; }
        }

        private int offset;
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// Start, End and Step are plain longs. Nothing here checks that Start is at most End or
        /// that Step is nonzero.
        /// </summary>
        private long start;
        public long Start
        {
            get { return start; }
            set { start = value; }
        }

        private long end;
        public long End
        {
            get { return end; }
            set { end = value; }
        }

        private long step;
        public long Step
        {
            get { return step; }
            set { step = value; }
        }

        private Grid attributes = new Grid();
        public Grid Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        public virtual object Clone()
        {
            Gradient copy = new Gradient(this);

            return copy;
        }
    }
}
