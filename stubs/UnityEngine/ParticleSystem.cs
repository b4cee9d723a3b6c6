// Stand-in for the Unity engine's ParticleSystem: it holds whether it plays and its emission rate;
// nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
