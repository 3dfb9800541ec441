using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// Contains the parameters for the IWeighingService.GetWeight request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingService.GetWeight request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetWeightRequest : GetWeightBaseRequest
    {
        /// <summary>
        /// Gets or sets the timeout in seconds.
        /// </summary>
        [MessageBodyMember(Order = 7)]
        [MultilineDescription("The command time-out in seconds.")]
        public int? TimeoutInSeconds { get; set; }
    }
}
