// Stand-in for UnityEngine.Object (Unity engine): base of engine objects; destroyed objects compare equal to null; Instantiate deep-copies hierarchies; Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int sNextId;

        [NonSerialized] internal int mId = ++sNextId;
        [NonSerialized] internal bool mDestroyed;
        [NonSerialized] internal string mName = "";

        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return mName; }
        internal virtual void SetName(string value) { mName = value; }

        public int GetInstanceID() { return mId; }

        /// <summary>
        /// This stub compares references only. Unity's Equals uses the same comparison as ==, so
        /// there a destroyed object equals null, but here it doesn't.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return mId; }
        /// <summary>
        /// This stub uses the short type name, giving "Cube (GameObject)". Unity prints the full
        /// name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        #region Destroy / Find
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            // With no delay and outside a frame, this stub destroys the object at once. Unity's
            // Destroy always waits until after the current Update loop.
            if (t <= 0f && !EngineLoop.sInFrame) EngineLoop.DestroyNow(obj);
            else EngineLoop.sPendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// The body is empty here. Unity keeps the target's root object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            if (typeof(T) == typeof(GameObject))
            {
                foreach (GameObject go in EngineLoop.sObjects)
                    if (go.activeInHierarchy) result.Add(go as T);
            }
            else
            {
                foreach (Component c in EngineLoop.sComponents)
                    if (c is T t && !c.mDestroyed && c.gameObject.activeInHierarchy) result.Add(t);
            }
            return result.ToArray();
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }

        static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // An object that is neither a GameObject nor a Component, such as a
                // ScriptableObject, gets a shallow copy here. Its arrays, lists and [Serializable]
                // class values stay shared with the original, while Unity copies them.
                Object copy = (Object)original.MemberwiseClone();
                copy.mId = ++sNextId;
                copy.mName = original.mName + "(Clone)";
                return (T)copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> created = new List<Component>();
            GameObject root = CloneObject(srcRoot, null, map, created);
            root.mName = srcRoot.mName + "(Clone)";
            // Serialized fields are copied once every copy exists, so references inside the hierarchy are remapped.
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                Component from = (Component)pair.Key, to = (Component)pair.Value;
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
            if (parent != null) root.transform.SetParentSilent(parent);
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            foreach (Component c in created) EngineLoop.Refresh(c);
            return original is GameObject ? root as T : map[original] as T;
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject go = new GameObject(src.mName, src.transform is RectTransform);
            go.tag = src.tag;
            go.layer = src.layer;
            go.mActiveSelf = src.mActiveSelf;
            go.transform.CopyLocal(src.transform);
            if (parent != null) go.transform.SetParentSilent(parent);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform) continue;
                Component copy = go.CreateComponent(c.GetType());
                map[c] = copy;
                created.Add(copy);
            }
            foreach (Transform child in src.transform.mChildren.ToArray())
                CloneObject(child.gameObject, go.transform, map, created);
            return go;
        }
        #endregion

        #region Serialized fields
        static readonly Dictionary<Type, List<FieldInfo>> sFieldCache = new Dictionary<Type, List<FieldInfo>>();

        // Public or [SerializeField] fields of game classes; every non-[NonSerialized] field of the stand-in's own components.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (sFieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            bool engine = typeof(Object).IsAssignableFrom(type);
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (engine && (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))) continue;
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !stub || !IsSerializable(f.FieldType)) continue;
                    if (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            }
            sFieldCache[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<List<int>> pass here, though Unity
            // doesn't serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            // Every struct passes here, including structs without [Serializable] and types such as
            // decimal, which Unity doesn't serialize. So Instantiate copies such fields, where
            // Unity leaves them at their default.
            if (t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (depth > 10) return null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            object clone = New(value.GetType());
            foreach (FieldInfo f in SerializedFields(value.GetType()))
                f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
            return clone;
        }

        // Unity builds serialized class values without calling a constructor that needs arguments.
        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // Unity's defaults for empty serialized fields of game classes: empty lists and arrays, "", new [Serializable] instances.
        internal static void ApplyDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                else
                {
                    object value = New(t);
                    if (!(value is IList)) ApplyDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
        #endregion
    }
}
