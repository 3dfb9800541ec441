using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.GetTargetValueAndTolerances request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.GetTargetValueAndTolerances request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetTargetValueAndTolerancesRequest : BaseRequest
    {

    }
}
