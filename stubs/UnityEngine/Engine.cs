// Stand-in for the Unity engine's player loop: the host side that the real engine keeps to itself.
// The host registers a builder per scene (what the editor would hold), loads one, marks prefabs,
// and runs frames: time advances, Start, Update, rigidbodies move, triggers, OnGUI, then the
// frame's destroys and a requested level load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static bool loading;
        internal static int requestedLevel = -1;

        public static int level { get; private set; }

        public static void AddScene(int index, Action builder)
        {
            builders[index] = builder;
        }

        /// <summary>
        /// Destroys the scene's objects and runs the builder of that index. What the builder makes
        /// gets its Awake only when it returns, as inspector values come before Awake.
        /// </summary>
        public static void Load(int index)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null)
                {
                    Remove(gameObject);
                }
            }
            doomed.Clear();
            touching.Clear();
            requestedLevel = -1;
            level = index;
            loading = true;
            builders[index]();
            loading = false;
            // Awake and then OnEnable run one root at a time in creation order, whereas Unity
            // promises no order among objects.
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent == null && gameObject.activeSelf)
                {
                    Notify(gameObject, true);
                }
            }
        }

        /// <summary>
        /// Takes the object out of the scene: it gets no calls and only serves Instantiate.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            prefab.isPrefab = true;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        public static void Frame()
        {
            Time.frames++;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Each("Update");
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                // Unlike Unity, there is no gravity or collision and angularVelocity is never
                // applied, so a body moves only by velocity times deltaTime.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Triggers();
            Each("OnGUI");
            Input.heldBefore = new HashSet<KeyCode>(Input.held);
            foreach (GameObject gameObject in doomed.ToArray())
            {
                Remove(gameObject);
            }
            doomed.Clear();
            if (requestedLevel >= 0)
            {
                Load(requestedLevel);
            }
        }

        static void Each(string methodName)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Call(behaviour, methodName);
                }
            }
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static List<T> Live<T>() where T : Component
        {
            return objects.Where(gameObject => gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Each pair of plain colliders under different roots that starts to overlap calls
        /// OnTriggerEnter on the behaviours of both objects.
        /// </summary>
        static void Triggers()
        {
            List<Collider> colliders = Live<Collider>().Where(collider => !(collider is CharacterController)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    // Unlike Unity, any two colliders trigger, as spheres of their radius, with no
                    // isTrigger or Rigidbody needed, and only OnTriggerEnter is sent, never Stay
                    // or Exit.
                    if (Root(a) == Root(b) || d.x * d.x + d.y * d.y + d.z * d.z >= reach * reach)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Message(a.gameObject, "OnTriggerEnter", b);
                        Message(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        static Transform Root(Component component)
        {
            Transform root = component.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return root;
        }

        /// <summary>
        /// Awake on first activation, then OnEnable, for the object and its active children.
        /// OnDisable when they go inactive.
        /// </summary>
        internal static void Notify(GameObject gameObject, bool enable)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (enable)
                {
                    Wake(behaviour);
                }
                else if (behaviour.awoken && behaviour.enabled)
                {
                    Call(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Notify(child.gameObject, enable);
                }
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled)
            {
                Call(behaviour, "OnEnable");
            }
        }

        static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            bool active = gameObject.activeInHierarchy;
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    if (active && behaviour.enabled)
                    {
                        Call(behaviour, "OnDisable");
                    }
                    Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            gameObject.destroyed = true;
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        /// <summary>
        /// Calls the method on each behaviour of the object that has it; false when none has.
        /// </summary>
        internal static bool Message(GameObject gameObject, string methodName, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Call(behaviour, methodName, args);
            }
            return received;
        }

        /// <summary>
        /// An exception in a script is logged and the frame goes on, as in Unity.
        /// </summary>
        static bool Call(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName, args.Length), out MethodInfo method))
            {
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(any).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                }
                methods[(type, methodName, args.Length)] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                // Unlike Unity's log, only the exception's type and message are written, with no
                // stack trace.
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in " + type.Name + "." + methodName);
            }
            return true;
        }
    }
}
