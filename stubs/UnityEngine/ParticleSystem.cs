// Stand-in for UnityEngine.ParticleSystem (Unity engine): holds whether it plays; shows nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
