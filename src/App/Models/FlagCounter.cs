/*
 * Pairs an enabled flag with an unsigned counter. Both are value types, so the copy constructor
 * behind Clone yields a fully independent object.
 */
using System;

namespace App.Models
{
    public class FlagCounter : ICloneable, IBinaryPacket
    {
        public FlagCounter()
        {}

        public FlagCounter(FlagCounter other)
        {
            isEnabled = other.isEnabled;
            counter = other.counter;
        }

        private bool isEnabled;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>
        /// uint keeps Counter non-negative, in the range 0 to 4294967295.
        /// </summary>
        private uint counter;
        public uint Counter
        {
            get { return counter; }
            set { counter = value; }
        }

        public virtual object Clone()
        {
            FlagCounter copy = new FlagCounter(this);

            return copy;
        }
    }
}
