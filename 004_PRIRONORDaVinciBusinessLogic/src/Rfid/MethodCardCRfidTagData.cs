/*
 * Marks tag data as coming from a method card tag through its type value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class MethodCardCRfidTagData : RfidTagData
	{
		public MethodCardCRfidTagData()
		{
			RfidTagDataType = RfidTagDataType.MethodCardTag;
		}
	}
}
