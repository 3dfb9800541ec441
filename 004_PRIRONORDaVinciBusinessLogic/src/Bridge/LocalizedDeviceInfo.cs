/*
 * Holds one device's translated label, software version and hardware id, built only through
 * CreateLocalizedDeviceInfo; the public static getters also serve LocalizedBridgeInformation for
 * the DLC board.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Bridge;

namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
	public class LocalizedDeviceInfo
    {
		public string Label { get; set; }

		public string Version { get; set; }

		public string HardwareId { get; set; }

		private LocalizedDeviceInfo(string label, string version, string hardwareId)
		{
			Label = label;
			Version = version;
			HardwareId = hardwareId;
		}

		public static LocalizedDeviceInfo CreateLocalizedDeviceInfo(DeviceInfo internalDevice)
	    {
		    string label = GetDeviceName(internalDevice);
		    string version = GetSoftwareVersion(internalDevice);
		    string hardwareId = GetHardwareId(internalDevice);
		    var localizedDeviceInfo = new LocalizedDeviceInfo(label, version, hardwareId);
		    return localizedDeviceInfo;
	    }

		/// <summary>
		/// Returns null when the device or its SoftwareInfo is missing, whereas GetSoftwareVersion
		/// falls back to "---".
		/// </summary>
		public static string GetHardwareId(DeviceInfo deviceInfo)
		{
			if (deviceInfo == null || deviceInfo.SoftwareInfo == null)
			{
				return null;
			}

			return deviceInfo.SoftwareInfo.HardwareId;
		}

		public static string GetSoftwareVersion(DeviceInfo deviceInfo)
		{
			if (deviceInfo == null || deviceInfo.SoftwareInfo == null)
			{
				return "---";
			}

			return deviceInfo.SoftwareInfo.Version;
		}

		/// <summary>
		/// A null device gives the same "---" placeholder as a missing version; otherwise the label
		/// is the translated DeviceType.
		/// </summary>
		private static string GetDeviceName(DeviceInfo deviceInfo)
		{
			if (deviceInfo == null)
			{
				return "---";
			}

			return ValueTranslator.TranslateEnum(deviceInfo.DeviceType);
		}
	}
}
