namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;

    /// <summary>
    /// The report data adapter for the weight test step.
    /// </summary>
    public class WeightTestStepReportDataAdapter : ReportDataAdapter
    {
        private readonly WeightTestStep data;

        private readonly int stepIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightTestStepReportDataAdapter"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="stepIndex">Index of the step.</param>
        public WeightTestStepReportDataAdapter(WeightTestStep data, int stepIndex)
        {
            // The data is stored without a null check; the properties dereference it directly.
            this.data = data;
            this.stepIndex = stepIndex;
        }

        /// <summary>
        /// Gets the test step header.
        /// </summary>
        /// <value>The test step header.</value>
        public string TestStepHeader
        {
            // The step index becomes part of the localization key, so each index used needs a
            // matching header entry, e.g. index 2 looks up
            // "{StripPrintoutRoutineTestStep2Header}".
            get { return LocalizationHelper.Translate("{StripPrintoutRoutineTestStep" + this.stepIndex + "Header}"); }
        }

        /// <summary>
        /// Gets the nominal weight.
        /// </summary>
        /// <value>The nominal weight.</value>
        public string NominalWeight
        {
            get { return FormatNotMeasuredWeight(this.data.NominalWeight, this.data.NominalWeightUnit); }
        }

        /// <summary>
        /// Gets the weight class.
        /// </summary>
        /// <value>The weight class.</value>
        public string WeightClass
        {
            get { return WeightClassStringMapper.GetTranslation(this.data.WeightClass); }
        }

        /// <summary>
        /// Gets the warning tolerance.
        /// </summary>
        /// <value>The warning tolerance.</value>
        public string WarningTolerance
        {
            get
            {
                // A missing warning tolerance prints as the not-defined text instead of a bare
                // "±".
                if (!this.data.WarningToleranceValue.HasValue)
                {
                    return ValueNotDefined;
                }

                // Tolerances are symmetric, so the value is prefixed with "±", e.g. "±" followed
                // by the formatted weight.
                return "±" + FormatNotMeasuredWeight(this.data.WarningToleranceValue, this.data.WarningToleranceUnit);
            }
        }

        /// <summary>
        /// Gets the error tolerance.
        /// </summary>
        /// <value>The error tolerance.</value>
        public string ErrorTolerance
        {
            get
            {
                // A missing error tolerance prints as the not-defined text, the same as the
                // warning tolerance.
                if (!this.data.ErrorToleranceValue.HasValue)
                {
                    return ValueNotDefined;
                }

                return "±" + FormatNotMeasuredWeight(this.data.ErrorToleranceValue, this.data.ErrorToleranceUnit);
            }
        }
    }
}
