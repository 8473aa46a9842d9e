// Stand-in for UnityEngine's object model: Object ("destroyed equals null"), GameObject, Component,
// Behaviour, MonoBehaviour. Transform is in CoreTransform.cs, the player loop and coroutines in CoreLoop.cs,
// the deep copy of Instantiate in CoreCopy.cs. Written from the callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        public int GetInstanceID() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object ShallowClone() { var c = (Object)MemberwiseClone(); c.instanceId = ++nextId; return c; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => CoreCopy.Instantiate(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => CoreCopy.Instantiate(original, position, rotation, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => CoreCopy.Instantiate(original, position, rotation, parent);
        public static Object Instantiate(Object original, Transform parent) => CoreCopy.Instantiate(original, null, null, parent);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroys.Add((obj, Time.now + Math.Max(0f, t)));
        }
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type).ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool activeSelfFlag = true;
        internal bool activeH;      // active in the hierarchy and in the scene (cached, kept by Engine.Refresh)
        internal bool inScene;      // false for prefabs (Resources) until instantiated
        internal bool dontDestroy;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, !Engine.prefabMode) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool register, bool refresh = true)
        {
            this.name = name;
            tf = new Transform();
            tf.gameObject = this;
            components.Add(tf);
            if (register) Engine.Register(this, refresh);
        }

        public Transform transform => tf;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored as the tag here, and null becomes "Untagged"; Unity instead throws
        /// when the tag is not defined in its tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeH;
        public bool active { get => activeH; set => SetActive(value); }
        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform child in tf.children.ToArray()) child.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        /// <summary>
        /// This is a plain string comparison, so a tag that is not defined just gives false; Unity
        /// also logs an error in that case.
        /// </summary>
        public bool CompareTag(string tag) => tagName == tag;

        // ---- Find ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                bool fromRoot = name.StartsWith("/");
                var parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var go in Engine.LiveObjects())
                {
                    if (!go.activeH || go.name != parts[0] || (fromRoot && go.tf.parent != null)) continue;
                    if (parts.Length == 1) return go;
                    var t = go.tf.Find(parts[1]);
                    if (t != null && t.gameObject.activeH) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Engine.LiveObjects()) if (go.activeH && go.name == name) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(g => g.activeH && g.tagName == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.activeH && g.tagName == tag).ToArray();

        // ---- components ----
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) return null;
            if (componentType == typeof(Transform)) return tf;
            var c = Engine.NewComponent(this, componentType);
            if (activeH && c is MonoBehaviour mb) Engine.Activate(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className) => AddComponent(Engine.FindType(className));

        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => GetComponent(Engine.FindType(type));

        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeH) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in tf.children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeH) return;
            list.AddRange(GetComponents(type));
            foreach (var child in tf.children) child.gameObject.CollectInChildren(type, includeInactive, list);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component GetComponentInParent(Type type)
        {
            for (var t = tf; t != null; t = t.parent)
            {
                if (!t.gameObject.activeH) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Engine.Deliver(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Engine.Log("Error: SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = Broadcast(methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver) Engine.Log("Error: BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object parameter)
        {
            bool got = Engine.Deliver(this, methodName, parameter);
            foreach (var child in tf.children.ToArray()) got |= child.gameObject.Broadcast(methodName, parameter);
            return got;
        }

        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (var t = tf; t != null; t = t.parent) got |= Engine.Deliver(t.gameObject, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Engine.Log("Error: SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- the old shortcut properties ----
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public GUIText guiText => GetComponent<GUIText>();
        public Animation animation => GetComponent<Animation>();
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go?.tf;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go?.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go != null && go.CompareTag(tag);

        public Component GetComponent(Type type) => go?.GetComponent(type);
        public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default;
        public Component GetComponent(string type) => go?.GetComponent(type);
        public Component[] GetComponents(Type type) => go?.GetComponents(type);
        public T[] GetComponents<T>() => go?.GetComponents<T>();
        public Component GetComponentInChildren(Type type) => go?.GetComponentInChildren(type);
        public Component GetComponentInChildren(Type type, bool includeInactive) => go?.GetComponentInChildren(type, includeInactive);
        public T GetComponentInChildren<T>() => go != null ? go.GetComponentInChildren<T>() : default;
        public T GetComponentInChildren<T>(bool includeInactive) => go != null ? go.GetComponentInChildren<T>(includeInactive) : default;
        public Component[] GetComponentsInChildren(Type type) => go?.GetComponentsInChildren(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go?.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => go?.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go?.GetComponentsInChildren<T>(includeInactive);
        public Component GetComponentInParent(Type type) => go?.GetComponentInParent(type);
        public T GetComponentInParent<T>() => go != null ? go.GetComponentInParent<T>() : default;

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => go.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => go.BroadcastMessage(methodName, parameter, options);
        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => go.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);

        // ---- the old shortcut properties ----
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public GUIText guiText => GetComponent<GUIText>();
        public Animation animation => GetComponent<Animation>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && go != null && go.activeH && mb.awakened)
                {
                    if (value) Engine.Activate(mb);
                    else Engine.Deactivate(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, onEnableCalled, started;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Engine.Log(message == null ? "Null" : message.ToString());

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = CoreMessages.FindForCall(GetType(), methodName, value);
            if (mi == null)
            {
                Engine.Log("Error: Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
    }
}
