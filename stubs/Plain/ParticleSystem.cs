// Part of the stand-in for Unity, because the real engine cannot be had here. No particles are drawn.
namespace UnityEngine
{
    /// <summary>Playing from Play until Stop.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
