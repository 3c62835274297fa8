/*
 * Holds a delegate together with the condition it is tied to (always, success or fail) and a
 * return-value flag; all three are fixed at construction.
 */
using System;

namespace Promises
{
    class Callback
    {
        public Callback(Delegate del, Condition cond, bool returnValue)
        {
            this.Del = del;
            this.Cond = cond;
            this.IsReturnValue = returnValue;
        }

        public bool IsReturnValue { get; private set; }

        public Delegate Del { get; private set; }

        public Condition Cond { get; private set; }

        public enum Condition
        {
            Always, Success, Fail
        }
    }
}
