/*
 * Wraps one long timeout value, and Clone copies it by value.
 */
using System;

namespace App.Models
{
    public class TimeoutSetting : ICloneable, IBinaryPacket
    {
        public TimeoutSetting()
        {}

        public TimeoutSetting(TimeoutSetting other)
        {
            timeoutTicks = other.timeoutTicks;
        }

        /// <summary>
        /// Defaults to 0. No range check stops a negative value from being stored.
        /// </summary>
        private long timeoutTicks;
        public long TimeoutTicks
        {
            get { return timeoutTicks; }
            set { timeoutTicks = value; }
        }

        public virtual object Clone()
        {
            TimeoutSetting copy = new TimeoutSetting(this);

            return copy;
        }
    }
}
