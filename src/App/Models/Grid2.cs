/*
 * Holds row, column and range values with a single Metrics2 cell, a list of Metrics2 cells and a
 * Grid of settings, copied through a constructor that Clone calls. Cell and Settings are cloned,
 * so the copy owns its own instances. Cells is only a new list holding the same Metrics2 objects
 * as the source.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Grid2 : ICloneable, IBinaryPacket
    {
        public Grid2()
        {}

        /// <summary>
        /// Throws if other.Cell or other.Settings is null, because both are cloned. It also throws
        /// if other.Cells is null.
        /// </summary>
        public Grid2(Grid2 other)
        {
            row = other.row;
            column = other.column;
            cell = (Metrics2)other.cell.Clone();
            // Unlike Cell above, these Metrics2 entries are shared: changing cells[0].Width in the
            // copy also changes the source.
            cells = new List<Metrics2>(other.cells);
            depth = other.depth;
            start = other.start;
            stop = other.stop;
            span = other.span;
            window = other.window;
            settings = (Grid)other.settings.Clone();
        }

        private int row;
        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        private int column;
        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        private Metrics2 cell = new Metrics2();
        public Metrics2 Cell
        {
            get { return cell; }
            set { cell = value; }
        }

        private List<Metrics2> cells = new List<Metrics2>();
        public List<Metrics2> Cells
        {
            get { return cells; }
            set { cells = value; }
        }

        private int depth;
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        private long start;
        public long Start
        {
            get { return start; }
            set { start = value; }
        }

        /// <summary>
        /// Stop is an int while Start is a long, so values assigned to Stop must fit in 32 bits.
        /// </summary>
        private int stop;
        public int Stop
        {
            get { return stop; }
            set { stop = value; }
        }

        private long span;
        public long Span
        {
            get { return span; }
            set { span = value; }
        }

        private long window;
        public long Window
        {
            get { return window; }
            set { window = value; }
        }

        private Grid settings = new Grid();
        public Grid Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public virtual object Clone()
        {
            Grid2 copy = new Grid2(this);

            return copy;
        }
    }
}
