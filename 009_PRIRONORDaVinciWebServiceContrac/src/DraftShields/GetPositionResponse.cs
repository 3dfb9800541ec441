using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
    /// <summary>
    /// The response to the IDraftShieldsService.GetPosition request.
    /// </summary>
    [MessageContract]
    [MultilineDescription("The response to the IDraftShieldsService.GetPosition request.")]
    public class GetPositionResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the get draft shield information.
        /// </summary>
        [MessageBodyMember(Order = 2)]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MultilineDescription("Gets or sets the get draft shield information.")]
        public DraftShieldInformation[] DraftShieldsInformation { get; set; }
    }
}
