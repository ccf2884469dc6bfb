// Stand-in for TMPro.FastAction<A> (TextMesh Pro): a list of callbacks called in the order they were added.
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class FastAction<A>
    {
        private readonly List<Action<A>> mDelegates = new List<Action<A>>();

        public void Add(Action<A> rhs)
        {
            if (!mDelegates.Contains(rhs)) {
                mDelegates.Add(rhs);
            }
        }

        public void Remove(Action<A> rhs)
        {
            mDelegates.Remove(rhs);
        }

        public void Call(A a)
        {
            foreach (Action<A> d in mDelegates.ToArray()) {
                d(a);
            }
        }

        internal void Clear()
        {
            mDelegates.Clear();
        }
    }
}
