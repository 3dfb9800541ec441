using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Feeder
{
    /// <summary>
    /// Contains the parameters for the IFeederService.ConfigureFeedRate request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Contains the parameters for the IFeederService.ConfigureFeedRate request.")]
    public class ConfigureFeedRateRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the feed rate level.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The feed rate level.")]
        public FeedRateLevel FeedRateLevel { get; set; }
    }
}
