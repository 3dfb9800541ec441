using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Represents the response to the IBasicService.ClearCustomTextOnDisplay request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the IBasicService.ClearCustomTextOnDisplay request.")]
    public class ClearCustomTextOnDisplayResponse : BaseResponse
    {
    }
}
