using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
    /// <summary>
    /// The response to the IDraftShieldsService.SetPosition request.
    /// </summary>
    [MessageContract]
    [MultilineDescription("The response to the IDraftShieldsService.SetPosition request.")]
    public class SetPositionResponse : BaseResponse
    {
    }
}
