// Stand-in for UnityEngine.GameObject (Unity engine): an object of the scene with its components, tag, layer and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
        [NonSerialized] internal bool mActiveSelf = true;
        Transform mTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, t => t == typeof(RectTransform)))
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            mName = name;
            mTransform = rect ? new RectTransform() : new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            EngineLoop.sObjects.Add(this);
            EngineLoop.sComponents.Add(mTransform);
        }

        /// <summary>
        /// Any string is accepted as a tag here; in Unity, setting a tag that is not defined in the
        /// Tag Manager throws.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            EngineLoop.RefreshTree(mTransform);
        }

        /// <summary>
        /// Only exact names match here; Unity's Find also takes slash-separated hierarchy paths.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.sObjects)
                if (!go.mDestroyed && go.mName == name && go.activeInHierarchy) return go;
            return null;
        }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return mTransform;
            if (componentType == typeof(RectTransform))
            {
                if (!(mTransform is RectTransform)) ReplaceTransform();
                return mTransform;
            }
            // Only m_Type0 of each RequireComponent is honoured; Unity's attribute can name up to
            // three types and adds every missing one.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = CreateComponent(componentType);
            EngineLoop.Refresh(c);
            return c;
        }

        internal Component CreateComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            Object.ApplyDefaults(c, 0);
            mComponents.Add(c);
            EngineLoop.sComponents.Add(c);
            return c;
        }

        void ReplaceTransform()
        {
            RectTransform rect = new RectTransform();
            rect.mGameObject = this;
            rect.CopyLocal(mTransform);
            rect.mParent = mTransform.mParent;
            rect.mChildren.AddRange(mTransform.mChildren);
            foreach (Transform child in rect.mChildren) child.mParent = rect;
            if (rect.mParent != null) rect.mParent.mChildren[rect.mParent.mChildren.IndexOf(mTransform)] = rect;
            EngineLoop.sComponents[EngineLoop.sComponents.IndexOf(mTransform)] = rect;
            mTransform.mDestroyed = true;
            mComponents[0] = mTransform = rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in mComponents)
                if (c is T t) result.Add(t);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(mTransform, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(Transform node, bool includeInactive, List<T> result)
        {
            GameObject go = node.gameObject;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.mComponents)
                if (c is T t) result.Add(t);
            foreach (Transform child in node.mChildren) Collect(child, includeInactive, result);
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (!activeInHierarchy) return;
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed) received |= mb.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>
        /// The options argument is ignored, so no error is logged when nothing receives the
        /// message; Unity logs one under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
                if (!mb.mDestroyed) mb.Call(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        #endregion
    }
}
