using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
    /// <summary>
    /// Contains the parameters for the IDraftShieldsService.GetPosition request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Contains the parameters for the IDraftShieldsService.GetPosition request.")]
    public class GetPositionRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets one or multiple draft shield IDs.
        /// </summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("Gets or sets one or multiple draft shield IDs.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public DraftShieldIdentifier[] DraftShieldIds { get; set; }
    }
}
