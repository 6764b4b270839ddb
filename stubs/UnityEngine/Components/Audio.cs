// Stand-in for Unity's AudioSource and AudioListener (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    // No sound: plays are recorded in Engine.SoundsPlayed; a clip "plays" for its length in scaled time.
    public class AudioSource : Behaviour
    {
        float mUntil = -1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play() { Start(clip, 0f); }
        public void PlayOneShot(AudioClip c) { Record(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Record(c); }
        public void Stop() { mUntil = -1f; }

        void Start(AudioClip c, float delay)
        {
            if (c == null) return;
            Record(c);
            mUntil = Time.time + delay + c.length;
        }
        static void Record(AudioClip c) { if (c != null) Engine.SoundsPlayed.Add(c.name); }
    }

    public class AudioListener : Behaviour { }
}
