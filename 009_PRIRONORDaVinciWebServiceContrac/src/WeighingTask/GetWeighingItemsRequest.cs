using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.GetWeighingItems request.
    /// </summary>
    [MessageContract]
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.GetWeighingItems request.")]
    public class GetWeighingItemsRequest : BaseRequest
    {
        #region publics

        #endregion
    }
}
