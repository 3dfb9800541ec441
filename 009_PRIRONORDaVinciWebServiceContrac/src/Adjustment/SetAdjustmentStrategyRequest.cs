using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the parameters for the IAdjustmentService.SetAdjustmentStrategy request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters for the IAdjustmentService.GetAdjustmentStrategy request.")]
    public class SetAdjustmentStrategyRequest : BaseRequest
    {
        /// <summary>Gets or sets the type of adjustment.</summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The type of adjustment.")]
        public AdjustmentType AdjustmentType { get; set; }

        /// <summary>Gets or sets the internal adjustment configuration.</summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The internal adjustment configuration.")]
        public InternalAdjustmentConfiguration InternalAdjustmentConfiguration { get; set; }

        /// <summary>Gets or sets the external adjustment configuration.</summary>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The external adjustment configuration.")]
        public ExternalAdjustmentConfiguration ExternalAdjustmentConfiguration { get; set; }
    }
}
