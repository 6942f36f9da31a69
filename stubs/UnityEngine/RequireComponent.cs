// Stand-in for UnityEngine.RequireComponent: GameObject.AddComponent adds the required component
// first when the object lacks it (a RectTransform replaces the plain Transform).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
