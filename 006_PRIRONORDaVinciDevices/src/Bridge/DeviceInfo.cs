using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Bridge
{
    /// <summary>
    /// Represents the information about a device.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Converts the type of the device type to bridge type.
        /// </summary>
        public static BridgeType ConvertDeviceTypeToBridgeType(DeviceType deviceType)
        {
            // Only the three DLC device types map to a bridge type; every other device type yields
            // Unknown, which GetDesignation rejects with an exception.
            switch (deviceType)
            {
                case DeviceType.MagnusDlc:
                    {
                        return BridgeType.Magnus;
                    }
                case DeviceType.PreciousDlc:
                    {
                        return BridgeType.Precious;
                    }
                case DeviceType.ModulusDlc:
                    {
                        return BridgeType.Modulus;
                    }
                default:
                    {
                        return BridgeType.Unknown;
                    }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfo"/> class.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="softwareInfo">The software info.</param>
        /// <param name="serialNumber">The serial number.</param>
        public DeviceInfo(DeviceType deviceType, DeviceSoftwareInfo softwareInfo, String serialNumber)
        {
            DeviceType = deviceType;
            SoftwareInfo = softwareInfo;
            SerialNumber = serialNumber;
        }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public DeviceType DeviceType { get; private set; }

        /// <summary>
        /// Gets the software info.
        /// </summary>
        /// <value>The software info.</value>
        public DeviceSoftwareInfo SoftwareInfo { get; private set; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public String SerialNumber { get; private set; }
    }
}
