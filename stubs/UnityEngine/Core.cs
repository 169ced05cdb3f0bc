// Stand-in for the Unity engine: objects and components, the player loop that runs the scripts,
// time, input and the console. What the engine would show or play is printed as a line instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the original's object with its children and components into the running scene.
        /// Public and SerializeField fields are copied, and references to parts of the original point
        /// at the copy's parts; other fields start fresh, as the engine's copy does.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        {
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                        }
                    }
                }
            }
            PlayerLoop.Say("spawned " + copy.name + " at " + position);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy[i] = (Object)Remap(copy[i], map);
                }
                return copy;
            }
            return value is Object part && map.TryGetValue(part, out Object mapped) ? mapped : value;
        }

        /// <summary>Removes the object and its children from the scene at the end of the frame t seconds on.</summary>
        public static void Destroy(Object obj, float t = 0f) => PlayerLoop.removals.Add(((GameObject)obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object is part of the running scene, unless it is made a prefab.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        /// <summary>The first object of the running scene with the name, active or not.</summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position and rotation, local to the parent; children move and turn with it. No scale.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(this, routine);

        public void StopAllCoroutines() => PlayerLoop.routines.RemoveAll(r => r.owner == this);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => PlayerLoop.frame * deltaTime;
    }

    public enum KeyCode { Return, Escape, Space, I, K, P, T, U, RightShift, LeftShift, Mouse0, JoystickButton10, JoystickButton12, JoystickButton14 }

    /// <summary>The host fills keys (mouse buttons as Mouse0 on) and axes for the frames it runs.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && last.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.quit = true;
            PlayerLoop.Say("quit");
        }
    }

    /// <summary>
    /// The engine's own part: the running scene, stepped a frame at a time. A frame is Awake and
    /// Start where due, FixedUpdate, the physics step, Update, the nav agents, then coroutines and
    /// removals, at 0.02 s.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        /// <summary>Physics steps in each frame: a frame rate above or below the 50 Hz physics rate gives 0 or 2.</summary>
        public static int physicsSteps = 1;
        internal static int frame;
        internal static readonly List<(GameObject target, float due)> removals = new List<(GameObject, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Empties the scene, time and input for a new scene.</summary>
        public static void Clear()
        {
            objects.Clear();
            removals.Clear();
            routines.Clear();
            touching.Clear();
            Input.keys.Clear();
            Input.axes.Clear();
            Input.last.Clear();
            frame = 0;
            physicsSteps = 1;
            quit = false;
        }

        /// <summary>Keeps the object and its children out of the running scene until they are instantiated.</summary>
        public static void MakePrefab(GameObject prefab) => objects.RemoveAll(Tree(prefab).Contains);

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            List<MonoBehaviour> scripts = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            for (int step = 0; step < physicsSteps; step++)
            {
                Each(scripts, "FixedUpdate");
                Step();
            }
            Each(scripts, "Update");
            foreach (AI.NavMeshAgent agent in Live<AI.NavMeshAgent>().ToList())
            {
                agent.Move();
            }
            var ready = routines.FindAll(r => Due(r.due));
            routines.RemoveAll(r => Due(r.due));
            foreach (var (owner, routine, _) in ready.Where(r => Running(r.owner.gameObject)))
            {
                Resume(owner, routine);
            }
            foreach (var (target, _) in removals.FindAll(r => Due(r.due)))
            {
                if (objects.RemoveAll(Tree(target).Contains) > 0)
                {
                    Say("removed " + target.name);
                }
            }
            removals.RemoveAll(r => Due(r.due));
            Input.last = new HashSet<KeyCode>(Input.keys);
            frame++;
        }

        static bool Due(float due) => Time.time >= due - 0.001f;
        static bool Running(GameObject o) => o.activeInHierarchy && objects.Contains(o);
        static IEnumerable<GameObject> Tree(GameObject o) => o.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(o);
        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        internal static void Say(string line) => Console.WriteLine(line);

        static void Each(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts.Where(s => s.started && s.enabled && Running(s.gameObject)))
            {
                Send(script, message);
            }
        }

        static void Send(MonoBehaviour script, string message, params object[] args) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

        /// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds its time.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0.01f)));
            }
        }

        /// <summary>
        /// Moves bodies that aren't kinematic by their velocity, then tells the started scripts on
        /// both objects of each pair of overlapping colliders of different bodies (a collider's body is
        /// the nearest Rigidbody at or above it; two without one never meet). Triggers get
        /// OnTrigger*, other pairs OnCollision*.
        /// </summary>
        static void Step()
        {
            foreach (Rigidbody body in Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Body(colliders[i]) != Body(colliders[j]) && colliders[i].bounds.Intersects(colliders[j].bounds))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Union(touching).ToList())
            {
                string phase = !touching.Contains((a, b)) ? "Enter" : now.Contains((a, b)) ? "Stay" : "Exit";
                bool trigger = a.isTrigger || b.isTrigger;
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                {
                    foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().Where(s => s.started).ToList())
                    {
                        Send(script, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)other : new Collision { gameObject = other.gameObject });
                    }
                }
            }
            touching = now;
        }

        static Rigidbody Body(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<Rigidbody>() is Rigidbody body)
                {
                    return body;
                }
            }
            return null;
        }
    }
}
