// Stand-in of the Unity engine: GameObject, Component and Behaviour (components, activity, messages by name).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, keepOnLoad;
        string tagName = "Untagged";
        public Transform transform { get; }
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag here, and CompareTag only compares strings; Unity throws
        /// when a tag that is not defined in its tag list is assigned, and CompareTag with such a
        /// tag logs an error there.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)EngineLoop.CreateComponent(this, typeof(Transform));
            EngineLoop.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT) if (!t.gameObject.selfActive) return false;
                return !destroyed;
            }
        }
        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (activeInHierarchy != was) EngineLoop.ActiveChanged(this, !was);
        }
        public bool CompareTag(string t) => tagName == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => EngineLoop.AddComponent(this, type);

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { foreach (Component c in comps) if (!c.destroyed && c is T t) return t; return default; }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); Collect(type, false, true, l); return l.ToArray(); }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(false, true, l); return l.ToArray(); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); Collect(true, includeInactive, l); return l.Count > 0 ? l[0] : default;
        }
        public Component GetComponentInChildren(Type type) { var l = new List<Component>(); Collect(type, true, false, l); return l.Count > 0 ? l[0] : null; }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(true, includeInactive, l); return l.ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>(); Collect(type, true, includeInactive, l); return l.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too in this stub, unlike Unity, whose
            // GetComponentInParent returns components only from active GameObjects.
            for (Transform t = transform; t != null; t = t.parentT) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentT) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            // includeInactive is ignored here: every object up to the root is searched. Unity
            // leaves out inactive objects when includeInactive is false.
            for (Transform t = transform; t != null; t = t.parentT) t.gameObject.Collect(false, true, l);
            return l.ToArray();
        }

        void Collect<T>(bool children, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in comps) if (!c.destroyed && c is T t) into.Add(t);
            if (children) foreach (Transform ch in transform.children) ch.gameObject.Collect(true, includeInactive, into);
        }
        void Collect(Type type, bool children, bool includeInactive, List<Component> into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
            if (children) foreach (Transform ch in transform.children) ch.gameObject.Collect(type, true, includeInactive, into);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineLoop.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in EngineLoop.Subtree(this)) if (g.activeInHierarchy) any |= EngineLoop.Deliver(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>Active object by name, or by path "a/b" (a leading '/' anchors at a root), like Unity.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineLoop.objects)
            {
                if (g.destroyed || g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.parentT; if (t == null || t.name != parts[i]) break; }
                if (i < 0 && (!rooted || t.parentT == null)) return g;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined returns null in this stub, unlike Unity, which throws a
            // UnityException for it.
            foreach (GameObject g in EngineLoop.objects) if (!g.destroyed && g.tagName == tag && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal static GameObject owner;
        GameObject go;
        internal bool awoken, started, onEnabled, deferred, startQueued;
        public Component() { go = owner; }
        internal void Attach(GameObject g) => go = g;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => go.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; EngineLoop.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
