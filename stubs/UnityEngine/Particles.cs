// Stand-in for the Unity engine's legacy particle emitter: it holds whether it emits; nothing is
// simulated or drawn.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public void ClearParticles() { }
    }
}
