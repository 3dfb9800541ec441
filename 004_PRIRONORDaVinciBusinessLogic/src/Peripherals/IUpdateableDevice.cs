/*
 * A device whose software can be updated. It reports its serial number, type, version and software
 * status, raises connection and update progress events, and tells whether the update is optional.
 */
using System;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface IUpdateableDevice
    {
        event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> ConnectionStateChanged;
        string SerialNumber { get; }
        string DeviceTypeName { get; }
        string DeviceVersion { get; }
        DeviceSoftwareStatus SoftwareStatus { get; }

        /// <summary>
        /// Update returns nothing; progress is reported through UpdateProgressChanged.
        /// </summary>
        void Update();

        event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged;

        bool IsSoftwareUpdateOptional { get; }
    }
}
