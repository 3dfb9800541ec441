using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    /// <summary>
    /// Defines a <see cref="DateTime"/> field which can be used as a substitution in the label print.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PrintDateTimeLabelFieldAttribute : DateTimeLabelFieldAttribute
    {
    }
}
