/*
 * Holds bet and counter ints, money totals as longs, a list of ReelColumnState entries and a Grid,
 * behind get/set properties. The copy constructor copies scalars by value. It gives m_cells a new
 * list that still holds the same ReelColumnState objects. It replaces m_board with whatever the
 * Grid's own Clone returns. Setting Cells or Board to null makes a later copy throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Models
{
    public class LineState : System.ICloneable, IBinaryPacket
    {
        private int m_bet = 0;
        private int m_denom = 0;
        private int m_level = 0;
        /// <summary>
        /// ReelColumnState is a class, so a copied LineState shares these entries: setting Row on a
        /// cell through the copy changes the source's cell too.
        /// </summary>
        private System.Collections.Generic.List<ReelColumnState> m_cells = new System.Collections.Generic.List<ReelColumnState>();
        private int m_wins = 0;
        private long m_total = 0;
        private int m_spins = 0;
        private int m_free = 0;
        private long m_cash = 0;
        private long m_credit = 0;
        private Grid m_board = new Grid();
        public LineState()
        {
        }

        public LineState(LineState _source)
        {
            m_bet = _source.m_bet;
            m_denom = _source.m_denom;
            m_level = _source.m_level;
            // New container, same ReelColumnState instances; clone each element separately if the
            // copy must be fully independent.
            m_cells = new List<ReelColumnState>(_source.m_cells);
            m_wins = _source.m_wins;
            m_total = _source.m_total;
            m_spins = _source.m_spins;
            m_free = _source.m_free;
            m_cash = _source.m_cash;
            m_credit = _source.m_credit;
            // Calls Grid.Clone and casts the object result. A null board throws
            // NullReferenceException, and a Clone that returned another type would throw
            // InvalidCastException.
            m_board = (Grid)_source.m_board.Clone();
        }

        public int Bet
        { get { return m_bet; } set { m_bet = value; } }

        public int Denom
        { get { return m_denom; } set { m_denom = value; } }

        public int Level
        { get { return m_level; } set { m_level = value; } }

        /// <summary>
        /// Getter and setter hand out and store the list reference directly, with no copy.
        /// </summary>
        public System.Collections.Generic.List<ReelColumnState> Cells
        { get { return m_cells; } set { m_cells = value; } }

        public int Wins
        { get { return m_wins; } set { m_wins = value; } }

        public long Total
        { get { return m_total; } set { m_total = value; } }

        public int Spins
        { get { return m_spins; } set { m_spins = value; } }

        public int Free
        { get { return m_free; } set { m_free = value; } }

        public long Cash
        { get { return m_cash; } set { m_cash = value; } }

        public long Credit
        { get { return m_credit; } set { m_credit = value; } }

        public Grid Board
        { get { return m_board; } set { m_board = value; } }

        public virtual object Clone()
        {
            LineState _destination = new LineState(this);
            return _destination;
        }
    }

}
