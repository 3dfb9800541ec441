using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
    /// <summary>
    /// Contains the parameters for the IDraftShieldsService.SetPosition request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IDraftShieldsService.SetPosition request.")]
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetPositionRequest : BaseRequest
    {
        /// <summary>
        /// One or multiple target positions of the draft shields.
        /// </summary>
        [MultilineDescription("One or multiple target positions of the draft shields.")]
        [MessageBodyMember(Order = 2)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public DraftShieldPosition[] DraftShieldsPositions { get; set; }
    }
}
