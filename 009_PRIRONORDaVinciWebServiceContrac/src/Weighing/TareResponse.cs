namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The response to the IWeighingService.Tare request.
    /// </summary>
    [MessageContract(
        WrapperNamespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The response to the IWeighingService.Tare request." })]
    public class TareResponse : TareZeroBaseResponse
    {
    }
}
