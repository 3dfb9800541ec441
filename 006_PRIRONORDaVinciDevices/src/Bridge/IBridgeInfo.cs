/*
 * Describes the connected bridge: its type, serial number, DLC and internal device info, and
 * whether any sub-devices report outdated software. Initialize and Teardown bracket its use.
 */
namespace PRIRONOR.DaVinci.Devices.Bridge
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    public interface IBridgeInfo
    {
        BridgeType BridgeType { get; }

        DeviceInfo DlcDeviceInfo { get; }

        IList<DeviceInfo> InternalDevicesInfo { get; }

        string SerialNumber { get; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xsr")]
        bool IsXsrBridge { get; }

        bool HasSubDevicesWithOutdatedSoftwareStatus { get; }
        
        void Initialize();

        void Teardown();
    }
}
