// Stand-in for the copying done by Unity's Object.Instantiate (Unity is not here): a GameObject tree is copied
// with its components (each a field-by-field copy through its type hierarchy); inside the copy, references to
// objects of the original tree are re-pointed to their counterparts, also inside arrays, List<T> and
// [Serializable] classes (which are copied, as Unity's serializer would). The root copy is named
// original.name + "(Clone)" and gets Awake/OnEnable if it ends up active in hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity copies only serialized fields and leaves the rest at their initial values, but here
    /// copies keep every field of the original, private and non-serialized ones included.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component oc ? oc.go : original as GameObject;
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> copies = new List<Component>();
            GameObject root = CopyTree(source, map, copies);
            foreach (Component c in copies)
            {
                RemapFields(c, map, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            }

            // Place the copy while it is held inactive, so the life cycle runs once, in its final place.
            bool active = source.isPrefabAsset || source.m_ActiveSelf;
            root.m_ActiveSelf = false;
            root.name = source.name + "(Clone)";
            Transform t = root.tf;
            Engine.roots.Add(t);
            Engine.Register(root);
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = source.tf.position;
                t.rotation = source.tf.rotation;
            }
            root.m_ActiveSelf = active;
            Engine.Activate(root);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> copies)
        {
            GameObject go = new GameObject(src.name, true, null);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            foreach (Component c in src.comps)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)c.CloneShallow();
                copy.go = go;
                copy.awoken = false;
                copy.started = false;
                copy.enableCalled = false;
                copy.destroyCalled = false;
                go.comps.Add(copy);
                map[c] = copy;
                if (copy is Transform ct)
                {
                    go.tf = ct;
                    ct.parentT = null;
                    ct.children = new List<Transform>();
                }
                else
                {
                    copies.Add(copy);
                }
            }
            foreach (Transform child in src.tf.children)
            {
                GameObject childCopy = CopyTree(child.go, map, copies);
                childCopy.tf.parentT = go.tf;
                go.tf.children.Add(childCopy.tf);
            }
            return go;
        }

        // Fields declared below the engine's own base classes (user and stand-in component fields).
        static List<FieldInfo> FieldsOf(Type type)
        {
            if (!fieldCache.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        if (!f.FieldType.IsValueType && f.FieldType != typeof(string))
                        {
                            list.Add(f);
                        }
                    }
                }
                fieldCache[type] = list;
            }
            return list;
        }

        static void RemapFields(object target, Dictionary<object, object> map, Dictionary<object, object> seen)
        {
            foreach (FieldInfo f in FieldsOf(target.GetType()))
            {
                object v = f.GetValue(target);
                object r = Remap(v, map, seen);
                if (!ReferenceEquals(v, r))
                {
                    f.SetValue(target, r);
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map, Dictionary<object, object> seen)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object)
            {
                return map.TryGetValue(v, out object r) ? r : v;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Type)
            {
                return v;
            }
            // Unity does not serialize delegates, but here a single-target delegate bound to an
            // object of the copied tree is rebound to that object's copy.
            if (v is Delegate d)
            {
                if (d.Target is Object && map.TryGetValue(d.Target, out object target) && d.GetInvocationList().Length == 1)
                {
                    return Delegate.CreateDelegate(d.GetType(), target, d.Method);
                }
                return v;
            }
            // Here an instance reached twice stays shared in the copy, and cycles are kept;
            // Unity's serializer writes plain [Serializable] objects inline, so each reference
            // gets its own copy.
            if (seen.TryGetValue(v, out object done))
            {
                return done;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                seen[v] = copy;
                if (!t.GetElementType().IsPrimitive)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map, seen), i);
                    }
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                seen[v] = copy;
                foreach (object item in (IList)v)
                {
                    copy.Add(Remap(item, map, seen));
                }
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object copy = memberwiseClone.Invoke(v, null);
                seen[v] = copy;
                RemapFields(copy, map, seen);
                return copy;
            }
            // Any other reference, such as a Dictionary or HashSet, stays shared with the original
            // here, where Unity would not copy it at all.
            return v;
        }
    }
}
