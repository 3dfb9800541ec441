using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.SetTargetValueAndTolerances request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.SetTargetValueAndTolerances request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetTargetValueAndTolerancesRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the target weight value.
        /// </summary>
        /// <value>The target weight value.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The target weight value (mandatory).")]
        public WeightWithUnit TargetWeight { get; set; }

        /// <summary>
        /// Gets or sets the lower tolerance.
        /// </summary>
        /// <value>The lower tolerance.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The lower tolerance (optional).")]
        public WeightWithUnit LowerTolerance { get; set; }

        /// <summary>
        /// Gets or sets the upper tolerance.
        /// </summary>
        /// <value>The upper tolerance.</value>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The upper tolerance (optional).")]
        public WeightWithUnit UpperTolerance { get; set; }
    }
}
