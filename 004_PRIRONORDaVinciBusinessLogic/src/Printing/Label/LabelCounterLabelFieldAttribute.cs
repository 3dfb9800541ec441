using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    /// <summary>
    /// Declares that an enum field defines a counter label field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LabelCounterLabelFieldAttribute : Attribute
    {
        /// <summary>
        /// Initializes an new instance of the LabelCounterLabelFieldAttribute class.
        /// </summary>
        public LabelCounterLabelFieldAttribute() { }
    }
}
