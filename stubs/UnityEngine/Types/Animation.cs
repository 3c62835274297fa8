// Stand-in of the Unity engine: legacy Animation, AnimationState, AnimationClip, Animator and their enums.
// Plain state, no output: a state plays for its clip's length in game time (Time.time); blank clips have length 0.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        // Read-only in Unity; settable here so a placeholder can be given a length.
        public float length { get; set; }
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        /// <summary>The clip's events: each calls its function on the playing object when the clip's time passes it.</summary>
        public AnimationEvent[] events
        {
            get => eventList.ToArray();
            set { eventList.Clear(); if (value != null) eventList.AddRange(value); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
        }
        public void AddEvent(AnimationEvent evt) { eventList.Add(evt); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationState
    {
        internal Animation owner;
        internal float startTime;
        // Events up to this clip time have been sent since the state last (re)started; each start is a new run.
        internal float fired = -1f;
        internal int run;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;
        public float time
        {
            get => enabled ? (Time.time - startTime) * speed : 0f;
            set => startTime = Time.time - (speed != 0 ? value / speed : 0);
        }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        internal bool Running
        {
            get
            {
                if (!enabled || clip == null || length <= 0) return false;
                var wm = wrapMode != WrapMode.Default ? wrapMode : owner != null ? owner.wrapMode : WrapMode.Default;
                if (wm == WrapMode.Loop || wm == WrapMode.PingPong || wm == WrapMode.ClampForever) return true;
                return speed > 0 ? time < length : speed < 0 ? time > -length : true;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> list = new List<AnimationState>();
        Animation listOwner;
        // A shallow copy (Instantiate) gets its own states on first use.
        List<AnimationState> states
        {
            get
            {
                if (!ReferenceEquals(listOwner, this))
                {
                    listOwner = this;
                    list = list.ConvertAll(s => new AnimationState { owner = this, clip = s.clip, name = s.name, speed = s.speed, layer = s.layer, wrapMode = s.wrapMode });
                }
                return list;
            }
        }
        AnimationClip m_clip;
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        /// <summary>The default clip; the scene's clips are not written, so a blank one (length 0) stands in when none is set.</summary>
        public AnimationClip clip
        {
            get => m_clip ?? (m_clip = State(gameObject != null ? gameObject.name : "default", true).clip);
            set { m_clip = value; if (value != null && State(value.name, false) == null) AddClip(value, value.name); }
        }

        // Unity knows the clips that the scene gave it. Here any clip name asked for (indexer, GetClip, Play,
        // PlayQueued) gets a blank clip of length 0, so it "plays" and ends at once.
        AnimationState State(string name, bool create)
        {
            var s = states.Find(x => x.name == name);
            if (s == null && create) AddClip(new AnimationClip { name = name }, name);
            return s ?? states.Find(x => x.name == name);
        }

        public AnimationState this[string name] => State(name, true);

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            var s = State(newName, false);
            if (s == null) states.Add(s = new AnimationState { name = newName, owner = this });
            s.clip = clip;
        }
        public AnimationClip GetClip(string name) => State(name, true).clip;
        public int GetClipCount() => states.Count;

        public bool isPlaying { get { foreach (var s in states) if (s.Running) return true; return false; } }
        public bool IsPlaying(string name) { var s = State(name, false); return s != null && s.Running; }

        public bool Play() => Play(PlayMode.StopSameLayer);
        public bool Play(PlayMode mode) => Play(clip.name, mode);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            var s = State(animation, true);
            foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
            s.enabled = true; s.weight = 1f; s.time = 0f;
            s.fired = -1f; s.run++;
            return true;
        }

        // The clips' events (AnimationClip.events) are sent to the object each frame as the playing states pass
        // them: the function is called as SendMessage does, and a coroutine function is started.
        void Update()
        {
            foreach (var s in states.ToArray())
            {
                if (!s.enabled || s.clip == null) continue;
                AnimationEvent[] evs = s.clip.events;
                if (evs.Length == 0) continue;
                int run = s.run;
                float t = s.length > 0 ? Mathf.Min(s.time, s.length) : 0f;
                foreach (AnimationEvent e in evs)
                {
                    if (e.time <= s.fired || e.time > t) continue;
                    s.fired = e.time;
                    SendEvent(e);
                    if (s.run != run || !s.enabled || this == null || gameObject == null) break;
                }
                if (s.run == run && s.fired < t) s.fired = t;
            }
        }

        void SendEvent(AnimationEvent e)
        {
            object arg = e.objectReferenceParameter != null ? e.objectReferenceParameter
                : !string.IsNullOrEmpty(e.stringParameter) ? (object)e.stringParameter : null;
            foreach (Component c in gameObject.GetComponents<Component>())
            {
                if (!(c is MonoBehaviour mb)) continue;
                var m = EngineLoop.FindMethod(c.GetType(), e.functionName, arg);
                if (m == null) continue;
                var ps = m.GetParameters();
                object a = ps.Length == 0 ? null : arg ?? (ps[0].ParameterType == typeof(float) ? e.floatParameter : ps[0].ParameterType == typeof(int) ? (object)e.intParameter : null);
                object r;
                try { r = m.Invoke(c, ps.Length == 0 ? null : new[] { a }); }
                catch (System.Reflection.TargetInvocationException x) { Debug.LogException(x.InnerException); continue; }
                if (r is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        /// <summary>No queue is kept: the clip starts now (its state is returned).</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            Play(animation, mode);
            return State(animation, true);
        }

        public void Stop() { foreach (var s in states) s.enabled = false; }
        public void Stop(string name) { var s = State(name, false); if (s != null) s.enabled = false; }
        public void Rewind() { foreach (var s in states) s.time = 0f; }
        public void Rewind(string name) { var s = State(name, false); if (s != null) s.time = 0f; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void SetTrigger(string name) { }
    }
}
