// Stand-in for the Unity engine (UnityEngine): GameObject (components, active state, tag,
// SendMessage by method name through reflection, Find / FindGameObjectWithTag) and
// SendMessageOptions. Hook: GameObject.AllObjects() lists the live scene objects.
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
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal string m_Tag = "Untagged";
        [NonSerialized] internal bool m_DontDestroy;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_Dying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            m_Name = name ?? string.Empty;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.RegisterObject(this);
        }

        /// <summary>A GameObject without a Transform and not registered (the cloner fills it in).</summary>
        internal GameObject(bool bare)
        {
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get
            {
                ThrowIfDestroyed();
                return m_Transform;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string other than null is stored here. Unity instead rejects a tag that is not
            // defined in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>
        /// On a destroyed object this reads false, and tag and activeSelf read their stored values,
        /// without failing. In Unity, reading these on a destroyed GameObject throws
        /// MissingReferenceException.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return !m_Destroyed && !m_IsAsset && ActiveChain; }
        }

        /// <summary>Active itself and all its parents (ignores whether it is a prefab asset).</summary>
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            ThrowIfDestroyed();
            if (m_ActiveSelf == value)
            {
                return;
            }
            List<KeyValuePair<GameObject, bool>> before = EngineLoop.ActiveSnapshot(this);
            m_ActiveSelf = value;
            EngineLoop.ApplyActiveChange(before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            ThrowIfDestroyed();
            if (type == typeof(Transform) || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + type.Name + " to '" + m_Name + "'.");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) is null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.Report(e.InnerException ?? e);
                return null;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            EngineLoop.Activate(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            ThrowIfDestroyed();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            ThrowIfDestroyed();
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            ThrowIfDestroyed();
            List<T> found = new List<T>();
            Collect(this, includeInactive, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            ThrowIfDestroyed();
            List<T> found = new List<T>();
            Collect(this, includeInactive, found, false);
            return found.ToArray();
        }

        private static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool firstOnly)
        {
            if (!includeInactive && !go.ActiveChain)
            {
                return false;
            }
            foreach (Component c in go.m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (Collect(child.m_GameObject, includeInactive, found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Calls the method of that name (any access level, no parameter or one) on every script of
        /// this object. Inactive objects receive nothing. A method with one parameter gets value.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            ThrowIfDestroyed();
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb is null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    MethodInfo m = Reflect.FindMessage(mb.GetType(), methodName, value);
                    if (m == null)
                    {
                        continue;
                    }
                    received = true;
                    object[] args = null;
                    if (m.GetParameters().Length == 1)
                    {
                        Type pt = m.GetParameters()[0].ParameterType;
                        args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                    }
                    EngineLoop.Call(mb, m, args);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (object '" + m_Name + "')");
            }
        }

        /// <summary>The first active object with that name; a name with '/' is a path from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in EngineLoop.SceneObjects())
                {
                    if (go.m_Transform.m_Parent is null && go.m_Name == rootName && go.activeInHierarchy)
                    {
                        if (slash < 0)
                        {
                            return go;
                        }
                        Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                        if (!(t is null) && t.m_GameObject.activeInHierarchy)
                        {
                            return t.m_GameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.m_Name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Hook (not Unity's): every live scene object, active or not, in creation order; no prefab assets.</summary>
        public static GameObject[] AllObjects()
        {
            return EngineLoop.SceneObjects().ToArray();
        }

        /// <summary>
        /// Any tag that no active object carries gives null in this stub, including a tag that was
        /// never defined. Unity throws a UnityException for a tag that is not defined in the
        /// project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed || m_Dying)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            Subtree(this, all);
            foreach (GameObject go in all)
            {
                go.m_Dying = true;
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    EngineLoop.ForceDisable(c);
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed)
                    {
                        EngineLoop.SafeRun(c.EngineOnDestroy);
                    }
                }
            }
            if (!(m_Transform.m_Parent is null))
            {
                m_Transform.m_Parent.m_Children.Remove(m_Transform);
                m_Transform.m_Parent = null;
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
                EngineLoop.UnregisterObject(go);
            }
        }

        internal static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            if (go.m_Transform is null)
            {
                return;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Subtree(child.m_GameObject, into);
            }
        }

        internal void SetAssetRecursive(bool asset)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(this, all);
            foreach (GameObject go in all)
            {
                go.m_IsAsset = asset;
            }
        }
    }

    /// <summary>Method lookup by name for the engine's messages, Invoke and SendMessage.</summary>
    internal static class Reflect
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public
            | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_NoArg =
            new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>A method with no parameters, declared on the script class or a script base class.</summary>
        internal static MethodInfo FindNoArg(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            lock (s_NoArg)
            {
                MethodInfo found;
                if (s_NoArg.TryGetValue(key, out found))
                {
                    return found;
                }
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    found = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                    if (found != null)
                    {
                        break;
                    }
                }
                s_NoArg[key] = found;
                return found;
            }
        }

        /// <summary>
        /// A message receiver: a method of that name with no parameter or one. With a value, a
        /// one-parameter method that accepts it is preferred; without, a parameterless one.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            MethodInfo noArg = null;
            MethodInfo oneArg = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && noArg == null)
                    {
                        noArg = m;
                    }
                    else if (ps.Length == 1 && oneArg == null
                        && (value == null || ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        oneArg = m;
                    }
                }
            }
            if (value != null)
            {
                return oneArg ?? noArg;
            }
            return noArg ?? oneArg;
        }
    }
}
