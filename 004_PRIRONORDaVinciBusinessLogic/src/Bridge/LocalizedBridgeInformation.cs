/*
 * Builds a snapshot of a bridge with translated device labels. Its internal devices are sorted
 * with DeviceTypeComparer and each is turned into a LocalizedDeviceInfo. The DLC board's version
 * and hardware id are read through LocalizedDeviceInfo's static helpers.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Bridge;

namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
    public class LocalizedBridgeInformation
    {
		private LocalizedBridgeInformation(IList<LocalizedDeviceInfo> internalDevicesList, string dlcVersion, string dlcHardwareId)
		{
			InternalDevicesList = internalDevicesList;
			DlcVersion = dlcVersion;
			DlcHardwareId = dlcHardwareId;
		}

		public string DlcVersion
		{
			get;
			private set;
		}

		public string DlcHardwareId
		{
			get;
			private set;
		}

		public IList<LocalizedDeviceInfo> InternalDevicesList
		{
			get;
			private set;
		}

		/// <summary>
		/// OrderBy is stable, so devices of the same type keep their input order. Because the
		/// comparer returns second minus first, the result runs from Undefined back to SyringePump,
		/// with types outside the comparer's list ahead of Undefined.
		/// </summary>
		public static LocalizedBridgeInformation CreateFromBridgeInfo(IBridgeInfo bridgeInfo)
        {
	        DeviceInfo dlcBoard = bridgeInfo.DlcDeviceInfo;
		    List<DeviceInfo> orderedInternalDevicesList =
			    bridgeInfo.InternalDevicesInfo.OrderBy((info) => info.DeviceType, new DeviceTypeComparer()).ToList();

		    var localizedInternalDevied = new List<LocalizedDeviceInfo>();
		    foreach (var device in orderedInternalDevicesList)
		    {
			    var locDev = LocalizedDeviceInfo.CreateLocalizedDeviceInfo(device);
				localizedInternalDevied.Add(locDev);
		    }

		    var internalDevicesList = localizedInternalDevied;
		    // A null DlcDeviceInfo or SoftwareInfo yields a version of "---" and a null hardware
		    // id.
		    string dlcVersion = LocalizedDeviceInfo.GetSoftwareVersion(dlcBoard);
		    string dlcHardwareId = LocalizedDeviceInfo.GetHardwareId(dlcBoard);
			LocalizedBridgeInformation information = new LocalizedBridgeInformation(internalDevicesList, dlcVersion, dlcHardwareId);
			return information;
        }
    }
}
