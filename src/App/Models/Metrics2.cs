/*
 * Holds six integer measurements, and Clone copies them by value. Grid2 relies on this to get its
 * own Cell, while lists of Metrics2 elsewhere share instances.
 */
using System;

namespace App.Models
{
    public class Metrics2 : ICloneable, IBinaryPacket
    {
        public Metrics2()
        {}

        /// <summary>
        /// All six fields are ints, so this copy is complete. other must be non-null.
        /// </summary>
        public Metrics2(Metrics2 other)
        {
            width = other.width;
            height = other.height;
            depth = other.depth;
            left = other.left;
            top = other.top;
            right = other.right;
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

        private int depth;
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// Left, Top and Right are stored independently of Width and Height. Nothing here keeps
        /// them consistent, so Right minus Left need not equal Width.
        /// </summary>
        private int left;
        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        private int top;
        public int Top
        {
            get { return top; }
            set { top = value; }
        }

        private int right;
        public int Right
        {
            get { return right; }
            set { right = value; }
        }

        public virtual object Clone()
        {
            Metrics2 copy = new Metrics2(this);

            return copy;
        }
    }
}
