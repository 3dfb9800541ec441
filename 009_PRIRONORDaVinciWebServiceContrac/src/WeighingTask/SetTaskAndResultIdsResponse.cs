using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.SetTaskAndResultIds request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.SetTaskAndResultIds request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetTaskAndResultIdsResponse : BaseResponse
    {
    }
}
