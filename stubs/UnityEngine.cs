// Stand-in for the Unity engine (UnityEngine), not Unity itself: it holds the scene, sends the messages and runs
// coroutines and invokes on a simulated clock, with only the members the game's scripts call plus Engine for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the hierarchy with its components' public fields; references into the copied hierarchy point at the copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, map);
            // This stub copies only public instance fields and ignores the rotation; Unity also
            // copies private fields marked SerializeField and applies the rotation.
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.name += "(Clone)";
            copy.transform.position = position;
            foreach (var c in map.Values.OfType<MonoBehaviour>()) Engine.Wake(c);
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { activeSelf = g.activeSelf };
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (var c in g.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()), false);
            foreach (var child in g.transform.children)
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) l.Add(Remap(item, map));
                return l;
            }
            return value;
        }

        public static void Destroy(Object o)
        {
            // Destruction here is immediate, sends no OnDestroy and accepts only GameObjects.
            // Unity waits until the end of the frame, sends OnDestroy and can also destroy a
            // single component.
            var g = (GameObject)o;
            g.transform.parent = null;
            foreach (var t in g.GetComponentsInChildren()) t.destroyed = t.gameObject.destroyed = true;
            Engine.objects.RemoveAll(x => x.destroyed);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform(), false);
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// This stub only sets the flag. Unity sends OnEnable or OnDisable, and Awake on first
        /// activation; here, a newly active script gets Awake and Start at the next Engine.Frame.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T(), true);

        internal Component Attach(Component c, bool wake)
        {
            c.gameObject = this;
            components.Add(c);
            if (wake && c is MonoBehaviour b) Engine.Wake(b);
            return c;
        }

        internal IEnumerable<Component> GetComponentsInChildren() =>
            components.Concat(transform.children.ToArray().SelectMany(t => t.gameObject.GetComponentsInChildren()));

        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy) return;
            // A method that no component has is skipped silently here; Unity's SendMessage logs an
            // error by default when there is no receiver.
            foreach (var c in components.ToArray()) Engine.Call(c, methodName);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Camera camera => GetComponent<Camera>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Transform parentTransform;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        // Setting the parent keeps the world position, as in Unity.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// This stub matches only direct children by exact name; Unity's Transform.Find also
        /// accepts paths such as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.gameObject.name == name);
    }

    public class Behaviour : Component { public bool enabled = true; }
    public class SpriteRenderer : Behaviour { public Sprite sprite; }
    public class BoxCollider2D : Behaviour { public Vector2 size = new Vector2(1, 1); }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = rect.height * Screen.height / (2 * orthographicSize);
            var d = p - transform.position;
            return new Vector3((rect.x + rect.width / 2) * Screen.width + d.x * pixelsPerUnit,
                (rect.y + rect.height / 2) * Screen.height + d.y * pixelsPerUnit, d.z);
        }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class WaitForSeconds { public readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public static class Screen { public static int width = 1024, height = 768; }
    public static class Input { public static Vector3 mousePosition; }
    public static class Random { static readonly System.Random random = new System.Random(); public static int Range(int min, int max) => random.Next(min, max); }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
        public static void Log(object message, Object context) => Log(message);
    }

    public static class Application
    {
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static void LoadLevel(string name) => Engine.nextLevel = levels[name];
    }

    public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        /// <summary>
        /// This stub prints only x and y, with up to two decimals, e.g. (0.7, -1.3); Unity's
        /// Vector3.ToString also prints z.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Quaternion { public Quaternion(float x, float y, float z, float w) { } }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
    }

    /// <summary>
    /// The type argument is ignored here; Unity adds the required component when the script is
    /// added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // The host's side: the scene's objects and the frame loop on a simulated clock of fixed frames.
    public static class Engine
    {
        public const float deltaTime = 0.02f;
        public static double time;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static Action nextLevel;
        static readonly List<Routine> routines = new List<Routine>();

        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public double wake; }

        public static void Load(Action level)
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent is null) Object.Destroy(g);
            routines.Clear();
            nextLevel = null;
            level();
        }

        public static void Advance(float seconds)
        {
            for (double end = time + seconds - deltaTime / 2; time < end;) Frame();
        }

        public static void Frame()
        {
            if (nextLevel != null) Load(nextLevel);
            time += deltaTime;
            MonoBehaviour[] fresh;
            while ((fresh = Live().Where(b => !b.started).ToArray()).Length > 0)
                foreach (var b in fresh)
                {
                    b.started = true;
                    Wake(b);
                    Call(b, "Start");
                }
            foreach (var b in Live()) Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (time >= r.wake - 1e-4) Resume(r);
            foreach (var b in Live()) Call(b, "LateUpdate");
        }

        static MonoBehaviour[] Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            // Coroutines here stop only when their owner is destroyed; Unity also stops them when
            // the GameObject is deactivated.
            if (r.owner.destroyed || !r.steps.MoveNext()) return;
            r.wake = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(r);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(Component c, string name)
        {
            if (c.destroyed) return;
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }
}
