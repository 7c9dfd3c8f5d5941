// Stand-in for the Unity engine, which does not run here: only the members that src/, the example
// and the tests call. Engine.Frame runs one frame the way the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> invocations = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        internal class Invocation { public MonoBehaviour target; public string method; public float due, rate; public bool repeating; }
        internal class Coroutine { public MonoBehaviour target; public IEnumerator routine; public float resumeAt; }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, AnyInstance);
            return info == null ? null : info.Invoke(target, info.GetParameters().Length == 0 ? null : args);
        }

        static bool Alive(MonoBehaviour b) { return objects.Contains(b.gameObject); }

        internal static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            invocations.Clear();
            coroutines.Clear();
        }

        /// <summary>Awake and Start of new behaviours, then time, due invocations, Update and coroutines.</summary>
        public static void Frame(float seconds)
        {
            List<MonoBehaviour> fresh = behaviours.Where(b => !b.awoken && Alive(b) && b.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour b in fresh) { b.awoken = true; Call(b, "Awake"); }
            // Start runs here even on a disabled behaviour, where Unity waits until the behaviour
            // is enabled.
            foreach (MonoBehaviour b in fresh.Where(Alive))
            {
                IEnumerator routine = Call(b, "Start") as IEnumerator;
                if (routine != null) Resume(new Coroutine { target = b, routine = routine });
            }

            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (Invocation call in invocations.Where(c => c.due <= Time.time).OrderBy(c => c.due).ToList())
            {
                if (call.repeating) call.due += call.rate; else invocations.Remove(call);
                if (Alive(call.target)) Call(call.target, call.method);
            }

            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.awoken && b.enabled && Alive(b) && b.gameObject.activeInHierarchy) Call(b, "Update");

            foreach (Coroutine c in coroutines.Where(c => c.resumeAt <= Time.time).ToList())
            {
                coroutines.Remove(c);
                if (Alive(c.target)) Resume(c);
            }
        }

        static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            coroutines.Add(c);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Copies components shallowly and leaves out child objects, where Unity clones the whole
        /// hierarchy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                copy.Attach((Component)c.Copy());
            return copy;
        }

        /// <summary>
        /// Removes the object and its children at once, where Unity destroys them after the current
        /// frame's Update loop. A component passed in is ignored, where Unity would remove it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null) return;
            foreach (Transform child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
            gameObject.transform.SetParent(null);
            Engine.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = Attach(new Transform());
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null) { behaviour.awoken = false; Engine.behaviours.Add(behaviour); }
            return component;
        }

        public T AddComponent<T>() where T : Component, new() { return Attach(new T()); }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public void SendMessage(string methodName, object value)
        {
            // Behaviours without the method are skipped silently, where Unity by default logs an
            // error when no component receives the message.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal object Copy() { return MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        public void Invoke(string methodName, float time)
        {
            Engine.invocations.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invocations.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate, repeating = true });
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        Vector3 ParentPosition { get { return parent == null ? Vector3.zero : parent.position; } }
        /// <summary>
        /// World position is the parent's position plus the local one, ignoring parent rotation and
        /// scale, unlike Unity.
        /// </summary>
        public Vector3 position { get { return ParentPosition + localPosition; } set { localPosition = value - ParentPosition; } }
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers); }

        /// <summary>
        /// Only the yaw turns toward the target and pitch and roll are kept, where Unity also
        /// pitches the transform to face it.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 to = target.position - position;
            float yaw = (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI);
            localRotation = Quaternion.Euler(localRotation.eulerAngles.x, yaw, localRotation.eulerAngles.z);
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 to = target - current;
            float distance = to.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + to * (maxDistanceDelta / distance);
        }
    }

    /// <summary>
    /// Stores Euler angles as given, with none of Unity's conversion or wrapping to 0–360, so
    /// Rotate can grow them without bound.
    /// </summary>
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion identity { get { return new Quaternion(Vector3.zero); } }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion(euler); }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion(new Vector3(x, y, z)); }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { int value; return ints.TryGetValue(key, out value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            Engine.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Animator : Behaviour
    {
        public string stateName;
        public void Play(string stateName) { this.stateName = stateName; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying = true;
        public void Stop() { isPlaying = false; }
    }

    public class Light : Behaviour { }
    public class AudioListener : Behaviour { }
    public class Collider : Component { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement { }

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour { }
}
