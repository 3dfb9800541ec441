namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Usings
    
    using System;

    using PRIRONOR.Spectra.OperatingSystemInterface;

    #endregion
    
    /// <summary>
    /// Describes information about a device that is not supported on the computer
    /// </summary>
    public class UnsupportedDeviceInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Usb device description details</param>
        /// <param name="plugged"><c>true</c> if the device is detected as plugged, <c>false</c> if the device is detected as unplugged</param>
        public UnsupportedDeviceInfoEventArgs(UsbDeviceChangedEventArgs args, bool plugged)
        {
            // The USB details are kept as received so handlers can inspect the unsupported
            // device's identity.
            UsbDeviceChangedEventArgs = args;
            Plugged = plugged;
        }

        /// <summary>
        /// Gets the value of the Usb device description details
        /// </summary>
        public UsbDeviceChangedEventArgs UsbDeviceChangedEventArgs { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the device is plugged
        /// </summary>
        public bool Plugged { get; private set; }
    }
}
