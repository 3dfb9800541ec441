/*
 * ControlInternalWeights response, with nothing beyond the members of BaseResponse.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
    [MessageContract]
    public class ControlInternalWeightsResponse : BaseResponse
    {
    }
}
