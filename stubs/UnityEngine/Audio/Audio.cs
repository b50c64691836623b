// Stand-in for Unity's audio (engine, not rebuilt): nothing is heard; sources keep their state and stop when a clip's time is up.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream flag is ignored and no sample data is held, so this stub has no
            // counterpart to Unity's GetData and SetData.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    // Playback time runs on Time.unscaledTime, scaled by pitch.
    public class AudioSource : Behaviour
    {
        bool on, paused;
        float t0, pos, oneShotEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        float Now { get { return Time.unscaledTime; } }
        /// <summary>
        /// A negative pitch here advances time forward at its absolute rate, whereas Unity plays
        /// the clip backwards.
        /// </summary>
        float Rate { get { return Mathf.Max(Mathf.Abs(pitch), 1e-4f); } }
        float Elapsed { get { return Mathf.Max(0f, Now - t0) * Rate; } }

        public bool isPlaying
        {
            get
            {
                if (on && !paused && !loop && clip != null && Elapsed >= clip.length) on = false;
                return on && !paused || Now < oneShotEnd;
            }
        }
        public float time
        {
            get
            {
                if (!on || clip == null) return 0f;
                if (paused) return pos;
                float e = Elapsed, len = clip.length;
                return len <= 0 ? 0f : loop ? e % len : Mathf.Min(e, len);
            }
            set { if (paused) pos = value; else t0 = Now - value / Rate; }
        }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            on = true; paused = false; t0 = Now + delay;
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) oneShotEnd = Mathf.Max(oneShotEnd, Now + clip.length / Rate);
        }
        public void Stop() { on = paused = false; oneShotEnd = float.NegativeInfinity; }
        public void Pause() { if (on && !paused) { pos = time; paused = true; } }
        public void UnPause() { if (paused) { paused = false; t0 = Now - pos / Rate; } }

        // Sent by the frame loop like a script's messages: enabling starts a playOnAwake clip, disabling stops the sound.
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
