using System;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.ResumeTask request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.ResumeTask request.")]
    [MessageContract]
    public class ResumeTaskRequest : BaseRequest
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the task handle.
        /// </summary>
        /// <value>The task handle.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The unique task handle.")]
        public Guid TaskHandle { get; set; }
        #endregion
    }
}
