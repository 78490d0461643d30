// Stand-in for Unity: GameObject (components, activity, Find, the placeholder rule for missing art);
// leaves out scenes, SendMessage, static batching and every rendering detail.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// Every live object of the scene (not prefabs), in creation order.
        internal static List<GameObject> scene = new List<GameObject>();

        static Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        internal List<Component> components = new List<Component>();
        internal bool m_activeSelf = true;

        /// A blank prefab from an AssetBundle (or an object copied or grown from one): looked-up child
        /// paths are created and stand-in components are added when asked for (see GetComponent).
        internal bool placeholder;

        /// A bundle asset: not in the scene, never updated nor found by Find.
        internal bool isPrefab;

        Transform m_transform;

        public int layer { get; set; }

        /// Settable tag; Camera.main looks for "MainCamera".
        public string tag { get; set; } = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            m_transform = new Transform();
            AttachComponent(m_transform);
            if (!prefab)
            {
                scene.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !isPrefab && ActiveChain(); }
        }

        /// activeSelf of this object and all its parents (prefab or not).
        internal bool ActiveChain()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.gameObject.m_activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            if (value)
            {
                AwakeTree();
            }
        }

        // ---- components ----

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                FrameLoop.behaviours.Add(mb);
            }
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            c.destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (activeInHierarchy)
            {
                Messages.Awake(c);
            }
            return c;
        }

        /// Unity 4's AddComponent by class name: the component type with that simple name in any loaded assembly.
        public Component AddComponent(string className)
        {
            Type t = FindType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no component class named " + className);
                return null;
            }
            return AddComponent(t);
        }

        internal static Type FindType(string className)
        {
            Type found;
            if (typesByName.TryGetValue(className, out found))
            {
                return found;
            }
            // The assemblies loaded beside the engine's (one game in a process, as in the player).
            foreach (System.Reflection.Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(GameObject).Assembly).Assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found != null)
            {
                typesByName[className] = found;
            }
            return found;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            if (placeholder && IsStandIn(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            if (placeholder)
            {
                Type t = FindType(type);
                if (t != null && IsStandIn(t))
                {
                    return AddComponent(t);
                }
            }
            return null;
        }

        /// A component a blank placeholder may grow: a concrete class of the engine stand-ins
        /// (UnityEngine, NGUI, Spine), except the behaviour script UIEventListener.
        static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract && t.Name != "UIEventListener"
                && typeof(Component).IsAssignableFrom(t) && t != typeof(Transform);
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                T tc = c as T;
                if (tc != null && !c.destroyed)
                {
                    list.Add(tc);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        internal void CollectInChildren<T>(List<T> list, bool includeInactive) where T : Component
        {
            if (!includeInactive && !ActiveChain())
            {
                return;
            }
            foreach (Component c in components)
            {
                T tc = c as T;
                if (tc != null && !c.destroyed)
                {
                    list.Add(tc);
                }
            }
            foreach (Transform child in m_transform.children)
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        // ---- life cycle ----

        /// Runs Awake on components not yet awoken, in this object and its active children (if active in the scene).
        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                Messages.Awake(c);
            }
            foreach (Transform child in m_transform.children.ToArray())
            {
                child.gameObject.AwakeTree();
            }
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in m_transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            m_transform.Detach();
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            scene.Remove(this);
            destroyed = true;
        }

        // ---- Find ----

        /// Active objects only. "A/B/C": a root object named A, then the child path B/C.
        /// A plain name: a root object first, then any active object of the scene.
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            foreach (GameObject go in scene.ToArray())
            {
                if (go.transform.m_parent != null || go.name != first || !go.activeInHierarchy)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform t = go.transform.FindChild(name.Substring(slash + 1), go.placeholder);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            if (slash < 0)
            {
                foreach (GameObject go in scene.ToArray())
                {
                    if (go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
            }
            return null;
        }
    }
}
