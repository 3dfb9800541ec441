/*
 * Marks tag data as coming from an empty tag through its type value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class EmptyRfidTagData : RfidTagData
	{
		public EmptyRfidTagData()
		{
			RfidTagDataType = RfidTagDataType.EmptyTag;
		}
	}
}
