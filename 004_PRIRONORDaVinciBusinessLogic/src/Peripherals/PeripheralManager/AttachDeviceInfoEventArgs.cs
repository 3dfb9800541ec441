using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager {
    /// <summary>
    /// Event data for an updateable device that has been attached; both values are required.
    /// </summary>
    public class AttachDeviceInfoEventArgs: EventArgs {
        /// <summary>
        /// Instantiate new Attach Device Info data object for data throw events.
        /// </summary>
        /// <param name="updateableDevice">The updateable device when updater is attached.</param>
        /// <param name="deviceSerialNumber">The device serial number.</param>
        public AttachDeviceInfoEventArgs(IUpdateableDevice updateableDevice, string deviceSerialNumber) {
            UpdateableDevice = ParameterHelper.ThrowIfNull(updateableDevice, "updateableDevice");
            // Throws when the serial number is null or empty, so handlers can always rely on
            // having one.
            DeviceSerialNumber = ParameterHelper.ThrowIfNullOrEmpty(deviceSerialNumber, "deviceSerialNumber");
        }
        public IUpdateableDevice UpdateableDevice { get; private set; }

        public string DeviceSerialNumber { get; private set; }
    }
}
