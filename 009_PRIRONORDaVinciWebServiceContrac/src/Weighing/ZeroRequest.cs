namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     Contains the parameters for the IWeighingService.Zero request.
    /// </summary>
    [MessageContract(
        WrapperNamespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "Contains the parameters for the IWeighingService.Zero request." })]
    public class ZeroRequest : BaseRequest
    {
        /// <summary>
        ///     Gets or sets a value indicating whether to zero immediately.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Zeroes immediately if set to 'true'." })]
        [MessageBodyMember(
            Order = 1)]
        public bool? ZeroImmediately { get; set; }
    }
}
