using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The asynchronous notification for the IWeighingService.GetWeightAsync request.
    /// </summary>
    [MultilineDescription("The asynchronous notification for the IWeighingService.GetWeightAsync request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetWeightAsyncNotification : AsynchronousNotification
    {
        /// <summary>
        /// Gets or sets the outcome.
        /// </summary>
        /// <value>The outcome.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The outcome.")]
        public Outcome Outcome { get; set; }

        /// <summary>
        /// Gets or sets the weight sample.
        /// </summary>
        /// <value>The weight sample.</value>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The weight sample.")]
        public WeightSample WeightSample { get; set; }
    }
}
