// Stand-in for the Unity engine (UnityEngine): the script attributes ExecuteInEditMode,
// RequireComponent (AddComponent adds the required components first, as Unity) and
// AddComponentMenu; and the namespace UnityEngine.UI, which src imports without using anything
// from it (a namespace needs a type to exist in a compiled library, hence the empty marker class).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        internal readonly Type m_Type1;
        internal readonly Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        private readonly string m_MenuName;

        public AddComponentMenu(string menuName)
        {
            m_MenuName = menuName;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Placeholder so that the namespace exists; src uses nothing from UnityEngine.UI.</summary>
    internal static class NamespaceMarker
    {
    }
}
