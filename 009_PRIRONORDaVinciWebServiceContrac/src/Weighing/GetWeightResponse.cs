using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The response to the IWeighingService.GetWeight request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingService.GetWeight request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetWeightResponse : AsynchronousResponse
    {
        /// <summary>
        /// Gets or sets the weight sample.
        /// </summary>
        /// <value>The weight sample.</value>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The weight sample.")]
        public WeightSample WeightSample { get; set; }
    }
}
