/*
 * Marker that makes BaseLabel strip spaces around " - " and before AM or PM in a field's text. It
 * is left unsealed, so derived attributes can exist.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification = "Inherited class exists.")]
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DateTimeLabelFieldAttribute : Attribute
    {
    }
}
