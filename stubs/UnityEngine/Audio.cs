// Stand-in for the Unity engine's audio: clips and sources hold their values; nothing is heard. A
// blank clip has no length, so a source that plays one (Play or PlayOneShot) plays until stopped.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        public float minDistance = 1f, maxDistance = 500f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) isPlaying = true; }
    }
}
