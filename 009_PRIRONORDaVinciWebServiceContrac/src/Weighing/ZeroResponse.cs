namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The response to the IWeighingService.Zero request.
    /// </summary>
    [MessageContract(
        WrapperNamespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The response to the IWeighingService.Zero request." })]
    public class ZeroResponse : TareZeroBaseResponse
    {
    }
}
