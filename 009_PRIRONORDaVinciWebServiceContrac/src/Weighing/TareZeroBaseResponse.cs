namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The base implementation of the tare and zero response.
    /// </summary>
    [MultilineDescription(
        Lines = new[] { "The base implementation of the tare and zero response." })]
    [MessageContract(
        WrapperNamespace = ServiceContractConstants.Namespace)]
    public class TareZeroBaseResponse : BaseResponse
    {
        /// <summary>
        ///     Gets or sets the error state.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The error state." })]
        [MessageBodyMember(
            Order = 2)]
        public TareZeroError? ErrorState { get; set; }
    }
}
