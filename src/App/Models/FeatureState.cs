/*
 * Keeps numeric fields, three lists, one current spin outcome and a list of outcomes, all behind
 * get/set properties, and copies itself through the copy constructor. The copy treats the two
 * outcome fields differently. The single outcome goes through its own Clone, which builds a new
 * SlotMachineD00_SpinOutcome. The outcome list is a new list of the same outcome objects.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class FeatureState : System.ICloneable, IBinaryPacket
    {
        private int m_rank = 0;
        private int m_count = 0;
        private long m_total = 0;
        private int m_flags = 0;
        private int m_mode = 0;
        private int m_phase = 0;
        private System.Collections.Generic.List<long> m_offsets = new System.Collections.Generic.List<long>();
        private System.Collections.Generic.List<ReelWeight> m_featureWins = new System.Collections.Generic.List<ReelWeight>();
        private System.Collections.Generic.List<ReelStopSequence> m_featureRewards = new System.Collections.Generic.List<ReelStopSequence>();
        /// <summary>
        /// Starts as an empty outcome rather than null, so the copy constructor can call Clone on
        /// it unless a setter has stored null, which would throw NullReferenceException there.
        /// </summary>
        private zalderen.SlotMachineD00_SpinOutcome m_outcome = new zalderen.SlotMachineD00_SpinOutcome();
        private System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome> m_outcomes = new System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome>();
        public FeatureState()
        {
        }

        public FeatureState(FeatureState _source)
        {
            m_rank = _source.m_rank;
            m_count = _source.m_count;
            m_total = _source.m_total;
            m_flags = _source.m_flags;
            m_mode = _source.m_mode;
            m_phase = _source.m_phase;
            m_offsets = new List<long>(_source.m_offsets);
            m_featureWins = new List<ReelWeight>(_source.m_featureWins);
            m_featureRewards = new List<ReelStopSequence>(_source.m_featureRewards);
            // SpinOutcome.Clone copies its scalars and gives it a new matrix list, so setting
            // fields on the copy's outcome does not reach the source's; the matrix rows themselves
            // stay shared.
            m_outcome = (zalderen.SlotMachineD00_SpinOutcome)_source.m_outcome.Clone();
            // Unlike m_outcome, these outcomes are not cloned. Both states hold the same
            // instances, so setting seqNumber on one of them through the copy also changes it in
            // the source.
            m_outcomes = new List<zalderen.SlotMachineD00_SpinOutcome>(_source.m_outcomes);
        }

        public int Rank
        { get { return m_rank; } set { m_rank = value; } }

        public int Count
        { get { return m_count; } set { m_count = value; } }

        public long Total
        { get { return m_total; } set { m_total = value; } }

        public int Flags
        { get { return m_flags; } set { m_flags = value; } }

        public int Mode
        { get { return m_mode; } set { m_mode = value; } }

        public int Phase
        { get { return m_phase; } set { m_phase = value; } }

        public System.Collections.Generic.List<long> Offsets
        { get { return m_offsets; } set { m_offsets = value; } }

        public System.Collections.Generic.List<ReelWeight> FeatureWins
        { get { return m_featureWins; } set { m_featureWins = value; } }

        public System.Collections.Generic.List<ReelStopSequence> FeatureRewards
        { get { return m_featureRewards; } set { m_featureRewards = value; } }

        public zalderen.SlotMachineD00_SpinOutcome Outcome
        { get { return m_outcome; } set { m_outcome = value; } }

        public System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome> Outcomes
        { get { return m_outcomes; } set { m_outcomes = value; } }

        /// <summary>
        /// Returns object per ICloneable; the result is a FeatureState built by the copy
        /// constructor.
        /// </summary>
        public virtual object Clone()
        {
            FeatureState _destination = new FeatureState(this);
            return _destination;
        }
    }

}
