/*
 * Holds an immutable record of one device configuration property: its numeric id, its decimal
 * value and a description, all set once by the constructor.
 */
namespace PRIRONOR.DaVinci.Devices.Engineering
{
	public class DeviceConfigurationData
	{
		public ushort PropertyId { get; private set; }

		public decimal Value { get; private set; }

		public string Description { get; private set; }

		public DeviceConfigurationData(ushort propertyId, decimal value, string description)
		{
			PropertyId = propertyId;
			Value = value;
			Description = description;
		}
	}
}
