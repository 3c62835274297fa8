/*
 * Pairs an int count with a list of spin outcomes. The stored count is not tied to Outcomes.Count,
 * so the two can differ.
 */
using System.Collections.Generic;

namespace App.Models
{
    public class OutcomeHistory : System.ICloneable, IBinaryPacket
    {
        private int m_count = 0;
        private System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome> m_outcomes = new System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome>();
        public OutcomeHistory()
        {
        }

        public OutcomeHistory(OutcomeHistory _source)
        {
            m_count = _source.m_count;
            // New list, same outcome objects: changes to an outcome's fields through the copy show
            // in the source.
            m_outcomes = new List<zalderen.SlotMachineD00_SpinOutcome>(_source.m_outcomes);
        }

        public int Count
        { get { return m_count; } set { m_count = value; } }

        public System.Collections.Generic.List<zalderen.SlotMachineD00_SpinOutcome> Outcomes
        { get { return m_outcomes; } set { m_outcomes = value; } }

        public virtual object Clone()
        {
            OutcomeHistory _destination = new OutcomeHistory(this);
            return _destination;
        }
    }
}
