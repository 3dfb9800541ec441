using System;

namespace PRIRONOR.DaVinci.BusinessLogic
{
    /// <summary>
    /// Marks a component class with its kind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ComponentKindAttribute : Attribute
    {
        public ComponentKindAttribute(ComponentKind kind)
        {
            Kind = kind;
        }

        public ComponentKind Kind { get; private set; }
    }
}
