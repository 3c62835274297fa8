/*
 * Bundle5 groups a Size3D, a Customer and a VersionTag, each created non-null, and copying clones
 * all three so the copy holds its own nested objects.
 */
using System;

namespace App.Models
{
    public class Bundle5: ICloneable, IBinaryPacket
    {
        private Size3D _Volume = new Size3D();
        public Size3D Volume
        {
            get { return _Volume; }
            set { _Volume = value; }
        }
        private Customer _Client = new Customer();
        public Customer Client
        {
            get { return _Client; }
            set { _Client = value; }
        }
        private VersionTag _Version = new VersionTag();
        public VersionTag Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        public Bundle5() { }
        /// <summary>
        /// The Size3D and VersionTag clones are fully separate, but Client's clone still shares the
        /// StringTable objects inside its NameTables; a null assigned to any of the three
        /// properties makes this throw NullReferenceException.
        /// </summary>
        public Bundle5(Bundle5 src)
        {
            _Volume = (Size3D)src._Volume.Clone();
            _Client = (Customer)src._Client.Clone();
            _Version = (VersionTag)src._Version.Clone();
        }
        public virtual object Clone()
        {
            Bundle5 clone = new Bundle5(this);
            return clone;
        }

    }
}
