// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles, but Play/Stop and IsAlive over its duration.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool enableEmission { get; set; } = true;

        [NonSerialized] bool mPlaying;
        [NonSerialized] float mTime;

        public bool isPlaying { get { return mPlaying; } }

        public void Play(bool withChildren = true)
        {
            if (!mPlaying) mTime = 0f;
            mPlaying = true;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Play(false);
        }

        public void Stop(bool withChildren = true)
        {
            mPlaying = false;
            if (withChildren) foreach (ParticleSystem p in Children()) p.Stop(false);
        }

        // Alive while playing and within its duration (always, when looping).
        public bool IsAlive(bool withChildren = true)
        {
            // Once the system stops, IsAlive is false here. In Unity it stays true until the
            // particles already emitted have died.
            if (mPlaying && (loop || mTime < duration)) return true;
            if (withChildren) foreach (ParticleSystem p in Children()) if (p.IsAlive(false)) return true;
            return false;
        }

        ParticleSystem[] Children()
        {
            return Array.FindAll(GetComponentsInChildren<ParticleSystem>(true), p => p != this);
        }

        internal void Advance(float deltaTime)
        {
            if (!mPlaying || !gameObject.activeInHierarchy) return;
            mTime += deltaTime;
            if (!loop && mTime >= duration) mPlaying = false;
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwake) Play(false);
        }

        internal override void OnEngineDisable() { mPlaying = false; }
    }
}
