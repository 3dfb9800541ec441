namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Usings
    
    using System;

    using PRIRONOR.Spectra.OperatingSystemInterface;

    #endregion
    
    /// <summary>
    /// Describes information about a FTDI device that is plugged
    /// </summary>
    public class FtdiDevicePluggedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Usb device description details</param>
        /// <param name="deviceType">The type of device</param>
        public FtdiDevicePluggedEventArgs(UsbDeviceChangedEventArgs args, FtdiDevice deviceType)
        {
            // DeviceType records which FTDI device kind was recognized for the plugged USB device.
            UsbDeviceChangedEventArgs = args;
            DeviceType = deviceType;
        }

        /// <summary>
        /// Gets the value of the Usb device description details
        /// </summary>
        public UsbDeviceChangedEventArgs UsbDeviceChangedEventArgs { get; private set; }

        /// <summary>
        /// Gets the type of device
        /// </summary>
        public FtdiDevice DeviceType { get; private set; }
    }
}
