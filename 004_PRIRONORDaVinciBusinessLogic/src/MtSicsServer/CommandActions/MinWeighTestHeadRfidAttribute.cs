/*
 * Numbers the two min weigh test head RFID attributes: HeadId 0, HeadTypeName 1.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum MinWeighTestHeadRfidAttribute
    {
        HeadId = 0,
        HeadTypeName = 1
    }
}
