using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.StartTask request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.StartTask request.")]
    [MessageContract]
    public class StartTaskRequest : BaseRequest
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the name of the method to start.
        /// </summary>
        /// <value>The name of the method.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The method name.")]
        public string MethodName { get; set; }
        #endregion
    }
}
