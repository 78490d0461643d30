// Stand-in for Unity: Component and Behaviour (the GameObject's lookups as shortcuts, enabled);
// leaves out SendMessage, tags and the other Unity 4 shortcut properties src does not read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every member reads the stored GameObject without checking whether this component was
    /// destroyed. Unity throws MissingReferenceException when a destroyed component's gameObject or
    /// transform is used, but these members still answer.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        /// A component's name is its GameObject's name.
        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        /// Unity 4's obsolete shortcut for gameObject.activeSelf / SetActive.
        public bool active
        {
            get { return m_gameObject.activeSelf; }
            set { m_gameObject.SetActive(value); }
        }

        public Renderer renderer
        {
            get { return m_gameObject.GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return m_gameObject.GetComponent<Collider>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return m_gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(List<T> results) where T : Component
        {
            results.Clear();
            m_gameObject.CollectInChildren(results, false);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }
}
