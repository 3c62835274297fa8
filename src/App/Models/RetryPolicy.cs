/*
 * Holds an attempt count and two delay values, all copied by value when Clone builds a new policy.
 */
using System;

namespace App.Models
{
    public class RetryPolicy : ICloneable, IBinaryPacket
    {
        public RetryPolicy()
        {}

        /// <summary>
        /// other must be non-null. No state is shared after the copy.
        /// </summary>
        public RetryPolicy(RetryPolicy other)
        {
            attempts = other.attempts;
            delayTicks = other.delayTicks;
            maxDelayTicks = other.maxDelayTicks;
        }

        /// <summary>
        /// No check keeps Attempts non-negative or DelayTicks at or below MaxDelayTicks. Values are
        /// stored as given.
        /// </summary>
        private int attempts;
        public int Attempts
        {
            get { return attempts; }
            set { attempts = value; }
        }

        private long delayTicks;
        public long DelayTicks
        {
            get { return delayTicks; }
            set { delayTicks = value; }
        }

        private long maxDelayTicks;
        public long MaxDelayTicks
        {
            get { return maxDelayTicks; }
            set { maxDelayTicks = value; }
        }

        public virtual object Clone()
        {
            RetryPolicy copy = new RetryPolicy(this);

            return copy;
        }
    }
}
