// Stand-in for Unity: UnityEngine.Object (name, Unity's null rule, Instantiate, Destroy);
// leaves out instance ids, hideFlags, serialization and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name;

        /// True once the object is gone (end of the frame after Destroy): it then compares equal to null.
        internal bool destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x);
            bool yn = IsNull(y);
            if (xn || yn)
            {
                return xn && yn;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (!ReferenceEquals(other, null) && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// Copies a GameObject with its children and components (for a component: its whole object,
        /// returning the copy's matching component); other assets are copied field by field.
        public static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            if (go != null)
            {
                return Cloner.CloneObject(go);
            }
            Component c = original as Component;
            if (c != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                Cloner.CloneObject(c.gameObject, map);
                return map[c];
            }
            // Unlike Unity, which copies an asset by serializing it, this copy is shallow: lists,
            // arrays and other reference-type fields stay shared between the original and the
            // copy.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// Deferred: the object goes at the end of the current frame (FrameLoop.Step).
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            FrameLoop.pendingDestroy.Add(obj);
        }

        /// Makes the object (and for a GameObject its children and components) compare equal to null.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyTree();
                return;
            }
            Transform t = obj as Transform;
            if (t != null)
            {
                // Unity refuses to destroy a Transform on its own.
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                c.gameObject.RemoveComponent(c);
            }
            obj.destroyed = true;
        }
    }

    /// Copies a GameObject hierarchy: new objects with the same names, activity, layer, tag, transforms,
    /// and components whose fields are copied (delegates are not: Unity does not serialize them);
    /// references into the copied hierarchy are redirected to the copies.
    internal static class Cloner
    {
        internal static GameObject CloneObject(GameObject src)
        {
            return CloneObject(src, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
        }

        internal static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                Component from = kv.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, (Component)kv.Value, map);
                }
            }
            // Awake on the copies (Unity runs it while instantiating an active object).
            root.AwakeTree();
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.placeholder = src.placeholder;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.m_activeSelf = src.m_activeSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            Transform st = src.transform;
            Transform dt = dst.transform;
            if (parent != null)
            {
                dt.AttachLocal(parent);
            }
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            dt.grown = st.grown;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                CopyTree(child.gameObject, dt, map);
            }
            return dst;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Behaviour fb = from as Behaviour;
            if (fb != null)
            {
                ((Behaviour)to).m_enabled = fb.m_enabled;
            }
            for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Every instance field is copied here, private and non-serialized ones included,
                // unlike Unity, which copies only serialized fields (public or marked
                // SerializeField) and leaves the rest as the copy's constructor and field
                // initializers set them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                if (copy.Rank == 1)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(copy.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
