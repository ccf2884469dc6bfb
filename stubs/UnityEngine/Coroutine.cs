// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine; nested IEnumerators run as sub-coroutines, a yielded Coroutine is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> sRunning = new List<Coroutine>();

        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        internal readonly string mMethodName;
        internal bool mDone;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        float mWait;
        Coroutine mWaitFor;
        int mLastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            mOwner = owner;
            mRoutine = routine;
            mMethodName = methodName;
            mStack.Push(routine);
        }

        // Runs the coroutine up to its next yield; waits count down in scaled time from the frame after the yield.
        internal void Step(float deltaTime)
        {
            if (mDone || mLastFrame == Time.frameCount) return;
            mLastFrame = Time.frameCount;
            if (mWait > 0f && (mWait -= deltaTime) > 1e-5f) return;
            mWait = 0f;
            if (mWaitFor != null && !mWaitFor.mDone) return;
            mWaitFor = null;
            while (mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    mDone = true;
                    return;
                }
                if (mDone) return;
                if (!more) { mStack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator sub) { mStack.Push(sub); continue; }
                if (yielded is WaitForSeconds wait) { mWait = wait.mSeconds; return; }
                if (yielded is Coroutine other && !other.mDone) { mWaitFor = other; return; }
                if (yielded is Coroutine) continue;
                // Any other value, an AsyncOperation included, resumes on the next frame; Unity
                // waits until such an operation is done.
                return;
            }
            mDone = true;
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Coroutine c in sRunning.ToArray())
            {
                if (c.mOwner == null) c.mDone = true;
                c.Step(deltaTime);
            }
            sRunning.RemoveAll(c => c.mDone);
        }
    }
}
