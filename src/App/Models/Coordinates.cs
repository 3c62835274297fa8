/*
 * Holds an integer X, Y, Z triple with get/set properties. Clone builds a copy through the copy
 * constructor, and since all three fields are value types the copy shares nothing with its source.
 */
namespace App.Models{
    #region type: Coordinates
    public class Coordinates: System.ICloneable, IBinaryPacket
    {
        public Coordinates()
        {}

        /// <summary>
        /// Throws NullReferenceException if other is null; no range check is applied to any axis.
        /// </summary>
        public Coordinates(Coordinates other)
        {
            x = other.x;
            y = other.y;
            z = other.z;
        }

        private int x;

        private int y;

        private int z;

        public int X
        {
            get
            {
                return x;
            }

            set
            {
                x = value;
            }
        }

        public int Y
        {
            get
            {
                return y;
            }

            set
            {
                y = value;
            }
        }

        public int Z
        {
            get
            {
                return z;
            }

            set
            {
                z = value;
            }
        }

        public virtual object Clone()
        {
            Coordinates copy = new Coordinates(this);
            return copy;
        }
    }
    #endregion
}
