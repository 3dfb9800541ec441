using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// Contains the parameters for the IWeighingService.SetPretareValue request.
    /// </summary>
    [MultilineDescription("Contains the parameters for the IWeighingService.SetPretareValue request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class SetPretareValueRequest : BaseRequest
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The pretare value.")]
        public decimal Value { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The pretare unit.")]
        public Unit Unit { get; set; }
    }
}
