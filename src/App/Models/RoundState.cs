/*
 * Holds lane and slot ints, one PaytableRow and a list of them, cost and cap ints, two long
 * amounts and a Grid. The copy constructor copies scalars by value and gives the single row and
 * the board their own Clone results. It gives m_items a new list that keeps the same row elements.
 * A null row or board throws NullReferenceException when copying.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class RoundState : System.ICloneable, IBinaryPacket
    {
        private int m_lane = 0;
        private int m_slot = 0;
        /// <summary>
        /// Starts as a new PaytableRow, not null, so the copy constructor's Clone call has an
        /// object to work on.
        /// </summary>
        private PaytableRow m_item = new PaytableRow();
        private System.Collections.Generic.List<PaytableRow> m_items = new System.Collections.Generic.List<PaytableRow>();
        private int m_cost = 0;
        private int m_cap = 0;
        private long m_jackpot = 0;
        private long m_progress = 0;
        private Grid m_board = new Grid();
        public RoundState()
        {
        }

        public RoundState(RoundState _source)
        {
            m_lane = _source.m_lane;
            m_slot = _source.m_slot;
            // Calls the row's own Clone and casts the object result back to PaytableRow; a Clone
            // of another type would throw InvalidCastException.
            m_item = (PaytableRow)_source.m_item.Clone();
            // Unlike m_item, list entries are not cloned; only the container is new.
            m_items = new List<PaytableRow>(_source.m_items);
            m_cost = _source.m_cost;
            m_cap = _source.m_cap;
            m_jackpot = _source.m_jackpot;
            m_progress = _source.m_progress;
            // Same Clone-and-cast pattern as for the row, applied to the board.
            m_board = (Grid)_source.m_board.Clone();
        }

        public int Lane
        { get { return m_lane; } set { m_lane = value; } }

        public int Slot
        { get { return m_slot; } set { m_slot = value; } }

        public PaytableRow Item
        { get { return m_item; } set { m_item = value; } }

        public System.Collections.Generic.List<PaytableRow> Items
        { get { return m_items; } set { m_items = value; } }

        public int Cost
        { get { return m_cost; } set { m_cost = value; } }

        public int Cap
        { get { return m_cap; } set { m_cap = value; } }

        public long Jackpot
        { get { return m_jackpot; } set { m_jackpot = value; } }

        public long Progress
        { get { return m_progress; } set { m_progress = value; } }

        public Grid Board
        { get { return m_board; } set { m_board = value; } }

        public virtual object Clone()
        {
            RoundState _destination = new RoundState(this);
            return _destination;
        }
    }

}
