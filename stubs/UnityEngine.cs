// Stand-in for the Unity engine (UnityEngine): its object model and player loop, not Unity itself.
// Just enough of it for the game scripts to run on .NET; the host (example/, tests) registers the
// scenes and prefabs the engine would load and advances frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// Walks up to the root and keeps that whole tree, whereas Unity applies DontDestroyOnLoad
        /// only to root objects and warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Live())
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed) return (T)(Object)c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, template;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            template = Engine.buildingTemplate > 0;
            transform = (Transform)Attach(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform)) AddComponent(t);
        }
        internal Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }
        public Component AddComponent(Type type) { Component c = Attach((Component)Activator.CreateInstance(type)); Engine.Sync(this); return c; }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
                if (child.gameObject.active && (found = child.gameObject.GetComponentInChildren<T>()) != null) return found;
            return default(T);
        }
        public void SetActive(bool value) { if (active == value) return; active = value; Engine.Sync(this); }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && !template && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// A method that no component has is skipped silently, whereas Unity's SendMessage by
        /// default logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string method) { Engine.Send(this, method, new object[0]); }
        public void SendMessage(string method, object value) { Engine.Send(this, method, new[] { value }); }

        /// <summary>
        /// Matches the whole name only, whereas Unity also reads a name holding '/' as a path down
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that no object has gives null, even when the tag is not defined, whereas Unity
        /// throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string method) { gameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
        // A copy made by Instantiate gets its own state here where a shared reference would leak.
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled { get { return enabledField; } set { if (enabledField == value) return; enabledField = value; Engine.Sync(gameObject); } }
        public bool isActiveAndEnabled { get { return enabledField && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
        /// <summary>
        /// Runs the routine to its first yield even when the object is inactive, whereas Unity
        /// refuses to start a coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 lossyScale { get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); } }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return InverseTransformVector(p - position); }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 l = Quaternion.Inverse(rotation) * v, s = lossyScale;
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public Transform parent { get { return parentField; } set { SetParent(value); } }
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            Engine.Sync(gameObject);
        }
        public Transform GetChild(int index) { return children[index]; }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// Looks only at direct children by exact name, whereas Unity's FindChild also takes a '/'
        /// path to deeper children.
        /// </summary>
        public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 point) { Vector3 d = point - position; if (d.magnitude > 0) rotation = Quaternion.LookRotation(d); }
        public void SetAsFirstSibling() { if (parentField == null) return; parentField.children.Remove(this); parentField.children.Insert(0, this); }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine { }

    /// <summary>
    /// The player loop and the host's hooks: scenes and prefabs are registered by name, Step runs
    /// one frame of 0.02 s real time, Reset clears the world between runs.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
        static int deferring;
        internal static int buildingTemplate;
        internal static string pendingScene;
        internal static float pendingDue;
        /// <summary>Game time a scene takes to load in the background.</summary>
        public const float LoadTime = 0.1f;
        /// <summary>The scene being loaded, or null.</summary>
        public static string LoadingScene { get { return pendingScene; } }
        /// <summary>Exceptions thrown by game code; like Unity, the loop logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; public int frame; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
        /// <summary>Every object of the scene, inactive ones included (the host's view of it).</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.template && !g.destroyed).ToList(); } }
        internal static List<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); invokes.Clear(); routines.Clear(); destroyQueue.Clear(); loaded.Clear(); deferred.Clear();
            contacts.Clear(); Errors.Clear();
            deferring = buildingTemplate = 0;
            pendingScene = null;
            Time.Reset(); Input.EndFrame(); Application.Reset();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep && !g.template).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            Build(scenes[name]);
        }

        /// <summary>Builds objects as one scene: no Awake runs before all of them exist.</summary>
        static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            if (deferring == 0) Flush();
        }

        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step(); }

        public static void Step()
        {
            Time.Advance(FrameTime);
            StartNew();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            Triggers();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
                if (invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.method);
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < Time.frameCount && Time.time >= r.wake) Advance(r);
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            Input.EndFrame();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.EndFrame();
            foreach (KeyValuePair<Object, float> d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingScene != null && Time.time >= pendingDue)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
                // The loaded scene starts before any later input reaches it.
                StartNew();
            }
        }

        static void StartNew()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
        }

        static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { routines.Remove(r); return; }
            }
            catch (Exception e) { Report(e); routines.Remove(r); return; }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, a nested coroutine or IEnumerator included,
            // resumes on the next frame, whereas Unity waits for a yielded coroutine to finish.
            r.wake = Time.time + (wait == null ? 0 : wait.seconds);
            r.frame = Time.frameCount;
        }

        internal static void Sync(GameObject go)
        {
            if (go.template) return;
            if (deferring > 0) { deferred.Add(go); return; }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (!mb.awoken && g.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
                    bool live = mb.isActiveAndEnabled;
                    if (live != mb.live) { mb.live = live; Call(mb, live ? "OnEnable" : "OnDisable"); }
                }
        }

        static void Flush()
        {
            List<GameObject> list = deferred.Distinct().ToList();
            deferred.Clear();
            foreach (GameObject go in list) Sync(go);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, into);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            Component component = obj as Component;
            if (component != null && !(component is Transform))
            {
                component.gameObject.components.Remove(component);
                Stop(component);
                return;
            }
            // Destroying a Transform takes its whole object here, whereas Unity refuses to destroy
            // a Transform and logs an error.
            GameObject go = obj as GameObject ?? component.gameObject;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Stop(c);
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        /// <summary>
        /// Only OnDisable is sent. Unity also calls OnDestroy, which no destruction here ever
        /// calls.
        /// </summary>
        static void Stop(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            c.destroyed = true;
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferring++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value.normalized; }
                foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                {
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            Object value = f.GetValue(c) as Object;
                            // Only single Object fields and Object arrays are remapped to the
                            // copy's objects. A List field keeps the original's very list, whereas
                            // Unity gives the copy its own serialized list.
                            Object[] array = f.GetValue(c) as Object[];
                            if (value != null && map.ContainsKey(value)) f.SetValue(c, map[value]);
                            if (array != null)
                            {
                                Array mapped = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
                                for (int i = 0; i < array.Length; i++) mapped.SetValue(array[i] != null && map.ContainsKey(array[i]) ? map[array[i]] : array[i], i);
                                f.SetValue(c, mapped);
                            }
                        }
                    c.Cloned();
                }
            }
            finally { deferring--; }
            Sync(copy);
            if (deferring == 0) Flush();
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform, s = source.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            if (s is RectTransform) ((RectTransform)t).rect = ((RectTransform)s).rect;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, whereas
                // Unity's Instantiate carries over only serialized fields.
                Component copy = (Component)c.Copy();
                MonoBehaviour mb = copy as MonoBehaviour;
                if (mb != null) mb.awoken = mb.started = mb.live = false;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        internal static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found) && found) return found;
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            Func<GameObject> build;
            if (!prefabs.TryGetValue(path, out build) && System.IO.File.Exists(file))
                found = new TextAsset(System.IO.File.ReadAllText(file)) { name = assetName };
            else
            {
                buildingTemplate++;
                // A path with neither a prefab nor a text file gives an empty GameObject, whereas
                // Unity's Resources.Load returns null for a missing asset.
                try { found = build != null ? build() : new GameObject(); }
                finally { buildingTemplate--; }
                found.name = assetName;
            }
            return loaded[path] = found;
        }

        static MethodInfo Method(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[key] = m;
        }

        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Method(mb.GetType(), name, args.Length);
                if (m != null)
                    Call(mb, name, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
            }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        static void Triggers()
        {
            List<Collider> colliders = Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody is needed here, whereas Unity sends trigger messages only when
                    // one of the two colliders has a Rigidbody.
                    if (a.isTrigger && (!b.isTrigger || i < j) && !ReferenceEquals(a.gameObject, b.gameObject) && a.Overlaps(b))
                        now.Add(Tuple.Create(a, b));
                }
            foreach (Tuple<Collider, Collider> pair in now) Touch(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            // As in Unity, a collider that is disabled or destroyed leaves without OnTriggerExit.
            foreach (Tuple<Collider, Collider> pair in contacts.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)).ToList())
                Touch(pair, "OnTriggerExit");
            contacts = now;
        }

        static void Touch(Tuple<Collider, Collider> pair, string message)
        {
            foreach (MonoBehaviour mb in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled) Call(mb, message, pair.Item2);
            foreach (MonoBehaviour mb in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.isActiveAndEnabled) Call(mb, message, pair.Item1);
        }
    }
}
