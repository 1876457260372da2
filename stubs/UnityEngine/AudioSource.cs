// Stand-in for UnityEngine.AudioSource (Unity engine): holds its clip, volume, loop, mute and playing state; plays nothing, but prints what would be heard.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        /// <summary>As in Unity, a new clip stops the one playing.</summary>
        public AudioClip clip
        {
            get;
            set
            {
                field = value;
                isPlaying = false;
            }
        }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying && !mute) Console.WriteLine("Audio: play " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Console.WriteLine("Audio: sound " + clip.name);
        }
    }
}
