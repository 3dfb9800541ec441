/*
 * Marker for a label field enum member; carries no data, once per field.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class CurrentUserLabelFieldAttribute : Attribute
    {
    }
}
