// Stand-in for UnityEngine's GameObject (Unity is not here): a named node of the one world with a Transform
// (or RectTransform) and components; activeSelf/activeInHierarchy drive Awake/OnEnable/OnDisable; layer, tag,
// GetComponent*, AddComponent, SendMessage by method name, static Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal Transform tf;
        internal readonly List<Component> comps = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool isPrefabAsset;
        internal bool destroying;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
        /// defined is assigned. Likewise, layer accepts any int, where Unity rejects values outside
        /// 0 to 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components)
        {
        }

        // bare: no Transform and no registration (Instantiate builds the copy itself).
        internal GameObject(string name, bool bare, Type[] components)
        {
            this.name = name;
            if (bare)
            {
                return;
            }
            Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.go = this;
            tf = t;
            comps.Add(t);
            Engine.objects.Add(this);
            Engine.components.Add(t);
            Engine.roots.Add(t);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => tf;

        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_ActiveSelf || isPrefabAsset)
                {
                    return false;
                }
                Transform p = tf.parentT;
                return p == null || p.go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Engine.Activate(this);
            }
            else if (was && !now)
            {
                Engine.Deactivate(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (Transform r in Engine.roots)
                {
                    if (r.go.name == rootName && r.go.activeInHierarchy)
                    {
                        Transform t = slash < 0 ? r : r.Find(path.Substring(slash + 1));
                        if (t != null && t.go.activeInHierarchy)
                        {
                            return t.go;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (destroyed)
            {
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return tf as RectTransform ?? ReplaceTransform();
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            Engine.components.Add(c);
            if (activeInHierarchy)
            {
                c.awoken = true;
                Engine.Send(c, "Awake");
                if (!c.destroyed && !c.enableCalled && c.EnabledFlag && activeInHierarchy)
                {
                    c.enableCalled = true;
                    Engine.Send(c, "OnEnable");
                }
            }
            return c;
        }

        // AddComponent<RectTransform>() turns the plain Transform into a RectTransform in place.
        RectTransform ReplaceTransform()
        {
            Transform old = tf;
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.parentT = old.parentT;
            rt.children = old.children;
            foreach (Transform child in rt.children)
            {
                child.parentT = rt;
            }
            List<Transform> siblings = old.SiblingList;
            int i = siblings.IndexOf(old);
            if (i >= 0)
            {
                siblings[i] = rt;
            }
            comps[comps.IndexOf(old)] = rt;
            int j = Engine.components.IndexOf(old);
            if (j >= 0)
            {
                Engine.components[j] = rt;
            }
            tf = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in comps)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return comps.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component c = GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in tf.children)
            {
                Component c = child.go.GetComponentInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                list.AddRange(GetComponents<T>());
            }
            foreach (Transform child in tf.children)
            {
                child.go.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = tf; t != null; t = t.parentT)
            {
                if (includeInactive || t.go.activeInHierarchy)
                {
                    Component c = t.go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // ---- SendMessage: every MonoBehaviour of the object that has the method (private too) ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in comps.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed)
                    {
                        MethodInfo m = PickMethod(c.GetType(), methodName, value);
                        if (m != null)
                        {
                            received = true;
                            Engine.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
                        }
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        static MethodInfo PickMethod(Type type, string methodName, object value)
        {
            List<MethodInfo> all = Messages.All(type, methodName);
            if (value != null)
            {
                MethodInfo one = all.Find(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (one != null)
                {
                    return one;
                }
            }
            MethodInfo none = all.Find(m => m.GetParameters().Length == 0);
            if (none != null || value != null)
            {
                return none;
            }
            return all.Find(m => !m.GetParameters()[0].ParameterType.IsValueType);
        }
    }
}
