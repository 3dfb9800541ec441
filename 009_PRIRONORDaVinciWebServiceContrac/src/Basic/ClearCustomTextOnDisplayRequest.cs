using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Represents the parameters of the IBasicService.ClearCustomTextOnDisplay request.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The parameters of the IBasicService.ClearCustomTextOnDisplay request.")]
    public class ClearCustomTextOnDisplayRequest : BaseRequest
    {
    }
}
