using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.SetTaskAndResultIds request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.SetTaskAndResultIds request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetTaskAndResultIdsRequest : BaseRequest
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the task id labels and values.
        /// </summary>
        /// <value>The task id labels and values.</value>
        [MessageBodyMember(Order = 1)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MultilineDescription("The task ID labels and values.")]
        public LabelAndValue[] TaskIdLabelsAndValues { get; set; }

        /// <summary>
        /// Gets or sets the result id labels and values.
        /// </summary>
        /// <value>The result id labels and values.</value>
        [MultilineDescription("The result ID labels and values.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MessageBodyMember(Order = 2)]
        public LabelAndValue[] ResultIdLabelsAndValues { get; set; }
        #endregion
    }
}
