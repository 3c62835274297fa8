/*
 * Stores three ints, column, row and depth, with get/set access. Every field is a value type, so
 * Clone returns a fully independent copy. LineState's copy constructor, however, only copies the
 * list holding these objects, so there the instances are shared.
 */
using System;
using UnityEngine;

namespace App.Models
{
    public class ReelColumnState : System.ICloneable, IBinaryPacket
    {
        private int m_column = 0;
        private int m_row = 0;
        private int m_depth = 0;
        public ReelColumnState()
        {
        }

        public ReelColumnState(ReelColumnState _source)
        {
            m_column = _source.m_column;
            m_row = _source.m_row;
            m_depth = _source.m_depth;
        }

        public int Column
        { get { return m_column; } set { m_column = value; } }

        public int Row
        { get { return m_row; } set { m_row = value; } }

        public int Depth
        { get { return m_depth; } set { m_depth = value; } }

        public virtual object Clone()
        {
            ReelColumnState _destination = new ReelColumnState(this);
            return _destination;
        }
    }

}
