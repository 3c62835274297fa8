/*
 * Pools pooled GameObjects that each carry one AudioSource, playing clips as either effects or
 * background music with optional delay, fade-in and fade-out. Create takes an object from the
 * stack cache or makes a new one under a shared root, adds a fresh AudioSource, and registers the
 * object in its category list. Each frame, Update recomputes the volume from the object's own
 * volume, the Global volume and the category volume, times a fade factor, and applies the combined
 * mute flags. When the source is no longer playing, the object destroys its AudioSource, leaves
 * its list and goes back on the cache. Initialize must run before the static lists and volume
 * controls are used; Create calls it on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundObject : MonoBehaviour {
    /// <summary>
    /// Per-category mute switch and volume multiplier, read every frame by each playing object.
    /// </summary>
    public class VolumeControll
    {
        public bool mute;
        public float volume = 1.0f;
    }

    /// <summary>
    /// Effect and BGM index both the volume controls and the object lists, Global indexes only the
    /// volume controls, and Max is the count of controls.
    /// </summary>
    private enum SoundType
    {
        Effect = 0,
        BGM,

        Global,
        Max
    }

    static bool initialized = false;
    static Transform root = null;
    static public VolumeControll Global { get { return volumeControlls[(int)SoundType.Global]; } }
    static public VolumeControll Effect { get { return volumeControlls[(int)SoundType.Effect]; } }
    static public VolumeControll BGM { get { return volumeControlls[(int)SoundType.BGM]; } }
    static VolumeControll[] volumeControlls = null;
    static Stack<SoundObject> soundObjectCache = new Stack<SoundObject>();
    /// <summary>
    /// Holds one list per playable category, so it has two entries (Effect, BGM) and no list for
    /// Global.
    /// </summary>
    static List<SoundObject>[] soundObjectList = null;
    static public List<SoundObject> EffectList { get { return soundObjectList[(int)SoundType.Effect]; } }
    static public List<SoundObject> BGMList { get { return soundObjectList[(int)SoundType.BGM]; } }

    private AudioSource audioSource;
    private AudioClip audioClip;
    private SoundType soundType = SoundType.Global;
    private bool loop;
    private float delay;
    private float fadeInTime;
    private float fadeOutTime;
    /// <summary>
    /// Time at which playback actually begins, meaning the creation time plus the delay; fade-in
    /// progress is measured from here.
    /// </summary>
    private float createdTime;
    /// <summary>
    /// Time at which the fade-out reaches zero; Play sets it to the natural end of the clip and
    /// Stop moves it earlier.
    /// </summary>
    private float fadeOutEndTime;
    private bool forceFadeOut;
    private float volume = 1.0f;
    public AudioSource AudioSource { get { return audioSource; } }
    /// <summary>
    /// The volume control for this object's own category.
    /// </summary>
    VolumeControll MyType { get { return volumeControlls[(int)soundType]; } }
    /// <summary>
    /// Runs safely more than once: the root is replaced each time, but existing volume controls and
    /// lists are kept, so mute and volume settings survive a second call.
    /// </summary>
    static public void Initialize(Transform parent = null)
    {
        root = parent;

        // With no parent given, a new root is created and marked to persist across scene loads, so
        // the pooled objects parented to it survive too.
        if (root == null)
        {
            root = new GameObject().transform;
            root.gameObject.name = "SoundObjects";
            UnityEngine.Object.DontDestroyOnLoad(root.gameObject);
            root.parent = null;
        }

        if (volumeControlls == null)
        {
            volumeControlls = new VolumeControll[(int)SoundType.Max];
            for (int i = 0; i < (int)SoundType.Max; ++i)
            {
                volumeControlls[i] = new VolumeControll();
            }
        }

        if (soundObjectList == null)
        {
            soundObjectList = new List<SoundObject>[(int)SoundType.Global];
            for (int i = 0; i < (int)SoundType.Global; ++i)
            {
                soundObjectList[i] = new List<SoundObject>();
            }
        }
        initialized = true;
    }
    static public SoundObject CreateEffect(AudioClip audioClip, float volume = 1.0f, bool loop = false, float delay = 0.0f, float fadeInTime = 0.0f, float fadeOutTime = 0.0f)
    {
        return Create(SoundType.Effect, audioClip, volume, loop, delay, fadeInTime, fadeOutTime);
    }
    static public SoundObject CreateBGM(AudioClip audioClip, float volume = 1.0f, bool loop = false, float delay = 0.0f, float fadeInTime = 0.0f, float fadeOutTime = 0.0f)
    {
        return Create(SoundType.BGM, audioClip, volume, loop, delay, fadeInTime, fadeOutTime);
    }
    /// <summary>
    /// Returns null for a null clip without touching the cache. A new AudioSource is added on every
    /// call because ReturnToCache destroys the previous one.
    /// </summary>
    static SoundObject Create(SoundType soundType, AudioClip audioClip, float volume, bool loop, float delay, float fadeInTime, float fadeOutTime)
    {
        if (!initialized) {
            Initialize();
        }

        if (audioClip == null)
        {
            return null;
        }

        SoundObject soundObject = null;
        if (soundObjectCache.Count == 0)
        {
            soundObject = new GameObject ().AddComponent<SoundObject>();
            soundObject.transform.parent = root;
            soundObject.transform.localScale = Vector3.one;
            soundObject.transform.localPosition = Vector3.zero;
        }
        else
        {
            soundObject = soundObjectCache.Pop();
        }
        soundObject.audioSource = soundObject.gameObject.AddComponent<AudioSource>();
        soundObject.audioSource.playOnAwake = false;
        soundObject.soundType = soundType;
        soundObject.audioClip = audioClip;
        soundObject.volume = volume;
        soundObject.loop = loop;
        soundObject.delay = delay;
        soundObject.fadeInTime = fadeInTime;
        soundObject.fadeOutTime = fadeOutTime;
        soundObject.forceFadeOut = false;

        // For a non-looping clip, fades longer than the clip are shortened to half its length
        // each; for example a 2 s clip with 1.5 s in and 1 s out becomes 1 s in and 1 s out.
        if (!loop && (fadeInTime + fadeOutTime > audioClip.length))
        {
            soundObject.fadeInTime = soundObject.fadeOutTime = audioClip.length * 0.5f;
        }

        soundObject.gameObject.name = string.Format("[{0}] {1}", soundType.ToString(), audioClip.name);
        // Objects taken from the cache were deactivated by ReturnToCache and must be active again
        // before they play.
        soundObject.gameObject.SetActive(true);
        soundObject.Play();
        soundObjectList[(int)soundType].Add(soundObject);

        return soundObject;
    }
    void Play()
    {
        // Both times include the delay; for a 3 s clip with a 1 s delay started at t=10, playback
        // begins at 11 and the fade-out end is 14.
        createdTime = Time.time + delay;
        fadeOutEndTime = Time.time + delay + audioClip.length;

        audioSource.clip = audioClip;
        audioSource.time = 0;
        audioSource.loop = loop;
        audioSource.mute = Global.mute ? true : MyType.mute;
        // With a fade-in, playback starts at zero volume and Update raises it.
        audioSource.volume = this.volume * Global.volume * MyType.volume * (fadeInTime == 0 ? 1f : 0f);
        
        if (delay > 0)
        {
            audioSource.PlayDelayed(delay);
        }
        else
        {
            audioSource.Play();
        }
    }
    /// <summary>
    /// Undoes what Create sets up: the source is destroyed, the object leaves its category list and
    /// is deactivated so that Update stops running for it.
    /// </summary>
    static void ReturnToCache(SoundObject soundObject)
    {
        UnityEngine.GameObject.Destroy(soundObject.audioSource);
        soundObject.audioSource = null;
        soundObjectCache.Push(soundObject);
        soundObjectList[(int)soundObject.soundType].Remove(soundObject);
        soundObject.gameObject.SetActive(false);
        soundObject.gameObject.name = ".";
    }
    /// <summary>
    /// A negative argument keeps the fade-out time the object was created with, and zero stops at
    /// once and recycles the object. Otherwise the fade is started from now and Update finishes it.
    /// </summary>
    public void Stop(float fadeOutTime = -1f)
    {
        if (fadeOutTime >= 0f)
        {
            this.fadeOutTime = fadeOutTime;
        }
        if (this.fadeOutTime == 0.0f)
        { 
            audioSource.Stop();
            ReturnToCache(this);
        }
        else
        {
            if (!loop)
            {
                // Limits the fade to what is left of the clip; for a 4 s clip 3 s in, a requested
                // 2 s fade becomes 1 s.
                float canFadeOut = audioClip.length - (Time.time - createdTime);
                if (this.fadeOutTime > canFadeOut)
                {
                    this.fadeOutTime = canFadeOut;
                }
            }
            // Turns on the fade-out branch in Update even for looping sounds, which otherwise
            // never fade.
            forceFadeOut = true;
            fadeOutEndTime = Time.time + this.fadeOutTime;
        }
    }
    static public void Stop(AudioSource audioSource, float fadeOutTime = -1)
    {
        for (int i = 0; i < (int)SoundType.Global; ++i)
        {
            // Walks backwards because Stop can remove the current entry from this list through
            // ReturnToCache.
            for (int j = soundObjectList[i].Count - 1; j >= 0; --j)
            {
                if (soundObjectList[i][j].AudioSource == audioSource)
                {
                    soundObjectList[i][j].Stop(fadeOutTime);
                }
            }
        }
    }
    static public void Stop(AudioClip audioClip, float fadeOutTime = -1)
    {
        for (int i = 0; i < (int)SoundType.Global; ++i)
        {
            for (int j = soundObjectList[i].Count - 1; j >= 0; --j)
            {
                if (soundObjectList[i][j].AudioSource.clip == audioClip)
                {
                    soundObjectList[i][j].Stop(fadeOutTime);
                }
            }
        }
    }
    static public void StopAll(float fadeOutTime = -1f)
    {
        StopBGM(fadeOutTime);
        StopEffect(fadeOutTime);
    }
    static public void StopEffect(float fadeOutTime = -1f)
    {
        if (soundObjectList == null)
        {
            return;
        }
        // Iterates from the end since immediate stops remove entries during the loop.
        for (int i = soundObjectList[(int)SoundType.Effect].Count - 1; i >= 0; --i)
        {
            soundObjectList[(int)SoundType.Effect][i].Stop(fadeOutTime);
        }
    }
    static public void StopEffect(AudioSource audioSource, float fadeOutTime = -1f)
    {
        // A null source means stop every effect.
        if (audioSource == null)
        {
            StopEffect(fadeOutTime);
            return;
        }
        for (int i = soundObjectList[(int)SoundType.Effect].Count - 1; i >= 0; --i)
        {
            if (soundObjectList[(int)SoundType.Effect][i].AudioSource == audioSource)
            {
                soundObjectList[(int)SoundType.Effect][i].Stop(fadeOutTime);
            }
        }
    }
    static public void StopEffectByClip(AudioClip audioClip, float fadeOutTime = -1f)
    {
        if (audioClip == null)
        {
            return;
        }
        for (int i = soundObjectList[(int)SoundType.Effect].Count - 1; i >= 0; --i)
        {
            if (soundObjectList[(int)SoundType.Effect][i].AudioSource.clip == audioClip)
            {
                soundObjectList[(int)SoundType.Effect][i].Stop(fadeOutTime);
            }
        }
    }
    static public void StopBGM(float fadeOutTime = -1f)
    {
        if (soundObjectList == null)
        {
            return;
        }
        for (int i = soundObjectList[(int)SoundType.BGM].Count - 1; i >= 0; --i)
        {
            soundObjectList[(int)SoundType.BGM][i].Stop(fadeOutTime);
        }
    }
    static public void StopBGM(AudioSource audioSource, float fadeOutTime = -1f)
    {
        // A null source means stop all background music.
        if (audioSource == null)
        {
            StopBGM(fadeOutTime);
            return;
        }
        for (int i = soundObjectList[(int)SoundType.BGM].Count - 1; i >= 0; --i)
        {
            if (soundObjectList[(int)SoundType.BGM][i].AudioSource == audioSource)
            {
                soundObjectList[(int)SoundType.BGM][i].Stop(fadeOutTime);
            }
        }
    }
    static public void StopBGMByClip(AudioClip audioClip, float fadeOutTime = -1f)
    {
        if (audioClip == null)
        {
            return;
        }
        for (int i = soundObjectList[(int)SoundType.BGM].Count - 1; i >= 0; --i)
        {
            if (soundObjectList[(int)SoundType.BGM][i].AudioSource.clip == audioClip)
            {
                soundObjectList[(int)SoundType.BGM][i].Stop(fadeOutTime);
            }
        }
    }
    /// <summary>
    /// A running fade-in takes priority over any fade-out.
    /// </summary>
    void Update()
    {
        float scale = 1f;

        if (fadeInTime != 0)
        {
            // For example, with a 0.5 s fade-in, 0.25 s after playback starts the scale is 0.5.
            // Once the ratio passes 1, fadeInTime is cleared so later frames can reach the
            // fade-out branch.
            scale = (Time.time - createdTime) / fadeInTime;
            if (scale > 1)
            {
                scale = 1.0f;
                fadeInTime = 0f;
            }
        }
        else if (fadeOutTime != 0 && (!loop || forceFadeOut))
        {
            // The ratio is above 1 until the last fadeOutTime seconds, so it is capped and the
            // volume stays full until then; for a 3 s clip with a 1 s fade, 2.5 s in gives 0.5.
            scale = ((fadeOutEndTime) - Time.time) / (fadeOutTime);
            if (scale > 1)
            {
                scale = 1.0f;
            }
            if (scale < 0)
            {
                // Clearing fadeOutTime stops further fading, and the stopped source is recycled
                // below in the same frame.
                scale = 0f;
                fadeOutTime = 0f;
                audioSource.Stop();
            }
        }

        // Recomputed every frame, so changes to the Global or category volume apply to sounds that
        // are already playing.
        audioSource.volume = this.volume * Global.volume * MyType.volume * scale;
        bool mute = Global.mute || MyType.mute;
        if (audioSource.mute != mute)
        {
            audioSource.mute = mute;
        }

        // Recycles any object whose source has stopped, whether it reached its natural end or was
        // stopped by a fade.
        if (!audioSource.isPlaying)
        {
            ReturnToCache(this);
        }
    }
}
