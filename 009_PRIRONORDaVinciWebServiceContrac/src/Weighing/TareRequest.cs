using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// Contains the parameters for the IWeighingService.Tare request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingService.Tare request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class TareRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets a value indicating whether the balance is tared immediately.
        /// </summary>
        /// <value><c>true</c> if the balance is tared immediately; otherwise, <c>false</c>.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("Tares immediately if set to 'true'.")]
        public bool? TareImmediately { get; set; }
    }
}
