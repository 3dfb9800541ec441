using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Responses
{
    /// <summary>Represents the base class for all responses.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The base class for all responses.")]
    public class BaseResponse
    {
        /// <summary>Gets or sets the outcome of the request.</summary>
        [MessageBodyMember(Order = 0)]
        [MultilineDescription("The outcome of the request.")]
        public Outcome Outcome { get; set; }

        /// <summary>Gets or sets the optional error message in case of an error outcome.</summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The optional error message in case of an error outcome.")]
        public string ErrorMessage { get; set; }
    }
}
