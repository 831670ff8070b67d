// Stand-in for UnityEngine.Object (Unity is not here): name, hideFlags, instance id; a destroyed object
// compares equal to null and converts to false; Destroy, Instantiate, FindObjectOfType over Engine's world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
    }

    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string m_Name = "";
        internal bool destroyed;

        public HideFlags hideFlags { get; set; }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>True once Destroy (or Engine.Reset) has removed the object. Not in Unity.</summary>
        public bool IsDestroyed => destroyed;

        public int GetInstanceID() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => instanceId;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null;
            bool yNull = y is null;
            if (xNull && yNull)
            {
                return true;
            }
            if (yNull)
            {
                return x.destroyed;
            }
            if (xNull)
            {
                return y.destroyed;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

        // Copy of the object's fields with a fresh identity (used by Instantiate).
        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            copy.destroyed = false;
            return copy;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) => DestroyNow(obj);

        /// <summary>
        /// Destroy here, whether one-argument or with t &lt;= 0, removes the object at once. Unity
        /// instead defers the actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0f)
            {
                DestroyNow(obj);
            }
            else if (!(obj is null))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj) => DestroyNow(obj);

        /// <summary>
        /// allowDestroyingAssets is ignored here, unlike Unity, which refuses to destroy assets
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            // One scene only: nothing is unloaded.
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyTree(go);
            }
            else if (obj is Transform t)
            {
                Console.Error.WriteLine("Destroying the transform component is not permitted. Destroy the GameObject instead (" + t.name + ").");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                g.destroying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.comps.ToArray())
                {
                    EndComponent(c);
                }
            }
            go.tf.Detach();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.comps)
                {
                    c.destroyed = true;
                    Engine.components.Remove(c);
                    if (c is MonoBehaviour mb)
                    {
                        Engine.StopCoroutines(mb, null);
                        Engine.CancelInvokes(mb, null);
                    }
                }
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.tf.children)
            {
                Collect(child.go, into);
            }
        }

        static void EndComponent(Component c)
        {
            if (c.enableCalled)
            {
                c.enableCalled = false;
                Engine.Send(c, "OnDisable");
            }
            if (c.awoken && !c.destroyCalled)
            {
                c.destroyCalled = true;
                Engine.Send(c, "OnDestroy");
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyCalled)
            {
                return;
            }
            EndComponent(c);
            c.destroyCalled = true;
            c.destroyed = true;
            c.go?.comps.Remove(c);
            Engine.components.Remove(c);
            if (c is MonoBehaviour mb)
            {
                Engine.StopCoroutines(mb, null);
                Engine.CancelInvokes(mb, null);
            }
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, position, rotation);
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, false, position, rotation);
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T), false);
            T[] result = new T[found.Length];
            Array.Copy(found, result, found.Length);
            return result;
        }

        // Live components (or GameObjects) on objects active in hierarchy, in creation order.
        static Object[] FindObjectsOfType(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.activeInHierarchy)
                    {
                        found.Add(go);
                        if (firstOnly)
                        {
                            break;
                        }
                    }
                }
                return found.ToArray();
            }
            foreach (Component c in Engine.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy)
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        break;
                    }
                }
            }
            return found.ToArray();
        }
    }
}
