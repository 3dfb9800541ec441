using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Responses
{
    /// <summary>Represents the base class for all asynchronous responses.</summary>
    [MessageContract(WrapperNamespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The base class for all asynchronous responses.")]
    public class AsynchronousResponse : BaseResponse
    {
        /// <summary>Gets or sets the command ID.</summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The command ID.")]
        public int CommandId { get; set; }
    }
}
