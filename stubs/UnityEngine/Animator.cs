// Stand-in for UnityEngine.Animator (Unity engine): Play remembers the state and runs the clip of that name, whose events fire by SendMessage.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        List<AnimationClip> mClips = new List<AnimationClip>();
        string mState;
        AnimationClip mClip;
        float mTime;
        int mNextEvent;
        bool mRunning;
        int mPlayCount;

        public float speed { get; set; } = 1f;

        // Stub-own: the state last played.
        public string currentState { get { return mState; } }

        // Stub-own: registers a clip; Play(name) runs it.
        public void AddClip(AnimationClip clip) { mClips.Add(clip); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // As in Unity, playing the running state again without a time does not restart it.
            if (stateName == mState && mRunning && float.IsNegativeInfinity(normalizedTime)) return;
            mState = stateName;
            mClip = mClips.Find(c => c.name == stateName);
            mRunning = mClip != null;
            mTime = mRunning && !float.IsNegativeInfinity(normalizedTime) ? normalizedTime * mClip.length : 0f;
            mNextEvent = 0;
            if (mRunning)
                while (mNextEvent < mClip.events.Length && mClip.events[mNextEvent].time < mTime) mNextEvent++;
            mPlayCount++;
        }

        // As in Unity, an animator switched on again starts over from its default state, the first clip registered.
        internal override void OnEngineEnable()
        {
            if (mClips.Count > 0) Play(mClips[0].name, -1, 0f);
        }

        internal void Advance(float deltaTime)
        {
            if (!mRunning || !isActiveAndEnabled) return;
            int play = mPlayCount;
            mTime += deltaTime * speed;
            for (;;)
            {
                AnimationEvent[] events = mClip.events;
                while (mNextEvent < events.Length && events[mNextEvent].time <= mTime)
                {
                    Fire(events[mNextEvent++]);
                    if (play != mPlayCount || !mRunning) return;
                }
                if (mTime < mClip.length) return;
                if (!mClip.isLooping || mClip.length <= 0f)
                {
                    mTime = mClip.length;
                    mRunning = false;
                    return;
                }
                mTime -= mClip.length;
                mNextEvent = 0;
            }
        }

        // Sent to every script of the object; a one-parameter function gets the parameter of its type.
        void Fire(AnimationEvent e)
        {
            foreach (Component c in gameObject.mComponents.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.mDestroyed) continue;
                MethodInfo m = MonoBehaviour.FindMethod(mb.GetType(), e.functionName);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    System.Type t = ps[0].ParameterType;
                    arg = t == typeof(string) ? (object)e.stringParameter : t == typeof(float) ? (object)e.floatParameter
                        : t == typeof(int) ? (object)e.intParameter : t == typeof(AnimationEvent) ? e : null;
                }
                mb.CallMethod(m, ps.Length == 0 ? null : new[] { arg });
            }
        }
    }
}
