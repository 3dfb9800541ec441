/*
 * Tag data that only marks its type as UnknownTag when constructed.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
    public class UnknownRfidTagData : RfidTagData
    {
        public UnknownRfidTagData()
        {
            RfidTagDataType = RfidTagDataType.UnknownTag;
        }
    }
}
