using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the response to the IAdjustmentService.GetAdjustmentStrategy request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IAdjustmentService.GetAdjustmentStrategy request.")]
    public class GetAdjustmentStrategyResponse : BaseResponse
    {
        /// <summary>Gets or sets the type of adjustment.</summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The type of adjustment.")]
        public AdjustmentType AdjustmentType { get; set; }

        /// <summary>Gets or sets the internal adjustment configuration.</summary>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The internal adjustment configuration.")]
        public InternalAdjustmentConfiguration InternalAdjustmentConfiguration { get; set; }

        /// <summary>Gets or sets the external adjustment configuration.</summary>
        [MessageBodyMember(Order = 4)]
        [MultilineDescription("The external adjustment configuration.")]
        public ExternalAdjustmentConfiguration ExternalAdjustmentConfiguration { get; set; }
    }
}
