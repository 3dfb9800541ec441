using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The response to the IWeighingService.GetWeightRepeatedAsync request.
    /// </summary>
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IWeighingService.GetWeightRepeatedAsync request.")]
    public class GetWeightRepeatedAsyncResponse : AsynchronousResponse
    {
    }
}
