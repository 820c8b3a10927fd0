// Stand-in for Unity's engine API: AudioSource, AudioClip, AudioListener. No sound is made; playing state and
// settings are kept, and a clip "plays" for its length in virtual time.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float playStart = -1f;
        bool paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;

        public bool isPlaying
        {
            get
            {
                if (playStart < 0f || paused || clip == null) return false;
                return loop || Time.time < playStart + clip.length;
            }
        }

        public float time
        {
            get { return playStart < 0f || clip == null ? 0f : Math.Min(Time.time - playStart, clip.length); }
            set { playStart = Time.time - value; }
        }

        public void Play() { playStart = Time.time; paused = false; }
        /// <summary>
        /// The delay argument is ignored in this stub and playback starts at once, whereas Unity
        /// waits that many samples first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { playStart = Time.time + delay; paused = false; }
        /// <summary>
        /// Does nothing in this stub and leaves isPlaying and time untouched, whereas Unity plays
        /// the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playStart = -1f; paused = false; }
        public void Pause() { paused = true; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
