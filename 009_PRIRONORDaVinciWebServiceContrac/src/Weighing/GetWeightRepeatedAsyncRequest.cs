using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// Contains the parameters for the IWeighingService.GetWeightRepeatedAsync request.
    /// </summary>
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Contains the parameters for the IWeighingService.GetWeightRepeatedAsync request.")]
    public class GetWeightRepeatedAsyncRequest : GetWeightBaseRequest
    {
    }
}
