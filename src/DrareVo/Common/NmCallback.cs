/*
 * Keeps one multicast Action<object> per method-name key: AddCallback merges a delegate into the
 * entry for a name, the RemoveCallback overloads drop a whole entry or one delegate from it, and
 * RaiseCallback invokes every delegate stored under a name with a single argument.
 */
using System;
using System.Collections.Generic;

namespace DrareVo.Common {
    /// <summary>   메서드 이름별로 콜백을 등록하고 호출한다. </summary>
    public sealed class NmCallback {
        private Dictionary<string, Action<object>> dicCallback = new Dictionary<string, Action<object>>();

        /// <summary>
        /// The entry is taken out and put back so Add never collides with an existing key, and
        /// subtracting before adding means registering A twice still leaves A only once in the
        /// invocation list.
        /// </summary>
        public void AddCallback(string methodName, Action<object> callback) {
            Action<object> handler = null;
            dicCallback.TryGetValue(methodName, out handler);
            dicCallback.Remove(methodName);

            // 같은 콜백이 중복 등록되지 않도록 한 번 뺀 뒤 다시 더한다.
            handler -= callback;
            handler += callback;
            dicCallback.Add(methodName, handler);
        }

        public void RemoveCallback(string methodName) {
            Action<object> handler = null;
            dicCallback.TryGetValue(methodName, out handler);
            if (handler == null) { return; }

            dicCallback.Remove(methodName);
        }

        public void RemoveCallback(string methodName, Action<object> callback) {
            Action<object> handler = null;
            dicCallback.TryGetValue(methodName, out handler);
            if (handler == null) { return; }

            dicCallback.Remove(methodName);
            handler -= callback;
            dicCallback.Add(methodName, handler);

            // Removing the last delegate leaves handler null, so the empty entry is dropped and
            // CallbackCount counts only names that still have callbacks.
            if (handler == null) {
                dicCallback.Remove(methodName);
            }
        }

        public void RemoveAllCallback() {
            dicCallback.Clear();
        }

        public int CallbackCount {
            get { return dicCallback.Count; }
        }

        public void RaiseCallback(string methodName, object param) {
            Action<object> handler = null;
            dicCallback.TryGetValue(methodName, out handler);
            if (handler == null) { return; }

            handler(param);
        }
    }
}
