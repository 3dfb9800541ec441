using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.GetWeighingItems request.
    /// </summary>
    [MessageContract]
    [MultilineDescription("The response to the IWeighingTaskService.GetWeighingItems request.")]
    public class GetWeighingItemsResponse : BaseResponse
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the weighing items.
        /// </summary>
        /// <value>The weighing items.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The weighing items.")]
        public WeighingItem[] WeighingItems { get; set; }

        #endregion
    }
}
