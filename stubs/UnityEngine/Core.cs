// Stand-in for the core of the Unity engine (Unity is an engine and isn't rebuilt here): objects,
// components, transforms, the script lifecycle, time, scenes and PlayerPrefs, written from what src/
// and the host call. Engine is the stand-in's own driver that the host runs frames through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && Dead(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation); }
        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            Engine.destroys.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : -1f));
        }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            if (type == typeof(GameObject)) return Engine.Live().Where(g => g.activeInHierarchy).ToArray();
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(c => type.IsInstanceOfType(c)).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool prefab, selfActive = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.all.Add(this);
            foreach (Type t in components) AddComponent(t);
        }
        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }
        internal GameObject[] Subtree() { return transform.Preorder().Select(t => t.gameObject).ToArray(); }

        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            var before = Subtree().Where(g => g.activeInHierarchy).ToList();
            selfActive = value;
            if (value) Engine.Activate(this);
            else foreach (GameObject g in before) Engine.Deactivate(g);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var r = new RectTransform();
                transform.MoveTo(r);
                comps[0] = r;
                r.go = this;
                return r;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Woken(c);
            return c;
        }

        public Component GetComponent(Type type) { return comps.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.Preorder().Select(t => t.gameObject).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// Matches the whole name only, whereas Unity's GameObject.Find also accepts a path with
        /// slashes such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// Any tag string is accepted and an unknown one just matches nothing, whereas Unity throws
        /// a UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

        internal void Send(string method, object arg = null)
        {
            foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray()) Engine.Call(m, method, arg);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                var m = this as MonoBehaviour;
                if (m != null && m.awoken && go.activeInHierarchy && go.InScene) Engine.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Time.time + time }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(p => p.owner == this && p.method == methodName); }
        /// <summary>
        /// Starts the coroutine even when the object is inactive, whereas Unity refuses and logs an
        /// error for a coroutine started on an inactive GameObject.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float resumeAt = -1f;
        internal int resumeFrame;
        internal Coroutine waitFor;
        internal bool Ready { get { return waitFor != null ? waitFor.done : resumeAt >= 0 ? Time.time >= resumeAt : Time.frameCount >= resumeFrame; } }
        internal void Step()
        {
            while (!done)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Engine.Report(e, owner, "coroutine"); more = false; }
                if (!more) { done = true; return; }
                object y = routine.Current;
                waitFor = y as Coroutine;
                resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : -1f;
                resumeFrame = Time.frameCount + 1;
                if (waitFor == null || !waitFor.done) return;
            }
        }
    }
    public class AsyncOperation : YieldInstruction { }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();

        internal void MoveTo(Transform r)
        {
            r.lp = lp; r.lr = lr; r.ls = ls; r.par = par; r.kids = kids;
            if (par != null) par.kids[par.kids.IndexOf(this)] = r;
            foreach (Transform k in kids) k.par = r;
        }
        internal IEnumerable<Transform> Preorder()
        {
            yield return this;
            foreach (Transform k in kids.ToArray())
                foreach (Transform t in k.Preorder()) yield return t;
        }
        public IEnumerator GetEnumerator() { return kids.ToList().GetEnumerator(); }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { Quaternion q = Quaternion.Normalize(value); lr = par == null ? q : Quaternion.Inverse(par.rotation) * q; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public Transform root { get { return par == null ? this : par.root; } }
        public Transform GetChild(int index) { return kids[index]; }
        /// <summary>
        /// Looks only at direct children by exact name, whereas Unity's Transform.Find also accepts
        /// a path with slashes through nested children.
        /// </summary>
        public Transform Find(string n) { return kids.FirstOrDefault(k => k.name == n); }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            if (par != null) par.kids.Remove(this);
            par = p;
            if (p != null) p.kids.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            // Only the inactive-to-active case is handled here. Moving an active object under an
            // inactive parent sends no OnDisable, whereas Unity sends OnDisable then.
            if (!wasActive && go.activeInHierarchy) Engine.Activate(go);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
            return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
        public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Reads and writes the x and y of localPosition directly, whereas Unity measures
        /// anchoredPosition from the anchor reference point, so the two agree only in some layouts.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class PlayerPrefs
    {
        static SortedDictionary<string, int> values;
        /// <summary>Stand-in only: the file the prefs are kept in, set by the host.</summary>
        public static string Path = "player.prefs";
        static SortedDictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new SortedDictionary<string, int>(StringComparer.Ordinal);
                    if (File.Exists(Path))
                        foreach (string line in File.ReadAllLines(Path))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                }
                return values;
            }
        }
        public static IEnumerable<KeyValuePair<string, int>> Entries { get { return Values; } }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
        /// <summary>
        /// Writes the whole file on every SetInt, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void Save() { File.WriteAllLines(Path, Values.Select(kv => kv.Key + "=" + kv.Value)); }
    }

    public static class Debug
    {
        internal static event Action<string> Logged;
        public static void Log(object message)
        {
            string s = "" + message;
            Console.Error.WriteLine(s);
            if (Logged != null) Logged(s);
        }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static string companyName { get; set; } = "";
        public static string bundleIdentifier { get; set; } = "";
        /// <summary>
        /// Only prints and sets QuitRequested for the host to act on, whereas Unity's Quit ends the
        /// player.
        /// </summary>
        public static void Quit() { Engine.Say("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// Only prints the URL, whereas Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Engine.Say("open URL: " + url); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        /// <summary>
        /// Settable here with fixed defaults of 1280 by 720, whereas Unity's Screen.width and
        /// height are read-only and follow the real window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>
    /// The stand-in's own driver: the host registers the scenes and runs frames through it.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal class Pending { public MonoBehaviour owner; public string method; public float due; }
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool loading;
        internal static Scene active;
        internal static int pendingScene = -1;
        static float fixedTime;

        public static void Say(string line) { Output(line); }
        public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = new KeyValuePair<string, Action>(name, build); }
        internal static int SceneIndex(string name) { return scenes.First(s => s.Value.Key == name).Key; }
        public static IEnumerable<GameObject> Live() { return all.Where(g => g.InScene).ToList(); }
        public static GameObject NewPrefab(string name)
        {
            var g = new GameObject(name);
            g.prefab = true;
            return g;
        }

        public static void Load(int buildIndex)
        {
            pendingScene = -1;
            // Old objects are just flagged and dropped, whereas Unity sends OnDisable and
            // OnDestroy to the scripts of an unloaded scene.
            foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            all.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
            active = new Scene(scenes[buildIndex].Key, buildIndex);
            loading = true;
            try { scenes[buildIndex].Value(); }
            finally { loading = false; }
            foreach (GameObject g in all.Where(g => g.transform.parent == null).ToList()) Activate(g);
            Say("scene loaded: " + active.name + " (" + buildIndex + ")");
        }

        /// <summary>Runs one frame; true when it ended by loading a scene.</summary>
        public static bool Frame()
        {
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            bool fixedRan = false;
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                fixedRan = true;
                StartPending();
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            StartPending();
            Broadcast("Update");
            foreach (Pending p in invokes.Where(p => Time.time >= p.due).OrderBy(p => p.due).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            foreach (Coroutine c in routines.ToList())
                if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && c.Ready) c.Step();
            routines.RemoveAll(c => c.done || !c.owner);
            NavMeshAgent.StepAll(Time.deltaTime);
            Animator.StepAll(Time.deltaTime);
            Broadcast("LateUpdate");
            // OnGUI runs once per frame here, whereas Unity may call it several times a frame,
            // once per GUI event. OnDrawGizmos runs every frame here, whereas Unity calls it only
            // for the editor's Scene view.
            Broadcast("OnGUI");
            Broadcast("OnDrawGizmos");
            var due = destroys.Where(d => d.Value <= Time.time).ToList();
            destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) Remove(d.Key);
            Input.EndFrame(fixedRan);
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.EndFrame();
            Time.frameCount++;
            if (pendingScene < 0) return false;
            Load(pendingScene);
            return true;
        }

        static void Remove(Object o)
        {
            if (!o) return;
            var g = o as GameObject;
            if (g == null)
            {
                var c = (Component)o;
                if (c is Transform) return;
                if (c is Behaviour b && b.enabled && c.go.activeInHierarchy && c is MonoBehaviour m && m.awoken) Call(m, "OnDisable");
                c.go.comps.Remove(c);
                c.destroyed = true;
                return;
            }
            foreach (GameObject s in g.Subtree().Where(s => s.activeInHierarchy)) Deactivate(s);
            foreach (GameObject s in g.Subtree()) { s.destroyed = true; foreach (Component c in s.comps) c.destroyed = true; }
            if (g.transform.parent != null) g.transform.parent.kids.Remove(g.transform);
            all.RemoveAll(x => x.destroyed);
        }

        static void StartPending()
        {
            foreach (GameObject g in Live().Where(g => g.activeInHierarchy))
                foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToList())
                    if (!m.started && m.awoken && m.enabled && g.activeInHierarchy && !m.destroyed)
                    {
                        m.started = true;
                        Call(m, "Start");
                    }
        }

        static void Broadcast(string method)
        {
            foreach (GameObject g in Live().Where(g => g.activeInHierarchy))
                foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToList())
                    if (m.started && m.enabled && g.activeInHierarchy && !m.destroyed) Call(m, method);
        }

        /// <summary>Awake and OnEnable for a script added at run time to an active object.</summary>
        internal static void Woken(Component c)
        {
            var m = c as MonoBehaviour;
            if (m == null || loading || !c.go.InScene || !c.go.activeInHierarchy) return;
            m.awoken = true;
            Call(m, "Awake");
            if (m.enabled && !m.destroyed) Call(m, "OnEnable");
        }
        internal static void Activate(GameObject root)
        {
            if (loading || !root.InScene) return;
            foreach (GameObject g in root.Subtree())
                foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy)
                    {
                        if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                        if (m.enabled && !m.destroyed) Call(m, "OnEnable");
                    }
        }
        internal static void Deactivate(GameObject g)
        {
            if (!g.InScene) return;
            foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToList())
                if (m.awoken && m.enabled) Call(m, "OnDisable");
        }

        internal static void Call(MonoBehaviour m, string method, object arg = null)
        {
            string key = m.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo mi))
            {
                for (Type t = m.GetType(); mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .Where(x => x.Name == method && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = mi;
            }
            if (mi == null) return;
            try
            {
                object r = mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) m.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException, m, method); }
        }
        internal static void Report(Exception e, MonoBehaviour m, string where)
        {
            Console.Error.WriteLine(e.GetType().Name + " in " + m.GetType().Name + "." + where + " on " + m.name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { loading = wasLoading; }
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            Activate(copy);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
            if (src.transform is RectTransform) g.AddComponent<RectTransform>();
            Transform t = g.transform, st = src.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            map[src] = g;
            map[st] = t;
            foreach (Component c in src.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform k in st.kids)
            {
                Transform ck = CloneTree(k.gameObject, map).transform;
                ck.par = t;
                t.kids.Add(ck);
            }
            return g;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            bool own = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (own || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
        }
        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(MapValue(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) r.Add(MapValue(x, map));
                return r;
            }
            if (v is IDictionary d && v.GetType().IsGenericType)
            {
                var r = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in d) r[e.Key] = MapValue(e.Value, map);
                return r;
            }
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.active; }
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
        /// <summary>
        /// A name that was never registered makes First throw an InvalidOperationException, whereas
        /// Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) { LoadScene(Engine.SceneIndex(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Behaves exactly like LoadScene: the scene loads at the end of the current frame, and
            // nothing in the returned operation tracks it.
            LoadScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
