/*
 * Response to RequestAuthenticationInformationRequest, returning the RequestCode string as its
 * first body member.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
    [MessageContract]
    public class RequestAuthenticationInformationResponse : BaseResponse
    {
        [MessageBodyMember(Order = 1)]
        public string RequestCode { get; set; }
    }
}
