// Stand-in for Unity's AudioSource and AudioListener (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    // No sound: plays are recorded in Engine.SoundsPlayed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play() { Record(clip); }
        public void PlayOneShot(AudioClip c) { Record(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Record(c); }
        public void Stop() { }
        static void Record(AudioClip c) { if (c != null) Engine.SoundsPlayed.Add(c.name); }
    }

    public class AudioListener : Behaviour { }
}
