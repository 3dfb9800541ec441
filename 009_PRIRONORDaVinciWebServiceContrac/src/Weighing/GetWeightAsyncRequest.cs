using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// Contains the parameters for the IWeighingService.GetWeightAsync request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingService.GetWeightAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetWeightAsyncRequest : GetWeightBaseRequest
    {
    }
}
