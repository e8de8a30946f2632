// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that the
// game calls, written from its callers. Engine runs the frames that Unity's player loop would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive { get { return !destroyed; } }

        /// <summary>
        /// As in Unity, a destroyed object tests false.
        /// </summary>
        public static implicit operator bool(Object o) {
            return !ReferenceEquals(o, null) && o.Alive;
        }

        /// <summary>
        /// Only a GameObject can be cloned here, as the original is cast to one; Unity also clones
        /// a component's whole object and returns the matching component. Unity runs Awake on an
        /// active clone before Instantiate returns, while here it waits for the next RunFrame.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            return (T)(Object)Engine.Clone((GameObject)(Object)original);
        }

        /// <summary>
        /// The object goes at the end of the frame; null is ignored.
        /// </summary>
        public static void Destroy(Object obj) {
            if (!ReferenceEquals(obj, null)) {
                Engine.destroyed.Add(obj);
            }
        }

        public static void DestroyObject(Object obj) {
            Destroy(obj);
        }

        public override string ToString() {
            return (this is Component ? ((Component)this).gameObject.name : name) + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only OnDisable is sent, and only on deactivation; Unity also sends OnEnable, and Awake
        /// to scripts not yet awoken, as soon as an object becomes active, whereas here Awake waits
        /// for the next RunFrame and OnEnable is never sent.
        /// </summary>
        public void SetActive(bool value) {
            if (value == active) {
                return;
            }
            List<MonoBehaviour> running = Engine.Behaviours(this);
            active = value;
            foreach (MonoBehaviour b in running) {
                if (b.awoken && !b.Running) {
                    Engine.Call(b, "OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Scene stand-in: a game script's null public fields of type GameObject or a component type
        /// get a new child named after the field, and its null Sprite fields a blank sprite.
        /// </summary>
        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (type.Assembly == typeof(GameObject).Assembly) {
                return c;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                if (f.GetValue(c) != null) {
                    continue;
                }
                if (f.FieldType == typeof(Sprite)) {
                    f.SetValue(c, new Sprite(f.Name));
                } else if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) {
                    GameObject child = new GameObject(f.Name);
                    child.transform.SetParent(transform, false);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : child.AddComponent(f.FieldType));
                }
            }
            return c;
        }

        public T GetComponent<T>() where T : Component {
            foreach (Component c in components) {
                if (c is T) {
                    return (T)c;
                }
            }
            return null;
        }

        /// <summary>
        /// Any component with a matching method gets the call and a missing receiver passes
        /// silently; Unity sends only to MonoBehaviours and by default logs an error when none has
        /// the method.
        /// </summary>
        public void SendMessage(string methodName) {
            foreach (Component c in components.ToArray()) {
                Engine.Call(c, methodName);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        internal override bool Alive { get { return !destroyed && gameObject.Alive; } }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy() {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;
        private List<Coroutine> routines = new List<Coroutine>();

        internal bool Running { get { return Alive && enabled && gameObject.activeInHierarchy; } }

        public Coroutine StartCoroutine(string methodName) {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine routine = new Coroutine((IEnumerator)method.Invoke(this, null));
            if (routine.Step()) {
                routines.Add(routine);
            }
            return routine;
        }

        internal void StepRoutines() {
            foreach (Coroutine routine in routines.ToArray()) {
                if (Time.time >= routine.resumeAt && !routine.Step()) {
                    routines.Remove(routine);
                }
            }
        }

        internal override Component Copy() {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            copy.routines = new List<Coroutine>();
            return copy;
        }
    }

    public sealed class Coroutine {
        private IEnumerator routine;
        internal float resumeAt;

        internal Coroutine(IEnumerator routine) {
            this.routine = routine;
        }

        internal bool Step() {
            if (!routine.MoveNext()) {
                return false;
            }
            resumeAt = Time.time + (routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0f);
            return true;
        }
    }

    public class WaitForSeconds {
        public float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Positions add up along the parents; scale and rotation are kept but not applied.
    /// </summary>
    public class Transform : Component {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public IEnumerable<Transform> Children { get { return children; } }

        public void SetParent(Transform p) {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays) {
            Vector3 world = position;
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null) {
                p.children.Add(this);
            }
            if (worldPositionStays) {
                position = world;
            }
        }

        public void Translate(float x, float y, float z) {
            position = position + new Vector3(x, y, z);
        }

        /// <summary>
        /// Does nothing; Unity's Rotate turns the transform by the given Euler angles.
        /// </summary>
        public void Rotate(Vector3 eulers) {
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion {
    }

    public struct Rect {
        public float width, height;
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
    }

    /// <summary>
    /// There is no art: every sprite is blank and known by its name.
    /// </summary>
    public class Sprite : Object {
        public Rect rect;
        public Vector2 pivot;

        public Sprite(string name) {
            this.name = name;
        }
    }

    public class AudioClip : Object {
        public AudioClip(string name) {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop, mute, isPlaying;
        public float volume = 1f;

        /// <summary>
        /// Only sets the flag, which nothing clears; Unity plays the clip, and isPlaying turns
        /// false once a non-looping clip ends.
        /// </summary>
        public void Play() {
            isPlaying = true;
        }
    }

    public class TextAsset : Object {
        public string text;
    }

    public static class Resources {
        /// <summary>
        /// Reads only text; Unity's one-argument Load returns whatever asset lies at the path, of
        /// any type.
        /// </summary>
        public static Object Load(string path) {
            return Load(path, typeof(TextAsset));
        }

        /// <summary>
        /// Text comes from Resources/PATH.json or .txt beside the program; a sprite is a blank one
        /// named after the path.
        /// </summary>
        public static Object Load(string path, Type type) {
            // Any path gives a blank sprite; Unity returns null when no sprite lies at the path.
            if (type == typeof(Sprite)) {
                return new Sprite(path);
            }
            foreach (string extension in new string[] { ".json", ".txt" }) {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file)) {
                    return new TextAsset { name = path, text = File.ReadAllText(file) };
                }
            }
            return null;
        }
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) {
            return Math.Max(min, Math.Min(max, value));
        }

        public static float Abs(float f) {
            return Math.Abs(f);
        }
    }

    public static class Random {
        private static System.Random random = new System.Random();

        /// <summary>
        /// Never returns max, as NextDouble stays below 1; Unity's float Range may return max
        /// itself.
        /// </summary>
        public static float Range(float min, float max) {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float time;
    }

    public static class Screen {
        /// <summary>
        /// Fixed sizes; Unity reports the real screen or window size in pixels.
        /// </summary>
        public static int width { get { return 432; } }
        public static int height { get { return 768; } }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application {
        public static bool runInBackground;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = Environment.CurrentDirectory;

        /// <summary>
        /// Prints instead of opening, as ExternalEval below prints instead of running the script.
        /// </summary>
        public static void OpenURL(string url) {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void ExternalEval(string script) {
            Console.WriteLine("ExternalEval: " + script);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Stand-in only: the player loop. RunFrame gives the active, enabled scripts Awake once, then
    /// Start once before their first Update, then Update; steps coroutines; destroys what was
    /// destroyed during the frame. Exceptions in a message are printed and the frame goes on.
    /// </summary>
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyed = new List<Object>();

        public static void RunFrame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = Behaviours(null);
            foreach (MonoBehaviour b in live) {
                // A script must be enabled here to get Awake; Unity calls Awake on a disabled
                // script too once its object is active.
                if (!b.awoken && b.Running) {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (MonoBehaviour b in live) {
                if (!b.started && b.Running) {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live) {
                if (b.started && b.Running) {
                    Call(b, "Update");
                }
            }
            foreach (MonoBehaviour b in Behaviours(null)) {
                if (b.started && b.Running) {
                    b.StepRoutines();
                }
            }
            // Nothing is sent before removal; Unity sends OnDestroy to the scripts it destroys,
            // and OnDisable to the enabled ones.
            foreach (Object o in destroyed.ToArray()) {
                if (o is GameObject) {
                    Remove(((GameObject)o).transform);
                } else {
                    o.destroyed = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
            destroyed.Clear();
        }

        public static void ApplicationPause(bool pauseStatus) {
            Send("OnApplicationPause", pauseStatus);
        }

        public static void ApplicationQuit() {
            Send("OnApplicationQuit");
        }

        private static void Send(string message, params object[] args) {
            foreach (MonoBehaviour b in Behaviours(null)) {
                if (b.Running) {
                    Call(b, message, args);
                }
            }
        }

        private static void Remove(Transform t) {
            t.SetParent(null, false);
            foreach (GameObject g in objects.ToArray()) {
                for (Transform p = g.transform; p != null; p = p.parent) {
                    if (p == t) {
                        g.destroyed = true;
                        objects.Remove(g);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The running scripts under root, or all the scene's scripts when root is null.
        /// </summary>
        internal static List<MonoBehaviour> Behaviours(GameObject root) {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray()) {
                bool under = root == null;
                for (Transform p = g.transform; p != null && !under; p = p.parent) {
                    under = p.gameObject == root;
                }
                foreach (Component c in g.components.ToArray()) {
                    if (under && c is MonoBehaviour && (root == null || ((MonoBehaviour)c).Running)) {
                        result.Add((MonoBehaviour)c);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Calls an instance method by name, as Unity sends its messages; static methods are not
        /// messages.
        /// </summary>
        internal static void Call(Component target, string message, params object[] args) {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (method.Name == message && method.GetParameters().Length == args.Length) {
                    try {
                        method.Invoke(target, args);
                    } catch (TargetInvocationException e) {
                        Console.Error.WriteLine(e.InnerException);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Clones the tree with its components; the clones' fields that pointed into the original
        /// tree point at the matching clones.
        /// </summary>
        internal static GameObject Clone(GameObject original) {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Object clone in map.Values) {
                for (Type t = clone.GetType(); clone is Component && !(clone is Transform) && t != typeof(Object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object value = f.GetValue(clone);
                        if (value is Object && map.ContainsKey((Object)value)) {
                            f.SetValue(clone, map[(Object)value]);
                        } else if (value is Object[]) {
                            Array array = (Array)((Array)value).Clone();
                            for (int i = 0; i < array.Length; i++) {
                                Object item = (Object)array.GetValue(i);
                                if (item != null && map.ContainsKey(item)) {
                                    array.SetValue(map[item], i);
                                }
                            }
                            f.SetValue(clone, array);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.active = original.active;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.SetParent(parent, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components) {
                Component clone = c.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children.ToArray()) {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
    }
}
