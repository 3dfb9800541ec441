using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the response to the IAdjustmentService.SetAdjustmentStrategy request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IAdjustmentService.SetAdjustmentStrategy request.")]
    public class SetAdjustmentStrategyResponse : BaseResponse
    {
    }
}
