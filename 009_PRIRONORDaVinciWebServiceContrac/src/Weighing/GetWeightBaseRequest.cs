using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The base class for all GetWeight requests.
    /// </summary>
    [MultilineDescription("The base class for all GetWeight requests.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetWeightBaseRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the weighing capture mode.
        /// </summary>
        /// <value>The weighing capture mode.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The weighing capture mode.")]
        public WeighingCaptureMode? WeighingCaptureMode { get; set; }

        /// <summary>
        /// Gets or sets the weight detection mode.
        /// </summary>
        /// <value>The weight detection mode.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The weight detection mode.")]
        public WeightDetectionMode? WeightDetectionMode { get; set; }

        /// <summary>
        /// Gets or sets the weight change threshold.
        /// </summary>
        /// <value>The weight change threshold.</value>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The weight change threshold.")]
        public decimal? WeightChangeThreshold { get; set; }


        /// <summary>
        /// Gets or sets the weight change threshold unit.
        /// </summary>
        /// <value>The weight change threshold unit.</value>
        [MessageBodyMember(Order = 4)]
        [MultilineDescription("The weight change threshold unit.")]
        public Unit? WeightChangeThresholdUnit { get; set; }

        /// <summary>
        /// Gets or sets the time interval capture duration.
        /// </summary>
        /// <value>The time interval capture duration.</value>
        [MessageBodyMember(Order = 5)]
        [MultilineDescription("The duration of the time interval capture.")]
        public int? TimeIntervalCaptureDuration { get; set; }

        /// <summary>
        /// Gets or sets the time interval capture delay.
        /// </summary>
        /// <value>The time interval capture delay.</value>
        [MessageBodyMember(Order = 6)]
        [MultilineDescription("The time interval capture delay.")]
        public int? TimeIntervalCaptureDelay { get; set; }
    }
}
