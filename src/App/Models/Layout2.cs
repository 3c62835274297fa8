/*
 * Holds layout sizes, counts and timing values, a list of Metrics2 items and a Grid of extras,
 * copied through a constructor that Clone calls. The Grid is cloned, but the items list is only
 * rebuilt, so the copy and the source hold the same Metrics2 objects. Adding an item to one list
 * does not show in the other, but editing an item's Width does.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Layout2 : ICloneable, IBinaryPacket
    {
        public Layout2()
        {}

        /// <summary>
        /// other.Items and other.Extras must be non-null. Otherwise the list constructor or the
        /// Clone call throws.
        /// </summary>
        public Layout2(Layout2 other)
        {
            width = other.width;
            height = other.height;
            layers = other.layers;
            items = new List<Metrics2>(other.items);
            rows = other.rows;
            offset = other.offset;
            columns = other.columns;
            tick = other.tick;
            phase = other.phase;
            // Clone returns object, so the cast back to Grid is needed. The copy gets its own Grid
            // instead of the source's.
            extras = (Grid)other.extras.Clone();
        }

        private int width;
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        private int height;
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        private int layers;
        public int Layers
        {
            get { return layers; }
            set { layers = value; }
        }

        private List<Metrics2> items = new List<Metrics2>();
        public List<Metrics2> Items
        {
            get { return items; }
            set { items = value; }
        }

        private int rows;
        public int Rows
        {
            get { return rows; }
            set { rows = value; }
        }

        private long offset;
        public long Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        private int columns;
        public int Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        private long tick;
        public long Tick
        {
            get { return tick; }
            set { tick = value; }
        }

        private long phase;
        public long Phase
        {
            get { return phase; }
            set { phase = value; }
        }

        private Grid extras = new Grid();
        public Grid Extras
        {
            get { return extras; }
            set { extras = value; }
        }

        public virtual object Clone()
        {
            Layout2 copy = new Layout2(this);

            return copy;
        }
    }
}
