using System;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    /// <summary>
    /// Provides the variable base of a label, i. e. the current label counter.
    /// </summary>
    public class LabelPrintVariables
    {
        /// <summary>
        /// Creates a new instance of the LabelPrintVariables class.
        /// </summary>
        /// <param name="labelCounterValue">Specifies the current label counter value.</param>
        public LabelPrintVariables(string labelCounterValue)
        {
            // An empty counter value is rejected, so LabelCounterValue is never null or empty once
            // constructed.
            LabelCounterValue = ParameterHelper.ThrowIfNullOrEmpty(labelCounterValue, "labelCounterValue");
        }

        /// <summary>
        /// Gets the current label counter value.
        /// </summary>
        public String LabelCounterValue { get; private set; }
    }
}
