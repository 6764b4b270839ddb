// Stand-in for Unity's AudioSource and AudioListener (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    // No sound: plays are recorded in Engine.SoundsPlayed; a clip "plays" for its length in scaled time.
    public class AudioSource : Behaviour
    {
        float mUntil = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return loop ? mUntil >= 0 : mUntil >= 0 && Time.time < mUntil; } }

        public void Play() { Start(clip, 0f); }
        public void Play(ulong delay) { Start(clip, 0f); }
        public void PlayDelayed(float delay) { Start(clip, delay); }
        public void PlayOneShot(AudioClip c) { Record(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Record(c); }
        public void Stop() { mUntil = -1f; }
        public void Pause() { mUntil = -1f; }

        void Start(AudioClip c, float delay)
        {
            if (c == null) return;
            Record(c);
            mUntil = Time.time + delay + c.length;
        }
        static void Record(AudioClip c) { if (c != null) Engine.SoundsPlayed.Add(c.name); }

        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { Record(c); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
