/*
 * Pairs an int frame count with a long duration as get/set properties; Clone copies both by value,
 * giving an independent record. RegionData and ResourceState hold these in lists but do not call
 * this Clone when they copy those lists.
 */
namespace App.Models{
    #region type: TickRecord
    public class TickRecord: System.ICloneable, IBinaryPacket
    {
        public TickRecord()
        {}

        public TickRecord(TickRecord other)
        {
            frames = other.frames;
            duration = other.duration;
        }

        private int frames;

        private long duration;

        public int Frames
        {
            get
            {
                return frames;
            }

            set
            {
                frames = value;
            }
        }

        public long Duration
        {
            get
            {
                return duration;
            }

            set
            {
                duration = value;
            }
        }

        public virtual object Clone()
        {
            TickRecord copy = new TickRecord(this);
            return copy;
        }
    }
    #endregion
}
