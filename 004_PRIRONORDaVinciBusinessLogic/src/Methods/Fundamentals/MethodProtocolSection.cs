namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Method protocol sections
    /// </summary>
    public enum MethodProtocolSection
    {
        /// <summary>
        /// Header and footer
        /// </summary>
        HeaderFooter = 0,

        /// <summary>
        /// Balance part
        /// </summary>
        Balance = 1,

        /// <summary>
        /// Quality part
        /// </summary>
        Quality = 2,

        /// <summary>
        /// Task part
        /// </summary>
        Task = 3,

        /// <summary>
        /// Item part
        /// </summary>
        Item = 4,

        /// <summary>
        /// Result part
        /// </summary>
        Result = 5,

		/// <summary>
		/// Dosing head part
		/// </summary>
		DosingHead = 6,

        /// <summary>
        /// Dosing head part for solution first step
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HeadFirst", Justification = "It is not a compound word.")]
        DosingHeadFirstStep = 7,

        /// <summary>
        /// Result part for solution first step
        /// </summary>
        ResultFirstStep = 8,

        /// <summary>
        /// Dosing head part for solution second step
        /// </summary>
        DosingHeadSecondStep = 9,

        /// <summary>
        /// Result part for solution second step
        /// </summary>
        ResultSecondStep = 10,
        Solution = 11,
        Header = 12,
        Statistics = 13,
        Calibration = 14,
        Footer = 15,
        LinearityCheck = 16,
        SampleRecords = 17,
        Settings = 18,
        TracingCalibration = 19,
        TracingTool = 20,
    }
}
