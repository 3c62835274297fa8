/*
 * Holds win counters, an int list of reels, long bank, jackpot and payout amounts, and a Grid.
 * Access is through get/set properties, and copying goes through the copy constructor. Scalars and
 * the reel ints copy by value. The grid is replaced by its own Clone result, so nothing in the
 * copy shares an int list or grid reference with the source. Null lists or a null grid make
 * copying throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Models
{
    public class WinState2 : System.ICloneable, IBinaryPacket
    {
        private int m_ante = 0;
        private int m_wins = 0;
        private int m_streak = 0;
        private System.Collections.Generic.List<int> m_reels = new System.Collections.Generic.List<int>();
        private int m_lines = 0;
        private int m_cycles = 0;
        private long m_bank = 0;
        private long m_jackpot = 0;
        private long m_payout = 0;
        private Grid m_grid = new Grid();
        public WinState2()
        {
        }

        public WinState2(WinState2 _source)
        {
            m_ante = _source.m_ante;
            m_wins = _source.m_wins;
            m_streak = _source.m_streak;
            // Ints copy by value: a source of [1, 1, 3] becomes a separate list that can change
            // without touching the source.
            m_reels = new List<int>(_source.m_reels);
            m_lines = _source.m_lines;
            m_cycles = _source.m_cycles;
            m_bank = _source.m_bank;
            m_jackpot = _source.m_jackpot;
            m_payout = _source.m_payout;
            // Casts the object returned by Grid.Clone; a null grid throws NullReferenceException
            // here.
            m_grid = (Grid)_source.m_grid.Clone();
        }

        public int Ante
        { get { return m_ante; } set { m_ante = value; } }

        public int Wins
        { get { return m_wins; } set { m_wins = value; } }

        public int Streak
        { get { return m_streak; } set { m_streak = value; } }

        /// <summary>
        /// The setter stores the given list as is, so the caller and this object share it until a
        /// copy is made.
        /// </summary>
        public System.Collections.Generic.List<int> Reels
        { get { return m_reels; } set { m_reels = value; } }

        public int Lines
        { get { return m_lines; } set { m_lines = value; } }

        public int Cycles
        { get { return m_cycles; } set { m_cycles = value; } }

        public long Bank
        { get { return m_bank; } set { m_bank = value; } }

        public long Jackpot
        { get { return m_jackpot; } set { m_jackpot = value; } }

        public long Payout
        { get { return m_payout; } set { m_payout = value; } }

        public Grid Grid
        { get { return m_grid; } set { m_grid = value; } }

        public virtual object Clone()
        {
            WinState2 _destination = new WinState2(this);
            return _destination;
        }
    }

}
