// Part of the stand-in for Unity, because the real engine cannot be had here. No sound is made.
namespace UnityEngine
{
    /// <summary>Playing from Play until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        internal static void ResetState() { volume = 1f; }
    }
}
