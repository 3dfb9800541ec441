using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.GetTaskAndResultIds request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.GetTaskAndResultIds request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetTaskAndResultIdsResponse : BaseResponse
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the task ID labels and values.
        /// </summary>
        /// <value>The task id labels and values.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The task ID labels and values.")]
        public LabelAndValue[] TaskIdLabelsAndValues { get; set; }

        /// <summary>
        /// Gets or sets the result ID labels and values.
        /// </summary>
        /// <value>The result id labels and values.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The result ID labels and values.")]
        public LabelAndValue[] ResultIdLabelsAndValues { get; set; }
        #endregion
    }
}
