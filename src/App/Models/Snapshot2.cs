/*
 * Snapshot2 groups a Size2D, a Customer and an ImageInfo, each non-null at construction, and
 * cloning copies all three.
 */
using System;

namespace App.Models
{
    public class Snapshot2: ICloneable, IBinaryPacket
    {
        private Size2D _Dimensions = new Size2D();
        public Size2D Dimensions
        {
            get { return _Dimensions; }
            set { _Dimensions = value; }
        }
        private Customer _Customer = new Customer();
        public Customer Customer
        {
            get { return _Customer; }
            set { _Customer = value; }
        }
        private ImageInfo _Image = new ImageInfo();
        public ImageInfo Image
        {
            get { return _Image; }
            set { _Image = value; }
        }
        public Snapshot2() { }
        public Snapshot2(Snapshot2 src)
        {
            // Dimensions is cloned through the virtual Clone, so a Size3D stored there keeps its
            // Depth in the copy, while the Customer copy still shares its StringTable objects.
            _Dimensions = (Size2D)src._Dimensions.Clone();
            _Customer = (Customer)src._Customer.Clone();
            _Image = (ImageInfo)src._Image.Clone();
        }
        public virtual object Clone()
        {
            Snapshot2 clone = new Snapshot2(this);
            return clone;
        }

    }
}
