// Stand-in for UnityEngine.AudioSource (Unity engine): holds its clip, volume, loop, mute and playing state, and the clip of its last one-shot; plays nothing.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }
}
