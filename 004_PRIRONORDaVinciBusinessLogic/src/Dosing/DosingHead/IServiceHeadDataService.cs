namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Reads the RFID data of service heads.
    /// </summary>
    public interface IServiceHeadDataService : IDosingHeadDataService, IDosingHeadDataEventSource
    {
    }
}
