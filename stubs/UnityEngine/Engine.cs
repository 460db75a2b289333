// Stand-in for the Unity engine (UnityEngine.dll): only the members that the game's scripts and the
// example call. Engine is its plain frame loop in place of Unity's player: messages, coroutines,
// Invoke, deferred Destroy and scene switching; nothing is rendered and no physics is simulated.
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
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Engine.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }
        /// <summary>
        /// Only GameObjects can be destroyed here: a component passed in fails the cast, whereas
        /// Unity's Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal bool active = true, kept;
        public readonly List<Component> components = new();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            active = value;
            // Activating here sends Awake to components not yet woken, but never OnEnable or
            // OnDisable, which Unity sends on each change.
            Engine.Wake();
        }
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public void SendMessage(string methodName, object value)
        {
            // A component without the method, or with a different number of parameters, is skipped
            // silently; Unity logs an error when no component receives the message.
            foreach (var c in components.ToList()) Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Positions are world positions; moving a transform moves its children with it.</summary>
    public class Transform : Component
    {
        Vector3 place;
        Transform parentTransform;
        readonly List<Transform> children = new();
        /// <summary>
        /// Rotation belongs to each object alone: turning a parent does not turn its children,
        /// unlike Unity.
        /// </summary>
        public Quaternion rotation { get; set; }
        public Vector3 position
        {
            get => place;
            set
            {
                foreach (var child in children) child.position += value - place;
                place = value;
            }
        }
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Transform target)
        {
            var d = target.position - place;
            // Only the heading about the vertical axis is set; Unity also tilts toward a target
            // above or below.
            rotation = Quaternion.Euler(0, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            Engine.Step(r);
        }
        public void StopAllCoroutines()
        {
            foreach (var r in Engine.routines.Where(r => r.owner == this)) r.stopped = true;
        }
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>The stand-in's frame loop, run by the example in place of Unity's player.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Func<bool> ready;
            public bool stopped;
        }

        public const float frameTime = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        public static bool quit;
        internal static readonly List<GameObject> doomed = new();
        internal static readonly List<Routine> routines = new();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new();
        internal static double time;
        internal static string nextScene;
        internal static AsyncOperation loading;
        static int frame;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        public static void Reset()
        {
            foreach (var o in objects.ToList()) Kill(o);
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            time = 0;
            Time.timeScale = 1;
            nextScene = null;
            quit = false;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
        public static void Load(string name)
        {
            foreach (var o in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Kill(o);
            building = true;
            scenes[name]();
            building = false;
            Wake();
            if (loading != null) loading.isDone = true;
            loading = null;
        }

        public static void Frame()
        {
            frame++;
            Wake();
            Each("Start");
            // FixedUpdate runs once per frame even when Time.timeScale is 0. Unity runs it a
            // varying number of times per frame, and not at all while time is stopped.
            Each("FixedUpdate");
            Each("Update");
            time += Time.deltaTime;
            foreach (var r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.stopped = true;
                else if (!r.stopped && r.ready()) Step(r);
            }
            routines.RemoveAll(r => r.stopped);
            foreach (var i in invokes.Where(i => time >= i.due - 1e-6).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (nextScene != null)
            {
                var name = nextScene;
                nextScene = null;
                Load(name);
            }
        }

        /// <summary>Awake for every component of an active object that has not had it.</summary>
        public static void Wake()
        {
            if (building) return;
            foreach (var c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList())
            {
                if (c.awoken) continue;
                c.awoken = true;
                Send(c, "Awake");
            }
        }

        static void Each(string message)
        {
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => c.awoken).ToList();
            foreach (var c in live)
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy || c is Behaviour { enabled: false }) continue;
                if (message == "Start")
                {
                    if (c.started) continue;
                    c.started = true;
                }
                Send(c, message);
            }
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), message), out var m))
                methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>Prints an exception as Unity's console would, and the frame goes on.</summary>
        public static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        internal static void Step(Routine r)
        {
            try
            {
                if (r.stopped || !r.body.MoveNext())
                {
                    r.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                r.stopped = true;
                Report(e);
                return;
            }
            int start = frame;
            double since = time;
            // WaitForEndOfFrame and any other yielded value resume on the next frame here; in
            // Unity, WaitForEndOfFrame resumes later in the same frame.
            r.ready = r.body.Current switch
            {
                WaitForSeconds w => () => time >= since + w.seconds - 1e-6,
                AsyncOperation a => () => a.isDone,
                _ => () => frame > start,
            };
        }

        static void Kill(GameObject o)
        {
            for (int i = o.transform.childCount - 1; i >= 0; i--) Kill(o.transform.GetChild(i).gameObject);
            o.transform.parent = null;
            o.destroyed = true;
            foreach (var c in o.components) c.destroyed = true;
            objects.Remove(o);
        }

        /// <summary>Copies an object with its children and components; references inside the copied tree point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(original, null, map);
            copy.name += "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
            Wake();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var o = new GameObject(original.name) { active = original.active, tag = original.tag };
            o.transform.position = original.transform.position;
            o.transform.rotation = original.transform.rotation;
            o.transform.parent = parent;
            map[original] = o;
            map[original.transform] = o.transform;
            foreach (var c in original.components.Skip(1))
            {
                var k = c.Copy();
                k.gameObject = o;
                k.awoken = k.started = false;
                o.components.Add(k);
                map[c] = k;
            }
            for (int i = 0; i < original.transform.childCount; i++) Copy(original.transform.GetChild(i).gameObject, o.transform, map);
            return o;
        }
    }
}
