using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The response to the IWeighingTaskService.GetListOfMethods request.
    /// </summary>
    [MultilineDescription("The response to the IWeighingTaskService.GetListOfMethods request.")]
    [MessageContract(WrapperNamespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class GetListOfMethodsResponse : BaseResponse
    {
        #region messagebody parts

        /// <summary>
        /// Gets or sets the methods.
        /// </summary>
        /// <value>The methods.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The configured methods.")]
        public MethodDescription[] Methods { get; set; }

        #endregion
    }
}
