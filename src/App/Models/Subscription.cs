/*
 * Subscription pairs an int Channel with a Topic string that starts empty; the copy constructor
 * copies both, which is a full copy because strings are immutable, and Clone returns that copy.
 */
using System;

namespace App.Models
{
    public class Subscription: ICloneable, IBinaryPacket
    {
        private int _Channel;
        public int Channel
        {
            get { return _Channel; }
            set { _Channel = value; }
        }
        private string _Topic = string.Empty;
        public string Topic
        {
            get { return _Topic; }
            set { _Topic = value; }
        }
        public Subscription() { }
        public Subscription(Subscription src)
        {
            _Channel = src._Channel;
            _Topic = src._Topic;
        }
        public virtual object Clone()
        {
            Subscription clone = new Subscription(this);
            return clone;
        }

    }
}
