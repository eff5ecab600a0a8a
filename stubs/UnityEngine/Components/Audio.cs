// Stand-in for UnityEngine's audio (AudioClip, AudioSource, AudioListener, Audio.AudioMixer): playing
// state and values only; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Settable: stand-in API (the host makes clips of a set length).
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        float delay, position;

        public void Play() => PlayDelayed(0);

        // Counts as playing from the call, delay included. No clip, no play.
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            isPlaying = true;
            this.delay = delay;
            position = 0;
        }

        public void Stop() => isPlaying = false;

        void OnEnable()
        {
            if (playOnAwake && !isPlaying) Play();
        }

        void OnDisable() => Stop();

        // Audio runs on real time, not on Time.timeScale.
        void Update()
        {
            if (!isPlaying) return;
            if (clip == null) { isPlaying = false; return; }
            float dt = Time.unscaledDeltaTime;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            position += dt;
            if (position >= clip.length)
            {
                if (!loop) isPlaying = false;
                else if (clip.length > 0) position %= clip.length;
            }
        }
    }

    public class AudioListener : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
