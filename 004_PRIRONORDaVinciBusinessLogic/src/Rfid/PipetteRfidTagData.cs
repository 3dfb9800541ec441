/*
 * Marks tag data as coming from a pipette tag through its type value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
	public class PipetteRfidTagData : RfidTagData
	{
		public PipetteRfidTagData()
		{
			RfidTagDataType = RfidTagDataType.PipetteTag;
		}
	}
}
