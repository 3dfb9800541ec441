using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// Contains the parameters for the IWeighingTaskService.SetUnit request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingTaskService.SetUnit request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetUnitRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the display unit.
        /// </summary>
        /// <value>The display unit.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The display unit.")]
        public Unit? DisplayUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the info unit is enabled.
        /// </summary>
        /// <value><c>true</c> if the info unit is enabled; otherwise, <c>false</c>.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("A value indicating whether the info unit is enabled.")]
        public bool? IsInfoUnitEnabled { get; set; }

        /// <summary>
        /// Gets or sets the info unit.
        /// </summary>
        /// <value>The info unit.</value>
        [MessageBodyMember(Order = 3)]
        [MultilineDescription("The info unit.")]
        public Unit? InfoUnit { get; set; }
    }
}
