/*
 * Wraps a single int, Pool, in an object that can be passed as IBinaryPacket. Clone copies it
 * through the copy constructor, which duplicates the value.
 */
using System;
using UnityEngine;

namespace App.Models
{
    public class JackpotState3 : System.ICloneable, IBinaryPacket
    {
        private int m_pool = 0;
        public JackpotState3()
        {
        }

        public JackpotState3(JackpotState3 _source)
        {
            m_pool = _source.m_pool;
        }

        public int Pool
        { get { return m_pool; } set { m_pool = value; } }

        public virtual object Clone()
        {
            JackpotState3 _destination = new JackpotState3(this);
            return _destination;
        }
    }

}
