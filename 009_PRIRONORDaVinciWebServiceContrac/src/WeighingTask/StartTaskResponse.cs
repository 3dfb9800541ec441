using System;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.StartTask request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.StartTask request.")]
    [MessageContract]
    public class StartTaskResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the task handle.
        /// </summary>
        /// <value>The task handle.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The unique task handle. If the task could not be started, the handle is Guid.Empty.")]
        public Guid TaskHandle { get; set; }
    }
}
