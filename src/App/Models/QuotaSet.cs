/*
 * Holds two int counters and five long limits. Clone copies all seven by value into an independent
 * QuotaSet.
 */
using System;

namespace App.Models
{
    public class QuotaSet : ICloneable, IBinaryPacket
    {
        public QuotaSet()
        {}

        /// <summary>
        /// other must be non-null. Every field is a value type, so no state is shared afterwards.
        /// </summary>
        public QuotaSet(QuotaSet other)
        {
            dayCount = other.dayCount;
            hourCount = other.hourCount;
            dayLimit = other.dayLimit;
            hourLimit = other.hourLimit;
            weekLimit = other.weekLimit;
            monthLimit = other.monthLimit;
            yearLimit = other.yearLimit;
        }

        /// <summary>
        /// Counts are ints while limits are longs. A limit above int.MaxValue can be stored, but a
        /// count can never reach it.
        /// </summary>
        private int dayCount;
        public int DayCount
        {
            get { return dayCount; }
            set { dayCount = value; }
        }

        private int hourCount;
        public int HourCount
        {
            get { return hourCount; }
            set { hourCount = value; }
        }

        /// <summary>
        /// Nothing here compares counts with limits or checks that limits grow from hour to year.
        /// Any values are stored as given.
        /// </summary>
        private long dayLimit;
        public long DayLimit
        {
            get { return dayLimit; }
            set { dayLimit = value; }
        }

        private long hourLimit;
        public long HourLimit
        {
            get { return hourLimit; }
            set { hourLimit = value; }
        }

        private long weekLimit;
        public long WeekLimit
        {
            get { return weekLimit; }
            set { weekLimit = value; }
        }

        private long monthLimit;
        public long MonthLimit
        {
            get { return monthLimit; }
            set { monthLimit = value; }
        }

        private long yearLimit;
        public long YearLimit
        {
            get { return yearLimit; }
            set { yearLimit = value; }
        }

        public virtual object Clone()
        {
            QuotaSet copy = new QuotaSet(this);

            return copy;
        }
    }
}
