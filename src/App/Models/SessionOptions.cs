/*
 * Holds a retry limit, start and end values and a label. Clone copies all four into a new object.
 */
using System;

namespace App.Models
{
    public class SessionOptions : ICloneable, IBinaryPacket
    {
        public SessionOptions()
        {}

        public SessionOptions(SessionOptions other)
        {
            maxRetries = other.maxRetries;
            startTicks = other.startTicks;
            endTicks = other.endTicks;
            // Sharing the label reference has no side effect, because strings are immutable.
            label = other.label;
        }

        private int maxRetries;
        public int MaxRetries
        {
            get { return maxRetries; }
            set { maxRetries = value; }
        }

        /// <summary>
        /// StartTicks and EndTicks are not checked against each other, so EndTicks may be below
        /// StartTicks.
        /// </summary>
        private long startTicks;
        public long StartTicks
        {
            get { return startTicks; }
            set { startTicks = value; }
        }

        private long endTicks;
        public long EndTicks
        {
            get { return endTicks; }
            set { endTicks = value; }
        }

        /// <summary>
        /// Defaults to empty rather than null.
        /// </summary>
        private string label = string.Empty;
        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public virtual object Clone()
        {
            SessionOptions copy = new SessionOptions(this);

            return copy;
        }
    }
}
