/*
 * Pairs a long duration with an active flag, and Clone copies both by value.
 */
using System;

namespace App.Models
{
    public class TimedFlag : ICloneable, IBinaryPacket
    {
        public TimedFlag()
        {}

        /// <summary>
        /// other must be non-null. Both fields are value types, so the copy is independent.
        /// </summary>
        public TimedFlag(TimedFlag other)
        {
            duration = other.duration;
            isActive = other.isActive;
        }

        /// <summary>
        /// Nothing ties Duration to IsActive, so a zero or negative duration can be marked active.
        /// </summary>
        private long duration;
        public long Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public virtual object Clone()
        {
            TimedFlag copy = new TimedFlag(this);

            return copy;
        }
    }
}
