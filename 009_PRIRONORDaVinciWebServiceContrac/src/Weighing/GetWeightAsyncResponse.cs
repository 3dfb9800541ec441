using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The response to the IWeighingService.GetWeightAsync request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingService.GetWeightAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetWeightAsyncResponse : AsynchronousResponse
    {
    }
}
