namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// The response to the IDosingAutomationService.StartExecuteDosingJobListAsync request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    public class StartExecuteDosingJobListAsyncResponse : AsynchronousResponse
    {
        /// <summary>
        /// Gets or sets the error details per job.
        /// </summary>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The error details per job.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        public DosingJobError[] JobErrors { get; set; }

        /// <summary>
        /// Gets or sets the start dosing job list error.
        /// </summary>
        [MessageBodyMember(Order = 4)]
        [MultilineDescription("The start dosing job list error.")]
        public StartDosingJobListError? StartDosingJobListError { get; set; }
    }
}
