// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, Transform.
// The scene is a tree of GameObjects held in memory; FrameLoop (Runtime.cs) drives their MonoBehaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a scene in memory as trees of GameObjects. Each Transform holds its parent and its
    /// list of children, objects without a parent sit in the static roots list that Find and the
    /// tag searches walk, and each GameObject keeps its components in a list. Activating an object,
    /// adding or removing components and destroying objects call EnsureAwake, OnEnable, OnDisable
    /// and OnDestroy on MonoBehaviours through their Call method. Destroy defers DestroyImmediate
    /// through FrameLoop.Later. Instantiate copies a tree object by object, then lets
    /// Placeholders.Remap point the copies' references at the new objects.
    /// </summary>
    public class Object
    {
        private string mName;
        internal bool destroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t)
        {
            if (o == null) return;
            FrameLoop.Later(t, () => DestroyImmediate(o));
        }
        public static void DestroyImmediate(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go != null) { go.DestroyTree(); return; }
            Component c = o as Component;
            if (c != null) { c.gameObject.RemoveComponent(c); return; }
            o.destroyed = true;
        }
        public static void DestroyObject(Object o) { Destroy(o); }
        public static void DestroyObject(Object o, float t) { Destroy(o, t); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component c = original as Component;
            if (go == null && c == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? c.gameObject;
            GameObject clone = source.CloneTree(null);
            clone.name = source.name + "(Clone)";
            if (go != null) return clone;
            return clone.GetComponent(c.GetType());
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool placeholder, asset, prefabRoot;
        internal HashSet<string> unsetFields;
        internal Dictionary<string, string> fieldParts;
        private bool mActive = true;
        private Transform mTransform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.Attach(this);
            components.Add(mTransform);
            roots.Add(this);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return !destroyed && !asset && mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            if (mActive == value || destroyed) return;
            bool before = activeInHierarchy;
            mActive = value;
            bool after = activeInHierarchy;
            if (before != after) ActivationChanged(after);
        }

        internal void ActivationChanged(bool nowActive)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (nowActive) { mb.EnsureAwake(); if (mb.enabled) mb.Call("OnEnable"); }
                else { mb.StopAllCoroutines(); if (mb.enabled && mb.awoken) mb.Call("OnDisable"); }
            }
            foreach (Transform child in transform.Children())
            {
                if (child.gameObject.activeSelf) child.gameObject.ActivationChanged(nowActive);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type t = FrameLoop.FindType(className);
            return t == null ? null : AddComponent(t);
        }
        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.Attach(this);
            components.Add(c);
            if (placeholder) Placeholders.FillFields(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                mb.EnsureAwake();
                if (mb.enabled && !mb.destroyed) mb.Call("OnEnable");
            }
            return c;
        }
        internal void RemoveComponent(Component c)
        {
            if (!components.Remove(c)) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken)
                {
                    if (mb.enabled && activeInHierarchy) mb.Call("OnDisable");
                    mb.Call("OnDestroy");
                }
            }
            c.destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            Type t = FrameLoop.FindType(type);
            return t == null ? null : GetComponent(t);
        }
        public Component GetComponent(Type t)
        {
            foreach (Component c in components)
            {
                if (t.IsInstanceOfType(c)) return c;
            }
            // On a placeholder object, a missing component of a concrete component type is added
            // and returned, unlike Unity, where GetComponent returns null when the object has no
            // such component.
            if (placeholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return AddComponent(t);
            return null;
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public Component[] GetComponents(Type t) { return components.Where(c => t.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type t)
        {
            return GetComponentsInChildren(t, false).FirstOrDefault() ?? (placeholder ? GetComponent(t) : null);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(t, includeInactive, list);
            return list.ToArray();
        }
        private void Collect(Type t, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeSelf) return;
            list.AddRange(components.Where(c => t.IsInstanceOfType(c)));
            foreach (Transform child in transform.Children()) child.gameObject.Collect(t, includeInactive, list);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.Call(method, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + method + " has no receiver on " + name);
            }
        }
        public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
        /// <summary>
        /// The options argument is only passed down to children: every object is sent the message
        /// with DontRequireReceiver, so nothing is logged when no component receives it, unlike
        /// Unity, which logs an error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.Children()) child.gameObject.BroadcastMessage(method, value, options);
        }

        /// <summary>The active object of this name, or of this path ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            GameObject named = AllActive().FirstOrDefault(g => g.name == name);
            if (named != null) return named;
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in AllActive())
            {
                if (go.name != path[path.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that no object carries, defined or not, gives an empty array here and null from
        /// FindWithTag, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return AllActive().Where(g => g.tag == tag).ToArray();
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        internal static IEnumerable<GameObject> AllActive()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in root.Tree(false)) yield return go;
            }
        }
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeSelf)) yield break;
            yield return this;
            foreach (Transform child in transform.Children())
            {
                foreach (GameObject go in child.gameObject.Tree(includeInactive)) yield return go;
            }
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.Children()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform)) RemoveComponent(c);
            }
            transform.SetParentInternal(null);
            roots.Remove(this);
            mTransform.destroyed = true;
            destroyed = true;
        }

        /// <summary>Copies this tree: new objects, each component a copy whose references into the tree point at the copy.</summary>
        internal GameObject CloneTree(Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneObjects(map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component && !(pair.Value is Transform)) Placeholders.Remap((Component)pair.Value, map);
            }
            if (parent != null) clone.transform.parent = parent;
            if (clone.activeInHierarchy) clone.ActivationChanged(true);
            return clone;
        }
        private GameObject CloneObjects(Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(name);
            clone.placeholder = placeholder;
            clone.prefabRoot = prefabRoot;
            clone.unsetFields = unsetFields;
            clone.fieldParts = fieldParts;
            clone.tag = tag;
            clone.layer = layer;
            clone.mActive = mActive;
            clone.transform.CopyFrom(transform);
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component copy = c.CloneFor(clone);
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.Children())
            {
                GameObject childClone = child.gameObject.CloneObjects(map);
                childClone.transform.SetParentInternal(clone.transform);
            }
            return clone;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        private GameObject mGameObject;

        internal void Attach(GameObject go) { mGameObject = go; }
        /// <summary>A new component of the same type whose serialized fields (the public ones of a value type, a text,
        /// a Unity object, or an array or list of them) are this one's, as Instantiate copies a component; the rest
        /// keep their initial values.</summary>
        internal virtual Component CloneFor(GameObject go)
        {
            Component copy = (Component)Activator.CreateInstance(GetType());
            copy.mGameObject = go;
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f.FieldType)) f.SetValue(copy, f.GetValue(this));
                }
            }
            return copy;
        }

        private static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public Collider collider { get { return mGameObject.collider; } }
        public Renderer renderer { get { return mGameObject.renderer; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return mGameObject.GetComponent(t); }
        public Component GetComponent(string t) { return mGameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type t) { return mGameObject.GetComponentsInChildren(t); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return mGameObject.GetComponentsInChildren(t, includeInactive); }
        public void SendMessage(string method) { mGameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { mGameObject.SendMessage(method, value); }
        public void SendMessage(string method, object value, SendMessageOptions options) { mGameObject.SendMessage(method, value, options); }
        public void BroadcastMessage(string method) { mGameObject.BroadcastMessage(method); }
        public void BroadcastMessage(string method, object value) { mGameObject.BroadcastMessage(method, value); }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && gameObject != null && gameObject.activeInHierarchy && mb.awoken) mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform mParent;
        private readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal override Component CloneFor(GameObject go) { throw new InvalidOperationException(); }
        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            localRotation = t.localRotation;
        }
        internal Transform[] Children() { return mChildren.ToArray(); }

        public Transform parent
        {
            get { return mParent; }
            // Only the parent link changes while localPosition, localRotation and localScale stay
            // as they are, so the world position moves with the new parent, unlike Unity's parent
            // setter, which keeps the world position, rotation and scale.
            set
            {
                bool before = gameObject.activeInHierarchy;
                SetParentInternal(value);
                bool after = gameObject.activeInHierarchy;
                if (before != after) gameObject.ActivationChanged(after);
            }
        }
        internal void SetParentInternal(Transform value)
        {
            if (mParent != null) mParent.mChildren.Remove(this);
            else GameObject.roots.Remove(gameObject);
            mParent = value;
            if (mParent != null) mParent.mChildren.Add(this);
            else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
        }
        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

        /// <summary>The child at this name or path ("A/B"); in a placeholder prefab a missing one is made.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.mChildren.FirstOrDefault(c => c.name == part);
                if (next == null && gameObject.placeholder)
                {
                    GameObject go = new GameObject(part);
                    go.placeholder = true;
                    go.transform.SetParentInternal(t);
                    next = go.transform;
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, mParent.rotation * localPosition); }
            set { localPosition = mParent == null ? value : Vector3.Scale(Quaternion.Inverse(mParent.rotation) * (value - mParent.position), Vector3.Inverse(mParent.lossyScale)); }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

        /// <summary>
        /// Adds the vector to localPosition in the parent's axes, unlike Unity, whose Translate by
        /// default moves along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 v) { localPosition += v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }
}
