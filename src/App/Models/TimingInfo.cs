/*
 * Holds several long values, an int version, a long offset and an Interval window as get/set
 * properties. Clone goes through the copy constructor, which copies the scalars and clones the
 * window. Changing the clone's Window.Start therefore leaves the source's window unchanged.
 */
namespace App.Models{
    #region type: TimingInfo
    public class TimingInfo: System.ICloneable, IBinaryPacket
    {
        public TimingInfo()
        {}

        public TimingInfo(TimingInfo other)
        {
            created = other.created;
            modified = other.modified;
            accessed = other.accessed;
            version = other.version;
            offset = other.offset;
            // For an Interval, Clone copies count, start and end by value, so the window is
            // independent of the source's; a null window on the source throws
            // NullReferenceException here.
            window = (Interval)other.window.Clone();
        }

        private Interval window = new Interval();

        private long created;

        private long modified;

        private long accessed;

        private int version;

        private long offset;

        public long Created
        {
            get
            {
                return created;
            }

            set
            {
                created = value;
            }
        }

        public long Modified
        {
            get
            {
                return modified;
            }

            set
            {
                modified = value;
            }
        }

        public long Accessed
        {
            get
            {
                return accessed;
            }

            set
            {
                accessed = value;
            }
        }

        public int Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        public long Offset
        {
            get
            {
                return offset;
            }

            set
            {
                offset = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's Interval as is, so two TimingInfo instances can share one
        /// window until one of them is cloned.
        /// </summary>
        public Interval Window
        {
            get
            {
                return window;
            }

            set
            {
                window = value;
            }
        }

        public virtual object Clone()
        {
            TimingInfo copy = new TimingInfo(this);
            return copy;
        }
    }
    #endregion
}
