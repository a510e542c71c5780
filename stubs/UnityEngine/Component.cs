// Stand-in for the Unity engine (UnityEngine): Component (gameObject, transform, tag, the
// GetComponent family and SendMessage, forwarded to its GameObject) and Behaviour (enabled).
// The internal Engine* hooks are what the frame loop calls for Awake/OnEnable/OnDisable/OnDestroy.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_EnableSent;

        public GameObject gameObject
        {
            get
            {
                ThrowIfDestroyed();
                return m_GameObject;
            }
        }

        public Transform transform
        {
            get
            {
                ThrowIfDestroyed();
                return m_GameObject.m_Transform;
            }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject is null ? m_Name : m_GameObject.m_Name;
        }

        internal override void SetName(string value)
        {
            if (m_GameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.m_Name = value ?? string.Empty;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + GetName()
                    + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            EngineLoop.ForceDisable(this);
            if (m_Awoken)
            {
                EngineLoop.SafeRun(EngineOnDestroy);
            }
            m_Destroyed = true;
            if (!(m_GameObject is null))
            {
                m_GameObject.m_Components.Remove(this);
            }
        }

        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineOnDestroy()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>Enabled behaviours get Update; OnEnable/OnDisable run when it changes.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineLoop.SyncEnabled(this);
            }
        }

        /// <summary>
        /// Internal here, so scripts cannot read it; Unity's Behaviour exposes this check as the
        /// public property isActiveAndEnabled.
        /// </summary>
        internal bool IsActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; }
        }

        internal virtual void EngineOnEnable()
        {
        }

        internal virtual void EngineOnDisable()
        {
        }
    }
}
