/*
 * Groups a spin's ints and long, an int list and three kinds of win lists into one mutable object
 * with get/set access and ICloneable support. The copy constructor copies scalars and rebuilds
 * every list as a new container. Int values in m_reels end up fully independent. Entries in the
 * other lists are the same references as in the source whenever their types are classes.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class GameState3 : System.ICloneable, IBinaryPacket
    {
        private int m_index = 0;
        private int m_credits = 0;
        private long m_balance = 0;
        private int m_bet = 0;
        private int m_lines = 0;
        private int m_multiplier = 0;
        private System.Collections.Generic.List<int> m_reels = new System.Collections.Generic.List<int>();
        private System.Collections.Generic.List<ReelWeight> m_wins = new System.Collections.Generic.List<ReelWeight>();
        private System.Collections.Generic.List<ReelStopListGroup> m_hits = new System.Collections.Generic.List<ReelStopListGroup>();
        private System.Collections.Generic.List<ReelStopListGroup> m_misses = new System.Collections.Generic.List<ReelStopListGroup>();
        private System.Collections.Generic.List<ReelStopSequence> m_rewards = new System.Collections.Generic.List<ReelStopSequence>();
        public GameState3()
        {
        }

        /// <summary>
        /// A null _source throws NullReferenceException; a list field set to null makes the List
        /// constructor throw ArgumentNullException.
        /// </summary>
        public GameState3(GameState3 _source)
        {
            m_index = _source.m_index;
            m_credits = _source.m_credits;
            m_balance = _source.m_balance;
            m_bet = _source.m_bet;
            m_lines = _source.m_lines;
            m_multiplier = _source.m_multiplier;
            // Copies the ints themselves: a source of [2, 0, 4] gives a separate [2, 0, 4], and
            // changing the copy's first entry to 9 leaves the source at 2.
            m_reels = new List<int>(_source.m_reels);
            // Only the container is new for these lists; element sharing depends on whether
            // ReelWeight and the stop-list types are classes.
            m_wins = new List<ReelWeight>(_source.m_wins);
            m_hits = new List<ReelStopListGroup>(_source.m_hits);
            m_misses = new List<ReelStopListGroup>(_source.m_misses);
            m_rewards = new List<ReelStopSequence>(_source.m_rewards);
        }

        public int Index
        { get { return m_index; } set { m_index = value; } }

        public int Credits
        { get { return m_credits; } set { m_credits = value; } }

        public long Balance
        { get { return m_balance; } set { m_balance = value; } }

        public int Bet
        { get { return m_bet; } set { m_bet = value; } }

        public int Lines
        { get { return m_lines; } set { m_lines = value; } }

        public int Multiplier
        { get { return m_multiplier; } set { m_multiplier = value; } }

        /// <summary>
        /// Returns the live list; callers that add to it change this object directly.
        /// </summary>
        public System.Collections.Generic.List<int> Reels
        { get { return m_reels; } set { m_reels = value; } }

        public System.Collections.Generic.List<ReelWeight> Wins
        { get { return m_wins; } set { m_wins = value; } }

        public System.Collections.Generic.List<ReelStopListGroup> Hits
        { get { return m_hits; } set { m_hits = value; } }

        public System.Collections.Generic.List<ReelStopListGroup> Misses
        { get { return m_misses; } set { m_misses = value; } }

        public System.Collections.Generic.List<ReelStopSequence> Rewards
        { get { return m_rewards; } set { m_rewards = value; } }

        /// <summary>
        /// Returns a GameState3 made by the copy constructor, boxed as object.
        /// </summary>
        public virtual object Clone()
        {
            GameState3 _destination = new GameState3(this);
            return _destination;
        }
    }

}
