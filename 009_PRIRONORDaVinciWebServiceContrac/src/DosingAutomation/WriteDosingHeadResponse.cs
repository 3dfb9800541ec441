namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    /// The response to the IDosingAutomationService.WriteDosingHead request.
    /// </summary>
    [MultilineDescription("The response to the IDosingAutomationService.WriteDosingHead request.")]
    [MessageContract]
    public class WriteDosingHeadResponse : BaseResponse
    {
    }
}
