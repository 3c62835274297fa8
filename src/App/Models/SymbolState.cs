/*
 * Holds grid size ints, a long seed, an anchor and four lists: ints, PayoutState entries,
 * NestedIntList groups and IntSequence2 sequences. The copy constructor copies scalars and gives
 * each list a new container. Only m_indexes ends up fully independent. The other three lists hold
 * class instances, so both copies share those PayoutState objects and inner lists. A list property
 * set to null makes copying throw ArgumentNullException.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class SymbolState : System.ICloneable, IBinaryPacket
    {
        private int m_width = 0;
        private int m_height = 0;
        private long m_seed = 0;
        private int m_rows = 0;
        private int m_columns = 0;
        private int m_anchor = 0;
        private System.Collections.Generic.List<int> m_indexes = new System.Collections.Generic.List<int>();
        /// <summary>
        /// PayoutState is a class, so a copied SymbolState shares these entries; clone each one to
        /// separate them.
        /// </summary>
        private System.Collections.Generic.List<PayoutState> m_coins = new System.Collections.Generic.List<PayoutState>();
        /// <summary>
        /// Each NestedIntList is itself a list, so editing an inner group through the copy also
        /// edits it in the source.
        /// </summary>
        private System.Collections.Generic.List<NestedIntList> m_groups = new System.Collections.Generic.List<NestedIntList>();
        /// <summary>
        /// IntSequence2 is a class deriving from List&lt;int&gt;, so these sequences are shared
        /// after a copy as well.
        /// </summary>
        private System.Collections.Generic.List<IntSequence2> m_sequences = new System.Collections.Generic.List<IntSequence2>();
        public SymbolState()
        {
        }

        public SymbolState(SymbolState _source)
        {
            m_width = _source.m_width;
            m_height = _source.m_height;
            m_seed = _source.m_seed;
            m_rows = _source.m_rows;
            m_columns = _source.m_columns;
            m_anchor = _source.m_anchor;
            // The one list whose copy is fully separate, since its elements are ints.
            m_indexes = new List<int>(_source.m_indexes);
            m_coins = new List<PayoutState>(_source.m_coins);
            m_groups = new List<NestedIntList>(_source.m_groups);
            m_sequences = new List<IntSequence2>(_source.m_sequences);
        }

        public int Width
        { get { return m_width; } set { m_width = value; } }

        public int Height
        { get { return m_height; } set { m_height = value; } }

        public long Seed
        { get { return m_seed; } set { m_seed = value; } }

        public int Rows
        { get { return m_rows; } set { m_rows = value; } }

        public int Columns
        { get { return m_columns; } set { m_columns = value; } }

        public int Anchor
        { get { return m_anchor; } set { m_anchor = value; } }

        public System.Collections.Generic.List<int> Indexes
        { get { return m_indexes; } set { m_indexes = value; } }

        public System.Collections.Generic.List<PayoutState> Coins
        { get { return m_coins; } set { m_coins = value; } }

        public System.Collections.Generic.List<NestedIntList> Groups
        { get { return m_groups; } set { m_groups = value; } }

        public System.Collections.Generic.List<IntSequence2> Sequences
        { get { return m_sequences; } set { m_sequences = value; } }

        public virtual object Clone()
        {
            SymbolState _destination = new SymbolState(this);
            return _destination;
        }
    }
}
