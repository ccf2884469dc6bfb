// Stand-in for UnityEngine.AudioSource (Unity engine): plays clips silently and records what it played in history.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Pitch is stored but not used by isPlaying; in Unity, pitch also changes how long a clip
        /// takes to play.
        /// </summary>
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Stub-own: "Play <clip>", "PlayOneShot <clip>", "Pause", "Stop" in order.
        [NonSerialized] public List<string> history = new List<string>();

        [NonSerialized] bool mPlaying;
        [NonSerialized] bool mPaused;
        [NonSerialized] float mStarted;

        // Playing until the clip's length has passed (in real time), unless looping or paused.
        public bool isPlaying
        {
            get { return mPlaying && !mPaused && (loop || clip == null || Time.realtimeSinceStartup - mStarted < clip.length); }
        }

        static string ClipName(AudioClip c) { return c != null ? c.name : "(none)"; }

        public void Play()
        {
            history.Add("Play " + ClipName(clip));
            mPlaying = true;
            mPaused = false;
            mStarted = Time.realtimeSinceStartup;
        }

        public void Pause()
        {
            history.Add("Pause");
            if (!mPlaying || mPaused) return;
            mPaused = true;
            mStarted = Time.realtimeSinceStartup - mStarted;
        }

        public void UnPause()
        {
            if (!mPaused) return;
            mPaused = false;
            mStarted = Time.realtimeSinceStartup - mStarted;
        }

        public void Stop()
        {
            history.Add("Stop");
            mPlaying = mPaused = false;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        /// <summary>
        /// Only recorded here: unlike Unity, where isPlaying reports true while a one-shot plays,
        /// this stub leaves isPlaying unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { history.Add("PlayOneShot " + ClipName(clip)); }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        internal override void OnEngineDisable() { mPlaying = mPaused = false; }
    }
}
