using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Feeder
{
    /// <summary>
    /// The response to the IFeederService.VibrateUntilLightBarrierSignal request.
    /// </summary>
    [MessageContract]
    [MultilineDescription("The response to the IFeederService.VibrateUntilLightBarrierSignal request.")]
    public class VibrateUntilLightBarrierSignalResponse : BaseResponse
    {
        /// <summary>
        /// Returns 'true' if a feeder is attached.
        /// </summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("Returns 'true' if a feeder is attached.")]
        public bool FeederAttached { get; set; }
    }
}
