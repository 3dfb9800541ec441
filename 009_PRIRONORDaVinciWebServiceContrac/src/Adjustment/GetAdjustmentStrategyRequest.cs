using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the parameters for the IAdjustmentService.GetAdjustmentStrategy request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IAdjustmentService.GetAdjustmentStrategy request.")]
    public class GetAdjustmentStrategyRequest : BaseRequest
    {
    }
}
