/*
 * DelayedAction pairs a long Delay with a TagRecord2 Action. Copying calls Action's Clone and
 * casts the result back, so the copy holds whatever TagRecord2's Clone returns, and a null Action
 * throws NullReferenceException.
 */
using System;

namespace App.Models
{
    public class DelayedAction: ICloneable, IBinaryPacket
    {
        private long _Delay;
        public long Delay
        {
            get { return _Delay; }
            set { _Delay = value; }
        }
        private TagRecord2 _Action = new TagRecord2();
        public TagRecord2 Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
        public DelayedAction() { }
        public DelayedAction(DelayedAction src)
        {
            _Delay = src._Delay;
            _Action = (TagRecord2)src._Action.Clone();
        }
        public virtual object Clone()
        {
            DelayedAction clone = new DelayedAction(this);
            return clone;
        }

    }
}
