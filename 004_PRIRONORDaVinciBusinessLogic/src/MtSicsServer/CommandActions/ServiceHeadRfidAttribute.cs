/*
 * Numbers the two service head RFID attributes: HeadId 0, HeadTypeName 1.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum ServiceHeadRfidAttribute
    {
        HeadId = 0,
        HeadTypeName = 1,
    }
}
