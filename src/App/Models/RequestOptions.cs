/*
 * RequestOptions carries one int TimeoutMs that starts at 0 with no range check, and Clone copies
 * it into a new instance through the copy constructor.
 */
using System;

namespace App.Models
{
    public class RequestOptions: ICloneable, IBinaryPacket
    {
        private int _TimeoutMs;
        public int TimeoutMs
        {
            get { return _TimeoutMs; }
            set { _TimeoutMs = value; }
        }
        public RequestOptions() { }
        public RequestOptions(RequestOptions src)
        {
            _TimeoutMs = src._TimeoutMs;
        }
        public virtual object Clone()
        {
            RequestOptions clone = new RequestOptions(this);
            return clone;
        }

    }
}
