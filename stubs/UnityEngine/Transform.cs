// Stand-in for Unity: Transform (the parent/child tree, local and world position/rotation/scale);
// leaves out skewed scales (world scale is the product of local scales), Space arguments and enumeration.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        // Set once the game parents a new object of its own here (a clone, not one moved from
        // elsewhere): a placeholder container the game fills itself. It then creates no numbered
        // children on lookup, since those are the game's own clones (a list named by index or id);
        // its named children (a slot's Label beside the icon put in it) still grow.
        internal bool filled;
        // Made by a lookup on a placeholder, not put here by the game.
        internal bool grown;

        // ---- tree ----

        /// Setting the parent keeps the world position, rotation and scale (as in Unity).
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (value != null && m_parent == null)
                {
                    value.filled = true;
                }
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                AttachLocal(value);
                position = pos;
                rotation = rot;
                Vector3 ps = m_parent == null ? Vector3.one : m_parent.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        /// Changes the parent without touching the local values.
        internal void AttachLocal(Transform newParent)
        {
            Detach();
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.isPrefab)
                {
                    MarkPrefab(gameObject);
                }
            }
        }

        static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            GameObject.scene.Remove(go);
            foreach (Transform c in go.transform.children)
            {
                MarkPrefab(c.gameObject);
            }
        }

        internal void Detach()
        {
            if (m_parent != null)
            {
                m_parent.children.Remove(this);
                m_parent = null;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// On a placeholder that the game does not fill, missing children up to the index are created
        /// (named by their index), as path lookups create theirs (MainUI's UI_Effect_Heart/0..2).
        public Transform GetChild(int index)
        {
            while (index >= children.Count && gameObject.placeholder && !filled)
            {
                Grow(children.Count.ToString());
            }
            return children[index];
        }

        /// A missing child of a placeholder, as its prefab would have it: before the objects the
        /// game put here itself (MainUI's pet slot keeps its own children ahead of the model).
        Transform Grow(string name)
        {
            GameObject go = new GameObject(name, gameObject.isPrefab);
            go.placeholder = true;
            go.transform.grown = true;
            go.transform.AttachLocal(this);
            int at = children.FindIndex(c => !c.grown);
            if (at >= 0)
            {
                children.Remove(go.transform);
                children.Insert(at, go.transform);
            }
            go.AwakeTree();
            return go.transform;
        }

        /// Path of child names separated by '/'. Missing children of a placeholder on the path are
        /// created (as its prefab would have them), but no numbered ones under a container that the
        /// game fills itself.
        public Transform FindChild(string name)
        {
            return FindChild(name, true);
        }

        static bool IsNumber(string name)
        {
            int n;
            return int.TryParse(name, out n);
        }

        /// GameObject.Find creates nothing under a root that is not a placeholder.
        internal Transform FindChild(string name, bool create)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.gameObject.name == part && !c.destroyed)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!create || !t.gameObject.placeholder || (t.filled && IsNumber(part)))
                    {
                        return null;
                    }
                    next = t.Grow(part);
                }
                t = next;
            }
            return t;
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        // ---- world values ----

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_parent == null ? Vector3.one : m_parent.lossyScale;
                return Vector3.Scale(s, m_localScale);
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        // ---- moves ----

        /// Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        /// Rotates by Euler angles (degrees) about the object's own axes.
        public void Rotate(Vector3 eulerAngles)
        {
            m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
        }

        /// Unity 4's obsolete form: rotates about a local axis, the angle in radians.
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            m_localRotation = m_localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        }
    }
}
