using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.GetTargetValueAndTolerances request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.GetTargetValueAndTolerances request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetTargetValueAndTolerancesResponse : BaseResponse
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the target weight.
        /// </summary>
        /// <value>The target weight.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The target weight.")]
        public MeasuredWeight TargetWeight { get; set; }
        
        /// <summary>
        /// Gets or sets the lower tolerance.
        /// </summary>
        /// <value>The lower tolerance.</value>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The lower tolerance.")]
        public MeasuredWeight LowerTolerance { get; set; }
        
        /// <summary>
        /// Gets or sets the upper tolerance.
        /// </summary>
        /// <value>The upper tolerance.</value>
        [MessageBodyMember(Order = 4)]
        [MultilineDescription("The upper tolerance.")]
        public MeasuredWeight UpperTolerance { get; set; }
        #endregion
    }
}
