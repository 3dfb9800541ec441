namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Describes the sections of the routine test protocol.
    /// </summary>
    public enum RoutineTestProtocolSection
    {
        /// <summary>
        /// The section describes the protocol header and footer with signature and page info.
        /// </summary>
        HeaderFooter,

        /// <summary>
        /// The section describes the balance settings.
        /// </summary>
        Balance,

        /// <summary>
        /// The section describes the test with further information.
        /// </summary>
        TestSummary,

        /// <summary>
        /// The section describes the test weights settings.
        /// </summary>
        TestDetails,

        /// <summary>
        /// The section describes the tare weight setting.
        /// </summary>
        TareSpecification,

        /// <summary>
        /// The section describes the test weight itself.
        /// </summary>
        TestWeight,

        /// <summary>
        /// The section describes the test limits as setting.
        /// </summary>
        TestLimits,

        /// <summary>
        /// The results section.
        /// </summary>
        Results,
        CombinedWeight,
        Settings,
        Antioxidants,
        Biological,
        Chemical,
        Manufacturer,
        Preservatives,
        Sweeteners,
    }
}
