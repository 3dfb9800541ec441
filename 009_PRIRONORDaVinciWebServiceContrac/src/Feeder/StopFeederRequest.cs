using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Feeder
{
    /// <summary>
    /// Contains the parameters for the IFeederService.StopFeeder request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Contains the parameters for the IFeederService.StopFeeder request.")]
    public class StopFeederRequest : BaseRequest
    {
    }
}
