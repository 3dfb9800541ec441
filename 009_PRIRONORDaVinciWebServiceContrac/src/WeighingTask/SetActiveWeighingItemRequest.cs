using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.SetActiveWeighingItem request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.SetActiveWeighingItem request.")]
    [MessageContract]
    public class SetActiveWeighingItemRequest : BaseRequest
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the number of item in result protocol.
        /// </summary>
        /// <value>The number of item in result protocol.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The number of items in the result protocol. Note: the first item is 1 (1 based).")]
        public int NumberOfItemInResultProtocol { get; set; }
        #endregion
    }
}
