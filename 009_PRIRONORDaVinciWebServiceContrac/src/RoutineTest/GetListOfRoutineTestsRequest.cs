namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// The parameters of the IRoutineTestService.GetListOfRoutineTests request.
    /// </summary>
    [MultilineDescription("The parameters of the IRoutineTestService.GetListOfRoutineTests request.")]
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetListOfRoutineTestsRequest : BaseRequest
    {
    }
}
