using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the parameters for the IAdjustmentService.StartAdjustmentAsync request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IAdjustmentService.StartAdjustmentAsync request.")]
    public class StartAdjustmentAsyncRequest : BaseRequest
    {
        /// <summary>Gets or sets the test weight. Empty for internal adjustment.</summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The test weight. Empty for internal adjustment.")]
        public WeightWithUnit TestWeight { get; set; }
    }
}
