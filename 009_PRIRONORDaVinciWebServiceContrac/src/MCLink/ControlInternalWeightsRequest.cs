/*
 * Request message that carries one InternalWeightsAction value as its first body member, naming
 * the action for the internal weights.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ControlInternalWeightsRequest : BaseRequest
    {
        [MessageBodyMember(Order = 1)]
        public InternalWeightsAction InternalWeightsAction { get; set; }
    }
}
