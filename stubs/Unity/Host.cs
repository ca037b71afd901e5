// A plain stand-in for Unity, not Unity: the host's frame loop, script messages, coroutines,
// cloning and destroying, the legacy Input class, the camera and the scene manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// What Unity does around the scripts: Step advances frames in Unity's order, Reset empties the
    /// scene as a fresh start would.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float resumeAt)> coroutines =
            new List<(MonoBehaviour, IEnumerator, int, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int frameCount;

        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
            coroutines.Clear();
            frameCount = 0;
            Time.time = 0;
            Physics2D.Reset();
            InputSystem.InputSystem.Reset();
            SceneManagement.SceneManager.buildIndex = 0;
        }

        /// <summary>One frame each: input, Start, FixedUpdate and physics, Update, coroutines, LateUpdate, destroy.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frameCount++;
                Time.time = frameCount * Time.deltaTime;
                InputSystem.InputSystem.Update();
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
                // where the fixed timestep can run them zero or several times in a frame.
                SendAll("FixedUpdate");
                Physics2D.Simulate();
                SendAll("Update");
                RunCoroutines();
                SendAll("LateUpdate");
                foreach (Object o in destroyQueue.ToList())
                {
                    DestroyNow(o);
                }
                destroyQueue.Clear();
            }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o && o.activeInHierarchy).ToList();

        private static List<MonoBehaviour> Behaviours() =>
            Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b && b.enabled && b.awoken).ToList();

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b && b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled)
                {
                    Send(b, "OnEnable");
                }
            }
        }

        /// <summary>Calls a message found by name on the class or its bases, public or private.</summary>
        internal static void Send(Component c, string message, object argument = null)
        {
            if (c is not MonoBehaviour || !c)
            {
                return;
            }
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(c, method.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Resume(owner, routine);

        private static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                coroutines.Add((owner, routine, frameCount, Time.time + wait));
            }
        }

        private static void RunCoroutines()
        {
            var due = coroutines.Where(c => c.frame < frameCount && Time.time >= c.resumeAt - 1e-4f).ToList();
            coroutines.RemoveAll(c => !c.owner || due.Contains(c));
            foreach (var c in due.Where(c => c.owner))
            {
                Resume(c.owner, c.routine);
            }
        }

        /// <summary>Every List field of a component starts empty rather than null, as Unity's serializer leaves it.</summary>
        internal static void FillLists(Component c)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
        }

        internal static List<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject))).ToList();

        /// <summary>Copies an object with its children and components, fields as they are; an active copy wakes.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject copy = Copy(original, parent);
            if (position.HasValue)
            {
                copy.transform.SetPositionAndRotation(position.Value, rotation.Value);
            }
            if (copy.activeInHierarchy)
            {
                foreach (Component c in Tree(copy).SelectMany(o => o.components).ToList())
                {
                    Wake(c);
                }
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)")
            {
                tag = original.tag,
                layer = original.layer,
                activeSelf = original.activeSelf
            };
            Transform t = copy.transform;
            t.SetParentKeepingLocal(parent);
            t.localPosition = original.transform.localPosition;
            t.localRotation = original.transform.localRotation;
            t.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => c is not Transform && c))
            {
                // Fields are copied shallowly here, so references to the original's own children,
                // components and lists stay shared with the original. Unity's Instantiate instead
                // points internal references at the copy and copies serialized lists.
                Component clone = (Component)c.ShallowCopy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                Copy(child.gameObject, t);
            }
            return copy;
        }

        private static void DestroyNow(Object o)
        {
            if (!o)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (GameObject member in Tree(go))
                {
                    foreach (Component c in member.components)
                    {
                        // OnDisable goes here to every behaviour on an active object, disabled
                        // ones included, unlike Unity, which sends it only to enabled behaviours.
                        if (member.activeInHierarchy)
                        {
                            Send(c, "OnDisable");
                        }
                        if (c is MonoBehaviour b && b.awoken)
                        {
                            Send(c, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    member.destroyed = true;
                    objects.Remove(member);
                }
                go.transform.SetParentKeepingLocal(null);
            }
            else if (o is Component c)
            {
                // Destroying a component here sends no messages, unlike Unity, which calls
                // OnDestroy and, for an enabled behaviour, OnDisable.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The legacy input class, read from the same stand-in devices as the Input System.</summary>
    public static class Input
    {
        /// <summary>
        /// An unknown axis name gives 0 here, unlike Unity, which throws for an axis not set up in
        /// its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => InputSystem.InputSystem.Control(axisName).current.x;

        public static Vector3 mousePosition => InputSystem.InputSystem.Control("<Mouse>/position").current;
    }

    public class Camera : Behaviour
    {
        /// <summary>The active Camera tagged MainCamera.</summary>
        public static Camera main => Host.Live().Where(o => o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        /// <summary>An orthographic camera of size 5 on a 1920x1080 screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            const float unitsPerPixel = 10f / 1080f;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - 960) * unitsPerPixel, p.y + (screen.y - 540) * unitsPerPixel, p.z + screen.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int buildIndex;

        /// <summary>The current scene's objects go at the end of the frame, and index becomes the active scene.</summary>
        public static void LoadScene(int index)
        {
            // Here the current objects are only queued for destruction and no scene is loaded.
            // Unity instead builds the new scene's objects and keeps those marked
            // DontDestroyOnLoad.
            Host.destroyQueue.AddRange(Host.objects);
            buildIndex = index;
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = buildIndex };
    }
}
