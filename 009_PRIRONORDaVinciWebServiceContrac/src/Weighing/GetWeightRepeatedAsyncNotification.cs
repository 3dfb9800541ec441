using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The asynchronous notification for the IWeighingService.GetWeightRepeatedAsync request.
    /// </summary>
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The asynchronous notification for the IWeighingService.GetWeightRepeatedAsync request.")]
    public class GetWeightRepeatedAsyncNotification : GetWeightAsyncNotification
    {
    }
}
