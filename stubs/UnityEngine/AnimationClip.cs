// Stand-in for UnityEngine.AnimationClip (Unity engine): a named clip with a length and events (registered by the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public float length { get; set; }

        // Unity's isLooping is read-only (set by the clip's import settings); here the host sets it.
        public bool isLooping { get; set; }

        public AnimationEvent[] events
        {
            get { return mEvents.ToArray(); }
            set
            {
                mEvents.Clear();
                foreach (AnimationEvent e in value) AddEvent(e);
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int i = mEvents.FindLastIndex(e => e.time <= evt.time);
            mEvents.Insert(i + 1, evt);
        }
    }
}
