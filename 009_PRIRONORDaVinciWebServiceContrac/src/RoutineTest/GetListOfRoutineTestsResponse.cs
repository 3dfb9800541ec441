namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// The response to the IRoutineTestService.GetListOfRoutineTests request.
    /// </summary>
    [MultilineDescription("The response to the IRoutineTestService.GetListOfRoutineTests request.")]
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetListOfRoutineTestsResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the configured routine tests.
        /// </summary>
        [MultilineDescription("The configured routine tests.")]
        [MessageBodyMember(Order = 2)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        public RoutineTestDescription[] RoutineTests { get; set; }
    }
}
