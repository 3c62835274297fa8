/*
 * TaskInfo holds one int Priority that starts at 0 with no range check, and Clone copies it into a
 * new instance through the copy constructor.
 */
using System;

namespace App.Models
{
    public class TaskInfo: ICloneable, IBinaryPacket
    {
        private int _Priority;
        public int Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }
        public TaskInfo() { }
        public TaskInfo(TaskInfo src)
        {
            _Priority = src._Priority;
        }
        public virtual object Clone()
        {
            TaskInfo clone = new TaskInfo(this);
            return clone;
        }

    }
}
