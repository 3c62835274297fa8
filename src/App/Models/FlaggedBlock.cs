/*
 * Pairs a lock flag with an ExtendedProfile header, and Clone produces a copy whose header is
 * cloned rather than shared.
 */
using System;

namespace App.Models
{
    public class FlaggedBlock : ICloneable, IBinaryPacket
    {
        public FlaggedBlock()
        {}

        /// <summary>
        /// Throws NullReferenceException if other.Header was set to null, because header.Clone is
        /// called unconditionally.
        /// </summary>
        public FlaggedBlock(FlaggedBlock other)
        {
            isLocked = other.isLocked;
            header = (ExtendedProfile)other.header.Clone();
        }

        private bool isLocked;
        public bool IsLocked
        {
            get { return isLocked; }
            set { isLocked = value; }
        }

        private ExtendedProfile header = new ExtendedProfile();
        public ExtendedProfile Header
        {
            get { return header; }
            set { header = value; }
        }

        public virtual object Clone()
        {
            FlaggedBlock copy = new FlaggedBlock(this);

            return copy;
        }
    }
}
