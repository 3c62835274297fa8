// Stand-in of the Unity engine: AudioSource, AudioClip, AudioListener. Plain state, no sound output:
// a source plays for its clip's length in game time (Time.time); a looping source plays until stopped.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Read-only in Unity; settable here so a placeholder can be given a length.
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float time
        {
            get => playing && clip != null ? System.Math.Max(0f, (Time.time - startTime) * pitch) : 0f;
            set => startTime = Time.time - value / (pitch != 0 ? pitch : 1f);
        }
        public bool isPlaying =>
            playing && clip != null && (loop || (clip.length > 0 && (Time.time - startTime) * pitch < clip.length));
        public void Play() { if (clip == null) return; playing = true; startTime = Time.time; }
        public void PlayDelayed(float delay) { if (clip == null) return; playing = true; startTime = Time.time + delay; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
    }
}
