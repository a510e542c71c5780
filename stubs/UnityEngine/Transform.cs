// Stand-in for the Unity engine (UnityEngine): Transform (parent and children, localPosition,
// localScale, world position). There is no rotation: world position = parent's world position +
// parent's world scale * localPosition (component-wise).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and a child list, and works out world position and scale by multiplying
    /// local values up the parent chain. SetParent moves the transform between child lists, gives
    /// the object the asset flag of its new parent, and can keep its world position and scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get
            {
                if (m_Parent is null)
                {
                    return m_LocalPosition;
                }
                return m_Parent.position + Mul(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                m_LocalPosition = m_Parent is null ? value : Div(value - m_Parent.position, m_Parent.lossyScale);
            }
        }

        /// <summary>
        /// This is internal here, while Unity's Transform.lossyScale is a public read-only
        /// property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_Parent is null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale); }
        }

        /// <summary>Setting it re-parents the GameObject, keeping its world position and scale (as Unity).</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, m_Parent))
            {
                return;
            }
            if (!(newParent is null))
            {
                newParent.ThrowIfDestroyed();
                for (Transform t = newParent; !(t is null); t = t.m_Parent)
                {
                    if (ReferenceEquals(t, this))
                    {
                        Debug.LogError("Cannot make '" + GetName() + "' a child of its own child '" + newParent.GetName() + "'.");
                        return;
                    }
                }
            }
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            List<KeyValuePair<GameObject, bool>> before = EngineLoop.ActiveSnapshot(m_GameObject);
            if (!(m_Parent is null))
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (!(newParent is null))
            {
                newParent.m_Children.Add(this);
            }
            bool asset = !(newParent is null) && newParent.m_GameObject.m_IsAsset;
            if (asset != m_GameObject.m_IsAsset)
            {
                m_GameObject.SetAssetRecursive(asset);
            }
            if (worldPositionStays)
            {
                if (newParent is null)
                {
                    m_LocalPosition = worldPos;
                    m_LocalScale = worldScale;
                }
                else
                {
                    m_LocalScale = Div(worldScale, newParent.lossyScale);
                    m_LocalPosition = Div(worldPos - newParent.position, newParent.lossyScale);
                }
            }
            EngineLoop.ApplyActiveChange(before);
        }

        /// <summary>The child of that name; "a/b" goes down the path.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.m_Name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        private static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    /// <summary>Errors the engine raises itself.</summary>
    public class UnityException : SystemException
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
