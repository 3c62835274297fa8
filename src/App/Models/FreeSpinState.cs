/*
 * Carries per-round numbers, value lists, symbol and prize lists, one current spin outcome and a
 * history of outcomes, all exposed through get/set properties. Copying mirrors the other state
 * models. Scalars and long lists become fully independent. The other lists get new containers
 * holding the same elements. The single m_result is cloned, while the outcomes in m_results are
 * shared with the source. A list or result set to null makes the copy constructor throw.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class FreeSpinState : System.ICloneable, IBinaryPacket
    {
        private int m_level = 0;
        private long m_amount = 0;
        private int m_spins = 0;
        private int m_streak = 0;
        private int m_cap = 0;
        /// <summary>
        /// Holds longs, so a copied list such as [100, 250] is entirely separate from the source's.
        /// </summary>
        private System.Collections.Generic.List<long> m_amounts = new System.Collections.Generic.List<long>();
        private System.Collections.Generic.List<ReelWeight> m_symbols = new System.Collections.Generic.List<ReelWeight>();
        private System.Collections.Generic.List<ReelStopSequence> m_prizes = new System.Collections.Generic.List<ReelStopSequence>();
        private System.Collections.Generic.List<PaytableRow> m_bonuses = new System.Collections.Generic.List<PaytableRow>();
        private int m_index = 0;
        private long m_stake = 0;
        /// <summary>
        /// Initialized to an empty outcome so the Clone call in the copy constructor has an object
        /// to work on.
        /// </summary>
        private zalderen.SlotMachineD00_SpinOutcome m_result = new zalderen.SlotMachineD00_SpinOutcome();
        private System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome> m_results = new System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome>();
        public FreeSpinState()
        {
        }

        public FreeSpinState(FreeSpinState _source)
        {
            m_level = _source.m_level;
            m_amount = _source.m_amount;
            m_spins = _source.m_spins;
            m_streak = _source.m_streak;
            m_cap = _source.m_cap;
            m_amounts = new List<long>(_source.m_amounts);
            m_symbols = new List<ReelWeight>(_source.m_symbols);
            m_prizes = new List<ReelStopSequence>(_source.m_prizes);
            m_bonuses = new List<PaytableRow>(_source.m_bonuses);
            m_index = _source.m_index;
            m_stake = _source.m_stake;
            // Cloning gives the copy its own outcome with a new matrix list, so changing
            // freeRemaining on it leaves the source's result untouched.
            m_result = (zalderen.SlotMachineD00_SpinOutcome)_source.m_result.Clone();
            // Only the list is new: both states point at the same outcome objects, so editing one
            // entry through either state changes it for both.
            m_results = new List<zalderen.SlotMachineD00_SpinOutcome>(_source.m_results);
        }

        public int Level
        { get { return m_level; } set { m_level = value; } }

        public long Amount
        { get { return m_amount; } set { m_amount = value; } }

        public int Spins
        { get { return m_spins; } set { m_spins = value; } }

        public int Streak
        { get { return m_streak; } set { m_streak = value; } }

        public int Cap
        { get { return m_cap; } set { m_cap = value; } }

        public System.Collections.Generic.List<long> Amounts
        { get { return m_amounts; } set { m_amounts = value; } }

        public System.Collections.Generic.List<ReelWeight> Symbols
        { get { return m_symbols; } set { m_symbols = value; } }

        public System.Collections.Generic.List<ReelStopSequence> Prizes
        { get { return m_prizes; } set { m_prizes = value; } }

        public System.Collections.Generic.List<PaytableRow> Bonuses
        { get { return m_bonuses; } set { m_bonuses = value; } }

        public int Index
        { get { return m_index; } set { m_index = value; } }

        public long Stake
        { get { return m_stake; } set { m_stake = value; } }

        public zalderen.SlotMachineD00_SpinOutcome Result
        { get { return m_result; } set { m_result = value; } }

        /// <summary>
        /// Stores the caller's list reference directly; the caller and this object then see the
        /// same list.
        /// </summary>
        public System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome> Results
        { get { return m_results; } set { m_results = value; } }

        /// <summary>
        /// Delegates to the copy constructor and returns the result as object.
        /// </summary>
        public virtual object Clone()
        {
            FreeSpinState _destination = new FreeSpinState(this);
            return _destination;
        }
    }

}
