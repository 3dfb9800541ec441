namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// The parameters for the IDosingAutomationService.StartExecuteDosingJobListAsync request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IDosingAutomationService.StartExecuteDosingJobListAsync request.")]
    public class StartExecuteDosingJobListAsyncRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the dosing job list to execute.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        [MultilineDescription("The dosing job list to execute.")]
        public DosingJob[] DosingJobList { get; set; }
    }
}
