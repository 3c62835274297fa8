/*
 * Holds six numeric fields and four lists, with Clone built on a copy constructor. The numbers
 * copy by value and each list is rebuilt, so adding or removing entries in the copy does not
 * affect the source. Badges holds plain integers and ends up fully independent. The Tick,
 * NestedIndexList and ValueList entries are reference types shared between both profiles.
 */
using System;
using System.Collections.Generic;

namespace App.Models
{
    public class Profile : ICloneable, IBinaryPacket
    {
        public Profile()
        {}

        /// <summary>
        /// other and each of its four lists must be non-null. Otherwise a NullReferenceException or
        /// an ArgumentNullException is thrown.
        /// </summary>
        public Profile(Profile other)
        {
            level = other.level;
            rank = other.rank;
            score = other.score;
            lives = other.lives;
            gold = other.gold;
            xp = other.xp;
            badges = new List<int>(other.badges);
            // Setting ticks[0].Timestamp in the copy also changes the source, because only the
            // list container is new.
            ticks = new List<Tick>(other.ticks);
            groups = new List<NestedIndexList>(other.groups);
            extras = new List<ValueList>(other.extras);
        }

        private int level;
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        private int rank;
        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }

        /// <summary>
        /// Score is a long while the other five numeric fields are ints.
        /// </summary>
        private long score;
        public long Score
        {
            get { return score; }
            set { score = value; }
        }

        private int lives;
        public int Lives
        {
            get { return lives; }
            set { lives = value; }
        }

        private int gold;
        public int Gold
        {
            get { return gold; }
            set { gold = value; }
        }

        private int xp;
        public int Xp
        {
            get { return xp; }
            set { xp = value; }
        }

        private List<int> badges = new List<int>();
        public List<int> Badges
        {
            get { return badges; }
            set { badges = value; }
        }

        private List<Tick> ticks = new List<Tick>();
        public List<Tick> Ticks
        {
            get { return ticks; }
            set { ticks = value; }
        }

        private List<NestedIndexList> groups = new List<NestedIndexList>();
        public List<NestedIndexList> Groups
        {
            get { return groups; }
            set { groups = value; }
        }

        private List<ValueList> extras = new List<ValueList>();
        public List<ValueList> Extras
        {
            get { return extras; }
            set { extras = value; }
        }

        public virtual object Clone()
        {
            Profile copy = new Profile(this);

            return copy;
        }
    }
}
