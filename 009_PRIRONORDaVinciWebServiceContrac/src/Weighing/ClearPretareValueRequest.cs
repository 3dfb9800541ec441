using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// Contains the parameters for the IWeighingService.SetPretareValue request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingService.SetPretareValue request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ClearPretareValueRequest : BaseRequest
    {
    }
}
