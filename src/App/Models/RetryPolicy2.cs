/*
 * RetryPolicy2 stores one int Retries with no range check, so zero or negative counts are kept,
 * and Clone copies it through the copy constructor.
 */
using System;

namespace App.Models
{
    public class RetryPolicy2: ICloneable, IBinaryPacket
    {
        private int _Retries;
        public int Retries
        {
            get { return _Retries; }
            set { _Retries = value; }
        }
        public RetryPolicy2() { }
        public RetryPolicy2(RetryPolicy2 src)
        {
            _Retries = src._Retries;
        }
        public virtual object Clone()
        {
            RetryPolicy2 clone = new RetryPolicy2(this);
            return clone;
        }

    }
}
