/*
 * Message contract for the MCLink Authenticate request, whose only body member is the client's
 * ReplyCode string.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class AuthenticateRequest : BaseRequest
    {
        [MessageBodyMember(Order = 1)]
        public string ReplyCode { get; set; }
    }
}
