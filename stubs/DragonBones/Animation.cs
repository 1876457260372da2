// Stand-in for DragonBones.Animation (DragonBones): play state of an armature; a finite play lasts PlaySeconds per play divided by timeScale.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        private const float PlaySeconds = 1f;

        internal readonly UnityArmatureComponent owner;
        private bool playing;
        private int playTimes;
        private float startTime;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        public List<string> animationNames = new List<string> { "idle" };      // a blank armature has one animation

        public float timeScale = 1f;

        public bool isPlaying
        {
            get { return playing && (playTimes <= 0 || (Time.time - startTime) * timeScale < playTimes * PlaySeconds); }
        }

        /// Plays playTimes times; 0 or -1 loops.
        public void Play(string animationName, int playTimes = -1)
        {
            playing = true;
            this.playTimes = playTimes;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void GotoAndStopByTime(string animationName, float time = 0f)
        {
            playing = false;
        }
    }
}
