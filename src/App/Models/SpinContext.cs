/*
 * Holds a reel and a row index, a long seed, a Grid and the last spin outcome as one copyable
 * object. The copy constructor copies the three scalars. It replaces both object fields with their
 * Clone results, so the copy does not hold the same grid or outcome references. Setting either
 * object property to null makes a later copy throw NullReferenceException.
 */
namespace App.Models
{
    public class SpinContext : System.ICloneable, IBinaryPacket
    {
        private int m_reel = 0;
        private int m_row = 0;
        private long m_seed = 0;
        private Grid m_grid = new Grid();
        private zalderen.SlotMachineD00_SpinOutcome m_lastOutcome = new zalderen.SlotMachineD00_SpinOutcome();
        public SpinContext()
        {
        }

        public SpinContext(SpinContext _source)
        {
            m_reel = _source.m_reel;
            m_row = _source.m_row;
            m_seed = _source.m_seed;
            // Takes whatever Grid.Clone returns, cast back to Grid.
            m_grid = (Grid)_source.m_grid.Clone();
            // SpinOutcome.Clone gives a new outcome with its own matrix list, though the matrix
            // rows remain shared.
            m_lastOutcome = (zalderen.SlotMachineD00_SpinOutcome)_source.m_lastOutcome.Clone();
        }

        public int Reel
        { get { return m_reel; } set { m_reel = value; } }

        public int Row
        { get { return m_row; } set { m_row = value; } }

        public long Seed
        { get { return m_seed; } set { m_seed = value; } }

        public Grid Grid
        { get { return m_grid; } set { m_grid = value; } }

        public zalderen.SlotMachineD00_SpinOutcome LastOutcome
        { get { return m_lastOutcome; } set { m_lastOutcome = value; } }

        public virtual object Clone()
        {
            SpinContext _destination = new SpinContext(this);
            return _destination;
        }
    }

}
