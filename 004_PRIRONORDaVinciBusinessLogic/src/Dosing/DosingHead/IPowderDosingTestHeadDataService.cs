namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Reads and writes the RFID data of powder dosing test heads (the heads used by the powder dosing routine test).
    /// </summary>
    public interface IPowderDosingTestHeadDataService : IPowderDosingHeadDataService
    {
    }
}
