// Stand-in of the Unity engine: the part of Unity's serializer that the code rests on — default values of
// serialized fields, the blank scene content behind a scene's root components, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050
namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 3, MaxNest = 7;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly HashSet<string> artTypes = new HashSet<string> { "AudioClip", "Texture", "Texture2D", "Material", "Font", "AnimationClip" };
        static readonly Assembly engine = typeof(Object).Assembly;

        static bool IsEngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) ||
            t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);

        /// <summary>Public and [SerializeField] instance fields, inherited ones too, as Unity's serializer sees them.</summary>
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.FieldType.IsPointer)
                        list.Add(f);
            return fieldCache[type] = list;
        }

        static Type ListElem(Type t) =>
            t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null)
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsPlain(Type t) => t.IsClass && !t.IsAbstract && !t.IsArray && !t.IsGenericType && t != typeof(string)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
            && !(t.Namespace ?? "").StartsWith("System");

        static bool IsArt(Type t) => !t.IsAbstract && t.Namespace == "UnityEngine" && artTypes.Contains(t.Name) && typeof(Object).IsAssignableFrom(t);

        static bool IsRef(Type t) => t == typeof(GameObject) || IsArt(t) ||
            (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (Exception) { try { return RuntimeHelpers.GetUninitializedObject(t); } catch (Exception) { return null; } }
        }

        /// <summary>null strings become "", null arrays and lists empty, [Serializable] plain classes new.</summary>
        internal static void FillBasic(object target, int nest)
        {
            // Nesting stops after MaxNest levels here. Unity's serializer reaches a depth of 10
            // and warns beyond it.
            if (nest > MaxNest) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); continue; }
                Type elem = ListElem(ft);
                if (elem != null)
                {
                    if (v == null) f.SetValue(target, v = ft.IsArray ? Array.CreateInstance(elem, 0) : Activator.CreateInstance(ft));
                    if (!IsPlain(elem) && elem != typeof(string)) continue;
                    IList l = (IList)v;
                    for (int i = 0; i < l.Count; i++)
                    {
                        if (l[i] == null) l[i] = elem == typeof(string) ? "" : New(elem);
                        if (l[i] != null && elem != typeof(string)) FillBasic(l[i], nest + 1);
                    }
                }
                else if (IsPlain(ft))
                {
                    if (v == null) { v = New(ft); if (v == null) continue; f.SetValue(target, v); }
                    FillBasic(v, nest + 1);
                }
            }
        }

        /// <summary>A scene component's unassigned references get blank children (or art placeholders); a type on the
        /// object or its parents is reused. A component's link to another of its own type (a digit's next digit) stays
        /// unset: the path would give it itself.</summary>
        internal static void FillScene(Component root)
        {
            var path = new List<GameObject>();
            for (Transform t = root.transform; t != null; t = t.parentT) path.Insert(0, t.gameObject);
            DeepFill(root, root.gameObject, path, 0, 0);
        }
        /// <summary>Blank objects that one scene load may still create (a guard against a runaway fill).</summary>
        internal static int budget;

        static bool Unset(object v) => !(v is Object o) || !o;

        static void DeepFill(object target, GameObject owner, List<GameObject> path, int depth, int nest)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                if (IsRef(ft)) { if (Unset(v) && ft != target.GetType()) f.SetValue(target, Make(ft, f.Name, owner, path, depth)); continue; }
                Type elem = ListElem(ft);
                if (elem != null && v is IList l)
                {
                    for (int i = 0; i < l.Count; i++)
                        if (IsRef(elem)) { if (Unset(l[i])) l[i] = Make(elem, f.Name, owner, path, depth); }
                        else if (IsPlain(elem) && l[i] != null && nest < 3) DeepFill(l[i], owner, path, depth, nest + 1);
                }
                else if (v != null && IsPlain(ft) && nest < 3) DeepFill(v, owner, path, depth, nest + 1);
            }
        }

        /// <summary>
        /// Make builds child GameObjects, components and art placeholders for empty references, or
        /// reuses components on the path. Unity's scene loading never does this, and an unassigned
        /// reference stays null there.
        /// </summary>
        static Object Make(Type ft, string name, GameObject owner, List<GameObject> path, int depth)
        {
            if (IsArt(ft)) { var a = (Object)New(ft); if (a != null) a.name = name; return a; }
            if (depth >= MaxDepth && ft.Name != "UIFont") return null;   // a label's font is art: every label has one
            if (budget-- <= 0) { if (budget == -1) Debug.LogWarning("Scene fill: object budget spent"); return null; }
            if (ft != typeof(GameObject) && ft != typeof(Transform))
                foreach (GameObject g in path) { Component c = g.GetComponent(ft); if (c) return c; }
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (ft == typeof(GameObject)) return child;
            if (ft == typeof(Transform)) return child.transform;
            Component comp = EngineLoop.AddComponent(child, ft);
            if (comp)
            {
                path.Add(child);
                DeepFill(comp, child, path, depth + 1, 0);
                path.RemoveAt(path.Count - 1);
            }
            return comp;
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneObject(g);
            if (original is Component c) return CloneObject(c.gameObject).comps[c.gameObject.comps.IndexOf(c)];
            // A ScriptableObject or other asset is cloned member by member, so its lists, arrays
            // and plain objects stay shared with the original and unserialized fields are copied
            // too. Unity clones through its serializer, which gives the copy its own collections
            // and only the serialized fields.
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject) EngineLoop.assets.Add(copy);
            return copy;
        }

        static GameObject CloneObject(GameObject src)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            EngineLoop.BeginDefer();
            try
            {
                GameObject root = CloneTree(src, null, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = src.transform.position;
                root.transform.localRotation = src.transform.rotation;
                return root;
            }
            finally { EngineLoop.EndDefer(); }
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(s.name) { selfActive = s.selfActive, tag = s.tag, layer = s.layer };
            Transform st = s.transform, gt = g.transform;
            if (parent != null) { gt.parentT = parent; parent.children.Add(gt); }
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            map[s] = g; map[st] = gt;
            foreach (Component c in s.comps.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component n = EngineLoop.CreateComponent(g, c.GetType());
                if (n == null) continue;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                EngineLoop.Enlist(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in st.children.ToArray()) CloneTree(ch.gameObject, gt, map, pairs);
            return g;
        }

        /// <summary>Serialized fields of the code's classes; every field of the stand-in's own components.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == engine;
                foreach (FieldInfo f in stub ? t.GetFields(Declared) : Fields(t).FindAll(x => x.DeclaringType == t).ToArray())
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int nest)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            if (v is Object || t.IsValueType || v is string || v is Delegate || v is Type || nest > MaxNest) return v;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, nest + 1), i);
                return n;
            }
            if (ListElem(t) != null)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(CopyValue(x, map, nest + 1));
                return n;
            }
            // Dictionaries are copied entry by entry here. Unity does not serialize dictionary
            // fields, so a Unity clone does not get their contents.
            if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map, nest + 1);
                return n;
            }
            bool stub = t.Assembly == engine && t.IsClass;
            if (!stub && !IsPlain(t)) return v;
            object copy = stub ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
            if (copy == null) return v;
            // The map keeps one plain object reached from two fields shared in the copy. Unity
            // serializes plain classes by value, so two such fields become two separate objects in
            // its clone.
            map[v] = copy;
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in stub ? x.GetFields(Declared) : Fields(x).FindAll(y => y.DeclaringType == x).ToArray())
                    f.SetValue(copy, CopyValue(f.GetValue(v), map, nest + 1));
            return copy;
        }
    }
}
