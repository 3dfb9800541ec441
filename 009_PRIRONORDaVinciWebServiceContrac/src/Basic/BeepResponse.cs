using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Represents the response to the IBasicService.Beep request.</summary>
    [MessageContract]
    [MultilineDescription("The response to the IBasicService.Beep request.")]
    public class BeepResponse : BaseResponse
    {
    }
}
