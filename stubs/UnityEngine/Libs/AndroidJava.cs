// Stand-in of Unity's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass): there is no Java here; the
// desktop paths never reach them. Calls do nothing and the generic ones return default (null, 0, false).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        /// <summary>A Java object field (e.g. UnityPlayer.currentActivity) is a blank object whose calls return default.</summary>
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
