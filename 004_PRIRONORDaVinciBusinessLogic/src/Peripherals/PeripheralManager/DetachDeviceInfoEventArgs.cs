using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager {
    /// <summary>
    /// Event data for a device that has been detached, identified only by its serial number.
    /// </summary>
    public class DetachDeviceInfoEventArgs: EventArgs {
        /// <summary>
        /// Instantiate new Detach Device Info data object for data throw events.
        /// </summary>
        /// <param name="deviceSerialNumber"> The device serial number.</param>
        public DetachDeviceInfoEventArgs(string deviceSerialNumber) {
            // A null or empty serial number throws, so handlers always receive a usable key.
            DeviceSerialNumber = ParameterHelper.ThrowIfNullOrEmpty(deviceSerialNumber, "deviceSerialNumber");
        }

        public string DeviceSerialNumber { get; private set; }
    }
}
