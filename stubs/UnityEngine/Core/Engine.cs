// Stand-in for Unity's player loop (Unity is not here): the one shared world of GameObjects, the frame step
// that drives the life cycle messages, coroutines, delayed Destroy/Invoke, and the host-facing API
// (Reset, Step, Run, RegisterPrefab, ResourcesFolder, Exceptions). Not a Unity type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Folder Resources.Load reads (TextAsset, AudioClip).</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Every exception thrown by a message, coroutine, Invoke or SendMessage (also logged).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();      // creation order
        internal static readonly List<Transform> roots = new List<Transform>();          // parentless, sibling order
        internal static readonly List<Component> components = new List<Component>();     // creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>A fresh world: every object gone (no messages), registries, clock and input cleared.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            roots.Clear();
            components.Clear();
            coroutines.Clear();
            prefabs.Clear();
            delayedDestroys.Clear();
            invokes.Clear();
            Exceptions.Clear();
            Resources.ResetForHost();
            Time.ResetForHost();
            Input.ResetForHost();
            Camera.ResetForHost();
            Application.ResetForHost();
            Screen.ResetForHost();
            PlayerPrefs.ResetForHost();
            UnityEngine.EventSystems.EventSystem.ResetForHost();
        }

        /// <summary>One frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            try
            {
                UnityEngine.EventSystems.EventSystem.ProcessFrame();
            }
            catch (Exception e)
            {
                Report(e, "EventSystem.ProcessFrame");
            }

            Component[] all = components.ToArray();
            foreach (Component c in all)
            {
                if (!c.started && c.awoken && c.IsActiveAndEnabledInternal())
                {
                    c.started = true;
                    Send(c, "Start");
                }
            }
            // No FixedUpdate is sent in this step, unlike Unity's player loop, which calls
            // FixedUpdate on a fixed timestep before Update.
            foreach (Component c in all)
            {
                if (c.started && c.IsActiveAndEnabledInternal())
                {
                    Send(c, "Update");
                }
            }
            RunCoroutines(false);
            foreach (Component c in all)
            {
                if (c.started && c.IsActiveAndEnabledInternal())
                {
                    Send(c, "LateUpdate");
                }
            }

            foreach (var d in delayedDestroys.ToArray())
            {
                if (d.at <= Time.time)
                {
                    delayedDestroys.Remove(d);
                    Object.DestroyNow(d.obj);
                }
            }
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at <= Time.time && invokes.Remove(inv) && inv.owner)
                {
                    MethodInfo m = Messages.Find(inv.owner.GetType(), inv.method);
                    if (m == null)
                    {
                        Console.Error.WriteLine("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    }
                    else
                    {
                        Call(inv.owner, m, null);
                    }
                }
            }

            RunCoroutines(true);
            Input.EndFrame();
        }

        /// <summary>Steps frames of dt until seconds have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++)
            {
                Step(dt);
            }
        }

        /// <summary>What Resources.Load(path) returns for a prefab. The template is kept out of the world
        /// (never active, never found); Instantiate copies it, the copy's root active.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            bool was = prefab.activeInHierarchy;
            prefab.isPrefabAsset = true;
            if (was)
            {
                Deactivate(prefab);
            }
            prefabs[path] = prefab;
        }

        internal static void Report(Exception e, string where)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        // Calls a message (no parameters) by name if the component's type has one.
        internal static void Send(Component c, string message)
        {
            if (c.destroyed)
            {
                return;
            }
            MethodInfo m = Messages.Find(c.GetType(), message);
            if (m != null)
            {
                Call(c, m, null);
            }
        }

        internal static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(e);
                }
                return r;
            }
            catch (Exception e)
            {
                Report(e, c.GetType().Name + "." + m.Name);
                return null;
            }
        }

        // go just became active in hierarchy: Awake (first time) then OnEnable per component, depth first.
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c.destroyed || c.go != go)
                {
                    continue;
                }
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                if (!c.destroyed && !c.enableCalled && c.EnabledFlag && go.activeInHierarchy)
                {
                    c.enableCalled = true;
                    Send(c, "OnEnable");
                }
            }
            foreach (Transform child in go.tf.children.ToArray())
            {
                Activate(child.go);
            }
        }

        // go just stopped being active in hierarchy: OnDisable and coroutines stopped, depth first.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.tf.children.ToArray())
            {
                Deactivate(child.go);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (which == null || which(co)))
                {
                    co.Stop();
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready(endOfFrame))
                {
                    co.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj, float t) => delayedDestroys.Add((obj, Time.time + t));

        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float t)
        {
            invokes.Add((owner, method, Time.time + t));
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        // Adds a GameObject tree (fresh or copied) to the registries, depth first.
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            components.AddRange(go.comps);
            foreach (Transform child in go.tf.children)
            {
                Register(child.go);
            }
        }
    }

    // Life-cycle and SendMessage methods found by name through the type hierarchy (private too), cached.
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> noArg = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> byName = new Dictionary<(Type, string), List<MethodInfo>>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!noArg.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                }
                noArg[(type, name)] = m;
            }
            return m;
        }

        // All methods of that name with at most one parameter, most derived first.
        internal static List<MethodInfo> All(Type type, string name)
        {
            if (!byName.TryGetValue((type, name), out List<MethodInfo> list))
            {
                list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                byName[(type, name)] = list;
            }
            return list;
        }
    }
}
