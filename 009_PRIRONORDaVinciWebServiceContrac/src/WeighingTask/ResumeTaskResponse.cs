using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.ResumeTask request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.ResumeTask request.")]
    [MessageContract]
    public class ResumeTaskResponse : BaseResponse
    {
    }
}
