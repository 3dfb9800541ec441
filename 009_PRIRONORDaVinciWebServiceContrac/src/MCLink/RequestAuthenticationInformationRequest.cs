/*
 * Request message with no body members of its own, sent to get the authentication request code.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class RequestAuthenticationInformationRequest : BaseRequest
    {
    }
}
