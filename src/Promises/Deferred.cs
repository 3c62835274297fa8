/*
 * Non-generic Deferred whose value type is object.
 */
using UnityEngine;

namespace Promises
{
    public class Deferred : Deferred<object>
    {
        public Deferred() { }
    }
}
