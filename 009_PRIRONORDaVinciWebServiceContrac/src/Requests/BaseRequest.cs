using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Requests
{
    /// <summary>Represents the base class for all requests with a session ID.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The base class for all requests with a session ID.")]
    public class BaseRequest : Request
    {
        /// <summary>Gets or sets the session ID.</summary>
        [MessageBodyMember(Order = 0)]
        [MultilineDescription("The session ID.")]
        public string SessionId { get; set; }
    }
}
