/*
 * Marker for an enum member that BaseLabel prints as an empty text slot.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EmptyLabelFieldAttribute : Attribute
    {
    }
}
