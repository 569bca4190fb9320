// Stand-in for the Unity engine's object model, life cycle, messages, coroutines, time and scenes
// (UnityEngine namespace). Not the real engine: no renderer, no physics simulation; the host (Host.cs)
// steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal virtual bool IsAlive { get { return !destroyed; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.IsAlive; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Host.ScheduleDestroy(obj, Time.time + t); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.active) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return (Object[])TypedArray(type, found);
        }
        public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }

        /// <summary>An array of the asked type, as the engine returns them (so a script may cast it).</summary>
        internal static Array TypedArray(Type type, ICollection items)
        {
            Array result = Array.CreateInstance(type, items.Count);
            items.CopyTo(result, 0);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool templateFlag;
        internal bool keepOnLoad;
        string tagName = "Untagged";
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            templateFlag = template;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Host.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any tag string is accepted here, and null becomes Untagged, unlike Unity, which throws
        /// when a tag that is not defined in the project is set; FindGameObjectsWithTag likewise
        /// gives an empty array for such a tag where Unity throws.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public int layer { get; set; }
        public bool CompareTag(string tag) { return tagName == tag; }

        /// <summary>The object's own flag (as in Unity 3, a parent's flag does not hide its children).</summary>
        public bool active
        {
            get { return activeFlag; }
            set
            {
                if (activeFlag == value) return;
                activeFlag = value;
                if (!value) Host.StopCoroutinesOf(this);
                Host.RefreshObject(this);
            }
        }
        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
        }

        internal bool IsTemplate
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (t.owner.templateFlag) return true;
                return false;
            }
        }
        internal bool InScene { get { return !destroyed && !IsTemplate; } }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            if (c is MonoBehaviour) EmptySerializedArrays(c);
            c.owner = this;
            components.Add(c);
            if (InScene && activeFlag && !Host.Deferring) Host.AwakeComponent(c);
            return c;
        }
        public Component AddComponent(string className) { return AddComponent(Host.FindType(className)); }
        /// <summary>As the engine's serializer does: a script's serialized array field is never null, but empty.</summary>
        static void EmptySerializedArrays(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 && !f.IsNotSerialized && !f.IsInitOnly
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null)
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return TypedArray(type, found) as Component[] ?? found.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, found);
            return found.Cast<T>().ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeFlag) return;
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in transform) child.gameObject.CollectInChildren(type, includeInactive, found);
        }

        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
        public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
        public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
        public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
        public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Host.Message(this, methodName, null, false, options, 0); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Host.Message(this, methodName, value, true, options, 0); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { Host.Message(this, methodName, null, false, options, 1); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Host.Message(this, methodName, parameter, true, options, 1); }
        public void SendMessageUpwards(string methodName) { Host.Message(this, methodName, null, false, SendMessageOptions.RequireReceiver, -1); }
        public void SendMessageUpwards(string methodName, object value) { Host.Message(this, methodName, value, true, SendMessageOptions.RequireReceiver, -1); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Host.Message(this, methodName, value, true, options, -1); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { Host.Message(this, methodName, null, false, options, -1); }

        /// <summary>Active scene objects only; "a/b" finds child b of root a.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeFlag || go.name != path[0]) continue;
                if (path.Length == 1) return go;
                if (go.transform.parent != null) continue;
                Transform t = go.transform.Find(string.Join("/", path.Skip(1)));
                if (t != null && t.gameObject.activeFlag) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.SceneObjects().Where(go => go.activeFlag && go.tagName == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;

        internal override bool IsAlive { get { return !destroyed && owner != null && !owner.destroyed; } }
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        /// <summary>Engine components advance their own state here, once a frame.</summary>
        internal virtual void EngineUpdate() { }
        /// <summary>Engine components react to their object's Awake here.</summary>
        internal virtual void EngineAwake() { }

        public Renderer renderer { get { return owner.renderer; } }
        public Collider collider { get { return owner.collider; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Camera camera { get { return owner.camera; } }
        public AudioSource audio { get { return owner.audio; } }
        public Animation animation { get { return owner.animation; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName) { owner.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { owner.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool enableCalled;

        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag != value) { enabledFlag = value; Host.RefreshEnabled(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Host.CallMethod(this, methodName, value, value != null, false);
            return result is IEnumerator routine ? Host.StartRoutine(this, routine, methodName) : null;
        }
        public void StopCoroutine(string methodName) { Host.StopRoutines(this, methodName); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Host.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
        public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal float resumeTime;
        internal int resumeFrame;
    }
    public class AsyncOperation : YieldInstruction
    {
        internal string levelName;
        internal int levelIndex;
        internal bool additive;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 here, unlike Unity, which reports values in between while a
        /// level loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel { get { return Host.pendingLoads.Count > 0; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return Host.isEditor; } }
        public static RuntimePlatform platform { get { return Host.platform; } }
        public static bool runInBackground { get; set; }
        /// <summary>The engine's copy check: this stand-in never vouches for the copy.</summary>
        public static bool genuine { get { return false; } }
        public static bool genuineCheckAvailable { get { return Host.genuineCheckAvailable; } }

        /// <summary>
        /// Only counts the call in Host.quitCount and stops nothing here, unlike a Unity player,
        /// which closes the application.
        /// </summary>
        public static void Quit() { Host.quitCount++; }

        public static void LoadLevel(int index) { Host.LoadScene(Host.SceneName(index), index, false); }
        public static void LoadLevel(string name) { Host.LoadScene(name, Host.SceneIndex(name), false); }
        public static void LoadLevelAdditive(int index) { Host.LoadScene(Host.SceneName(index), index, true); }
        public static void LoadLevelAdditive(string name) { Host.LoadScene(name, Host.SceneIndex(name), true); }
        public static AsyncOperation LoadLevelAsync(int index) { return Host.QueueLoad(Host.SceneName(index), index, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Host.QueueLoad(name, Host.SceneIndex(name), false); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Host.QueueLoad(Host.SceneName(index), index, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.QueueLoad(name, Host.SceneIndex(name), true); }
    }
}
