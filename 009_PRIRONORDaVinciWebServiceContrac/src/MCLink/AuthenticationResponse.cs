/*
 * Authenticate response message, with no body members beyond those BaseResponse declares.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
    [MessageContract]
    public class AuthenticationResponse : BaseResponse
    {
    }
}
