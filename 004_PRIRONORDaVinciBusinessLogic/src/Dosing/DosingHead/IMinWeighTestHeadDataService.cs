namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Reads the RFID data of minimum weight test heads.
    /// </summary>
    public interface IMinWeighTestHeadDataService : IDosingHeadDataService, IDosingHeadDataEventSource
    {
    }
}
