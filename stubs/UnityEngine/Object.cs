// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object
// (name, Instantiate, Destroy, FindObjectOfType, DontDestroyOnLoad, and the "destroyed object
// equals null" rule), plus MissingReferenceException. Instantiate clones a GameObject tree the
// way Unity does: each component is made anew (its constructor runs) and gets the copied values of
// its serialized fields (public fields of the game's scripts, all fields of the engine's own
// types), with references to objects inside the cloned tree pointed at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives each engine object a name and a destroyed flag, and makes a destroyed object compare
    /// equal to null and convert to false. Cloner builds the whole clone tree first, with new
    /// components and a map from each original to its clone. It then copies fields through that
    /// map, so references inside the tree lead to the clones, and only then registers and activates
    /// the new objects.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal string m_Name = string.Empty;
        [NonSerialized] internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? string.Empty;
        }

        /// <summary>Clones a GameObject tree (or a component's tree, or a plain asset).</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)Cloner.Clone(original);
        }

        /// <summary>Destroys the object now: a GameObject with its children and components.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // The object is destroyed at once here, so it reads as null straight away; Unity
            // delays the actual destruction until after the current Update loop.
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        /// <summary>The first component of that type on an active scene object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component)
            {
                go = ((Component)target).m_GameObject;
            }
            if (go is null || go.m_Destroyed)
            {
                return;
            }
            if (!(go.m_Transform.m_Parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroy = true;
        }

        internal static bool IsNull(Object o)
        {
            return o is null || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return GetName() + " (" + GetType().FullName + ")";
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        internal void ThrowIfDestroyed()
        {
            if (m_Destroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name
                    + "' has been destroyed but you are still trying to access it.");
            }
        }
    }

    /// <summary>Thrown when a destroyed engine object is used.</summary>
    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    /// <summary>The copying behind Object.Instantiate.</summary>
    internal static class Cloner
    {
        private static readonly MethodInfo s_MemberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original)
        {
            if (original is GameObject)
            {
                return CloneTree((GameObject)original, null);
            }
            if (original is Component)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                CloneTree(((Component)original).m_GameObject, map);
                Object clone;
                return map.TryGetValue(original, out clone) ? clone : null;
            }
            Object copy = original.ShallowCopy();
            copy.m_Destroyed = false;
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject root, Dictionary<Object, Object> map)
        {
            if (map == null)
            {
                map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            }
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            List<GameObject> made = new List<GameObject>();
            GameObject clone = CloneShell(root, map, pairs, made);
            clone.m_Name = root.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            foreach (GameObject go in made)
            {
                EngineLoop.RegisterObject(go);
            }
            foreach (GameObject go in made)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    EngineLoop.Activate(c);
                }
            }
            return clone;
        }

        private static GameObject CloneShell(GameObject src, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
        {
            GameObject dst = new GameObject(true);
            dst.m_Name = src.m_Name;
            dst.m_Tag = src.m_Tag;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            made.Add(dst);
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                Component nc;
                try
                {
                    nc = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (TargetInvocationException e)
                {
                    EngineLoop.Report(e.InnerException ?? e);
                    continue;
                }
                nc.m_GameObject = dst;
                dst.m_Components.Add(nc);
                if (nc is Transform)
                {
                    dst.m_Transform = (Transform)nc;
                }
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject childClone = CloneShell(child.m_GameObject, map, pairs, made);
                childClone.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(childClone.m_Transform);
            }
            return dst;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (NotCopied(f) || f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    // A private field of a game script that is marked [SerializeField] is skipped
                    // here, unlike Unity, which copies it.
                    if (!engineType && (!f.IsPublic || !IsSerializable(f.FieldType, 0)))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        /// <summary>Fields marked [NonSerialized] hold run-time state and are not copied.</summary>
        private static bool NotCopied(FieldInfo f)
        {
            return f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        private static bool IsSerializable(Type t, int depth)
        {
            if (depth > 8)
            {
                return false;
            }
            // Any struct passes this check here, unlike Unity, which serializes a custom struct
            // field only when the struct is marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), depth + 1);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(t.GetGenericArguments()[0], depth + 1);
            }
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string))
            {
                return value;
            }
            if (value is Array)
            {
                Array src = (Array)value;
                if (src.Rank != 1)
                {
                    return src.Clone();
                }
                Array copy = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    copy.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy = s_MemberwiseClone.Invoke(value, null);
                // Only the public fields of a [Serializable] class are copied here; Unity also
                // copies its non-public fields that are marked [SerializeField].
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!f.IsInitOnly && !NotCopied(f))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
