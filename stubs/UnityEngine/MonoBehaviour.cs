// Stand-in for UnityEngine.MonoBehaviour (Unity engine): scripts; messages found by name (private too), coroutines, Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float remaining;
            public float rate;
            public int frame;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly List<Invocation> sInvocations = new List<Invocation>();

        [NonSerialized] internal bool mStarted;

        #region Messages
        // The most derived method of that name with 0 or 1 parameter, private ones included.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!sMethods.TryGetValue(type, out cache)) sMethods[type] = cache = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (cache.TryGetValue(name, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
            cache[name] = found;
            return found;
        }

        // Calls the named method; a method taking one parameter gets the argument. Exceptions are logged, as Unity does.
        internal bool Call(string name, object arg)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return false;
            object result = CallMethod(m, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }

        internal object CallMethod(MethodInfo m, object[] args)
        {
            try { return m.Invoke(this, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal override void OnEngineAwake() { Call("Awake", null); }
        internal override void OnEngineEnable() { Call("OnEnable", null); }

        internal override void OnEngineDisable()
        {
            Call("OnDisable", null);
            if (!gameObject.activeInHierarchy) StopAllCoroutines();
        }

        internal override void OnEngineDestroy()
        {
            StopAllCoroutines();
            CancelInvoke();
            Call("OnDestroy", null);
        }

        public static void print(object message) { Debug.Log(message); }
        #endregion

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Start((IEnumerator)CallMethod(m, null), methodName);
        }

        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            Coroutine.sRunning.Add(c);
            c.Step(0f);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Coroutine.sRunning)
                if (c.mOwner == this && c.mRoutine == routine) c.mDone = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutine.sRunning)
                if (c.mOwner == this && c.mMethodName == methodName) c.mDone = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.sRunning)
                if (ReferenceEquals(c.mOwner, this)) c.mDone = true;
        }
        #endregion

        #region Invoke
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            sInvocations.Add(new Invocation { owner = this, method = methodName, remaining = time, rate = repeatRate, frame = Time.frameCount });
        }

        public void CancelInvoke() { sInvocations.RemoveAll(i => ReferenceEquals(i.owner, this)); }

        public void CancelInvoke(string methodName) { sInvocations.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

        public bool IsInvoking() { return sInvocations.Exists(i => ReferenceEquals(i.owner, this)); }

        public bool IsInvoking(string methodName) { return sInvocations.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

        // Counts the timers down in scaled time (from the frame after the call) and calls those that are due.
        internal static void UpdateInvokes(float deltaTime)
        {
            foreach (Invocation i in sInvocations.ToArray())
            {
                if (!sInvocations.Contains(i)) continue;
                if (i.owner == null) { sInvocations.Remove(i); continue; }
                if (i.frame != Time.frameCount) i.remaining -= deltaTime;
                if (i.remaining > 1e-5f) continue;
                if (i.rate > 0f) i.remaining += i.rate;
                else sInvocations.Remove(i);
                // When no method has the name, Call returns false here and nothing is logged.
                // Unity logs an error that the invoked method couldn't be called.
                i.owner.Call(i.method, null);
            }
        }

        internal static void ClearAll()
        {
            sInvocations.Clear();
            Coroutine.sRunning.Clear();
        }
        #endregion
    }
}
