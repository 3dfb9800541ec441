namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

    /// <summary>
    /// The report data adapter for the tare test step.
    /// </summary>
    public class TareTestStepReportDataAdapter : ReportDataAdapter
    {
        private readonly TareTestStep data;

        /// <summary>
        /// Initializes a new instance of the <see cref="TareTestStepReportDataAdapter"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public TareTestStepReportDataAdapter(TareTestStep data)
        {
            // The data is stored without a null check, so the properties throw if it was null.
            this.data = data;
        }

        /// <summary>
        /// Gets the name of the tare.
        /// </summary>
        /// <value>The name of the tare.</value>
        public string TareName 
        {
            // Both a null and an empty tare name print as the not-defined text.
            get { return !string.IsNullOrEmpty(this.data.TareName) ? this.data.TareName : ValueNotDefined; }
        }

        /// <summary>
        /// Gets the tare weight.
        /// </summary>
        /// <value>The tare weight.</value>
        public string TareWeight
        {
            get { return FormatMeasuredWeight(this.data.TareValue, this.data.TareValueUnit); }
        }
    }
}
