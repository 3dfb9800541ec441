using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.CompleteCurrentTask request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.CompleteCurrentTask request.")]
    [MessageContract]
    public class CompleteCurrentTaskResponse : BaseResponse
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the weighing items.
        /// </summary>
        /// <value>The weighing items.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The weighing items.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        public WeighingItem[] WeighingItems { get; set; }

        /// <summary>
        /// Gets or sets the output errors which might have occurred when the task ended.
        /// </summary>
        /// <value>The output errors which might have occurred when the task ended.</value>
        [MultilineDescription("The errors which occurred during the automated output.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        [MessageBodyMember(Order = 3)]
        public OutputResult[] OutputErrors { get; set; }

        #endregion
    }
}
