namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Usings
    
    using System;

    using PRIRONOR.Spectra.Communication.Serial;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    #endregion
    
    /// <summary>
    /// Describes information about a DLC device
    /// </summary>
    public class DlcInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Usb device description details</param>
        /// <param name="plugged"><c>true</c> if the device is detected as plugged, <c>false</c> if the device is detected as unplugged</param>
        /// <param name="port">The DLC port</param>
        public DlcInfoEventArgs(UsbDeviceChangedEventArgs args, bool plugged, ISerialPort port)
        {
            // Port may be passed by the caller for either a plug or an unplug; no check ties it to
            // Plugged.
            UsbDeviceChangedEventArgs = args;
            Plugged = plugged;
            Port = port;
        }

        /// <summary>
        /// Gets the value of the Usb device description details
        /// </summary>
        public UsbDeviceChangedEventArgs UsbDeviceChangedEventArgs { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the device is plugged
        /// </summary>
        public bool Plugged { get; private set; }

        /// <summary>
        /// DLC port
        /// </summary>
        public ISerialPort Port { get; private set; }
    }
}
