// Stand-in for Unity's player loop (Unity engine; stub-own API): the frame loop the host drives, scene loading, the object registry and Reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<Component> sComponents = new List<Component>();
        internal static readonly List<KeyValuePair<Object, float>> sPendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static bool sInFrame;
        static bool sLoading;
        static Dictionary<long, KeyValuePair<Collider2D, Collider2D>> sContacts = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
        static Collider2D sMouseTarget;
        static bool sMouseInside;

        // Raised once per frame after Update, with the scaled deltaTime.
        public static event Action<float> FrameUpdate;

        // Raised by Reset so other stand-ins clear their static state.
        public static event Action ResetState;

        // Live objects in creation order.
        public static IEnumerable<GameObject> AllGameObjects { get { return sObjects.FindAll(g => !g.mDestroyed); } }

        #region Frame
        public static void RunFrame(float deltaTime)
        {
            sInFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.realtimeSinceStartup += deltaTime;
                foreach (Component c in sComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mStarted && mb.mEnabledState && !mb.mDestroyed)
                    {
                        mb.mStarted = true;
                        mb.Call("Start", null);
                    }
                }
                foreach (Component c in sComponents.ToArray())
                    if (c is MonoBehaviour mb && mb.mStarted && mb.mEnabledState && !mb.mDestroyed) mb.Call("Update", null);
                if (FrameUpdate != null) FrameUpdate(Time.deltaTime);
                foreach (Component c in sComponents.ToArray())
                {
                    if (c is Animator animator) animator.Advance(Time.deltaTime);
                    else if (c is ParticleSystem particles) particles.Advance(Time.deltaTime);
                }
                Coroutine.StepAll(Time.deltaTime);
                MonoBehaviour.UpdateInvokes(Time.deltaTime);
                // Trigger messages come here, after Update and coroutines, and only as Enter and
                // Exit; in Unity they come from the physics step, which runs before Update, and
                // OnTriggerStay2D is also sent every step while a pair overlaps.
                CheckTriggers();
                CheckMouse();
                Input.EndFrame();
                ProcessDestroys();
            }
            finally
            {
                sInFrame = false;
            }
        }

        static void ProcessDestroys()
        {
            for (;;)
            {
                List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>(), keep = new List<KeyValuePair<Object, float>>();
                foreach (KeyValuePair<Object, float> p in sPendingDestroy) (p.Value <= Time.time + 1e-5f ? due : keep).Add(p);
                if (due.Count == 0) return;
                sPendingDestroy.Clear();
                sPendingDestroy.AddRange(keep);
                foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
            }
        }

        // Pairs of enabled colliders on active objects that start or stop overlapping.
        static void CheckTriggers()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Component c in sComponents)
                if (c is Collider2D col && col.mEnabledState && !col.mDestroyed) live.Add(col);
            Dictionary<long, KeyValuePair<Collider2D, Collider2D>> now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            List<KeyValuePair<Collider2D, Collider2D>> enters = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.mGameObject == b.mGameObject || !a.Overlaps(b)) continue;
                    if (a.mId > b.mId) { Collider2D t = a; a = b; b = t; }
                    long key = ((long)a.mId << 32) | (uint)b.mId;
                    now[key] = new KeyValuePair<Collider2D, Collider2D>(a, b);
                    if (!sContacts.ContainsKey(key)) enters.Add(now[key]);
                }
            }
            List<KeyValuePair<Collider2D, Collider2D>> exits = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> old in sContacts)
                if (!now.ContainsKey(old.Key)) exits.Add(old.Value);
            sContacts = now;
            SendExits(exits);
            foreach (KeyValuePair<Collider2D, Collider2D> p in enters)
            {
                if (!p.Key.mEnabledState || !p.Value.mEnabledState) continue;
                Send(p.Key, "OnTriggerEnter2D", p.Value, false);
                Send(p.Value, "OnTriggerEnter2D", p.Key, false);
            }
        }

        // As in Unity's 2D physics (callbacksOnDisable), a collider that is disabled, deactivated or destroyed ends its contacts at once.
        internal static void DropContacts(Collider2D col)
        {
            List<KeyValuePair<Collider2D, Collider2D>> exits = new List<KeyValuePair<Collider2D, Collider2D>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> p in new List<KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>>>(sContacts))
            {
                if (!ReferenceEquals(p.Value.Key, col) && !ReferenceEquals(p.Value.Value, col)) continue;
                sContacts.Remove(p.Key);
                exits.Add(p.Value);
            }
            SendExits(exits);
        }

        static void SendExits(List<KeyValuePair<Collider2D, Collider2D>> exits)
        {
            foreach (KeyValuePair<Collider2D, Collider2D> p in exits)
            {
                Send(p.Key, "OnTriggerExit2D", p.Value, false);
                Send(p.Value, "OnTriggerExit2D", p.Key, false);
            }
        }

        // OnMouseDown on the collider under the pointer; OnMouseExit when the pointer leaves it; OnMouseUp on release.
        static void CheckMouse()
        {
            bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
            Camera cam = Camera.main;
            if (cam == null || !down && !up && sMouseTarget == null) return;
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            if (down)
            {
                sMouseTarget = null;
                foreach (Component c in sComponents)
                    if (c is Collider2D col && col.mEnabledState && !col.mDestroyed && col.Contains(point)
                        && (sMouseTarget == null || col.transform.position.z < sMouseTarget.transform.position.z)) sMouseTarget = col;
                sMouseInside = true;
                if (sMouseTarget != null) Send(sMouseTarget, "OnMouseDown", null, true);
            }
            // OnMouseExit goes only to the collider that took the press, once, when the pointer
            // leaves it or it is disabled; Unity also sends it after plain hovering, and sends
            // OnMouseEnter, OnMouseOver, OnMouseDrag and OnMouseUpAsButton, which CheckMouse does
            // not.
            if (sMouseTarget != null && sMouseInside && !(sMouseTarget.mEnabledState && sMouseTarget.Contains(point)))
            {
                sMouseInside = false;
                Send(sMouseTarget, "OnMouseExit", null, true);
            }
            if (up)
            {
                if (sMouseTarget != null) Send(sMouseTarget, "OnMouseUp", null, true);
                sMouseTarget = null;
            }
        }

        static void Send(Component target, string message, object arg, bool enabledOnly)
        {
            if (target == null || !target.gameObject.activeInHierarchy) return;
            foreach (Component c in target.gameObject.mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed && (!enabledOnly || mb.mEnabledState)) mb.Call(message, arg);
        }
        #endregion

        #region Loading and activation
        public static void BeginLoad() { sLoading = true; }

        public static void EndLoad()
        {
            sLoading = false;
            foreach (Component c in sComponents.ToArray()) Refresh(c);
        }

        // Brings a component's messages in line with its state: Awake on first activation, then OnEnable/OnDisable.
        internal static void Refresh(Component c)
        {
            if (sLoading || c.mDestroyed || c is Transform) return;
            bool active = c.mGameObject.activeInHierarchy;
            if (active && !c.mAwoken)
            {
                c.mAwoken = true;
                c.OnEngineAwake();
                if (c.mDestroyed) return;
                active = c.mGameObject.activeInHierarchy;
            }
            bool want = active && c.IsSwitchedOn;
            if (want == c.mEnabledState) return;
            c.mEnabledState = want;
            if (want) c.OnEngineEnable();
            else c.OnEngineDisable();
        }

        internal static void RefreshTree(Transform node)
        {
            foreach (Component c in node.gameObject.mComponents.ToArray()) Refresh(c);
            foreach (Transform child in node.mChildren.ToArray()) RefreshTree(child);
        }
        #endregion

        #region Destroy and Reset
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component single = obj as Component;
            if (go == null && single == null)
            {
                obj.mDestroyed = true;
                return;
            }
            // Destroying a Transform does nothing and logs nothing here; Unity also refuses it but
            // logs an error telling to destroy the GameObject instead.
            if (single is Transform) return;
            List<Component> parts = new List<Component>();
            if (go != null) CollectTree(go.transform, parts);
            else parts.Add(single);
            foreach (Component c in parts)
            {
                if (!c.mEnabledState) continue;
                c.mEnabledState = false;
                c.OnEngineDisable();
            }
            foreach (Component c in parts)
                if (c.mAwoken && !c.mDestroyed) c.OnEngineDestroy();
            if (go != null)
            {
                go.transform.SetParentSilent(null);
                foreach (Component c in parts) c.mGameObject.mDestroyed = true;
                sObjects.RemoveAll(g => g.mDestroyed);
            }
            else single.mGameObject.mComponents.Remove(single);
            foreach (Component c in parts) c.mDestroyed = true;
            sComponents.RemoveAll(c => c.mDestroyed);
        }

        static void CollectTree(Transform node, List<Component> parts)
        {
            parts.AddRange(node.gameObject.mComponents);
            foreach (Transform child in node.mChildren) CollectTree(child, parts);
        }

        // Destroys every object and clears the engine's static state, then raises ResetState.
        public static void Reset()
        {
            foreach (GameObject go in sObjects)
            {
                go.mDestroyed = true;
                foreach (Component c in go.mComponents) c.mDestroyed = true;
            }
            sObjects.Clear();
            sComponents.Clear();
            sPendingDestroy.Clear();
            sContacts.Clear();
            sMouseTarget = null;
            sLoading = sInFrame = false;
            MonoBehaviour.ClearAll();
            Camera.sCameras.Clear();
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(1280, 720, false);
            if (ResetState != null) ResetState();
        }
        #endregion
    }
}
