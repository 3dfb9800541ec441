using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.SetActiveWeighingItem request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.SetActiveWeighingItem request.")]
    [MessageContract]
    public class SetActiveWeighingItemResponse : BaseResponse
    {
    }
}
