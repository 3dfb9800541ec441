namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Usings
    
    using System;

    using PRIRONOR.Spectra.OperatingSystemInterface;

    #endregion
    
    /// <summary>
    /// Describes information about a Production Adapter that is plugged or unplugged on the computer
    /// </summary>
    public class ProductionAdapterDeviceInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="args">Usb device description details</param>
        /// <param name="plugged"><c>true</c> if the device is detected as plugged, <c>false</c> if the device is detected as unplugged</param>
        /// <param name="portName">The name of the port where the Production Adapter is detected</param>
        public ProductionAdapterDeviceInfoEventArgs(UsbDeviceChangedEventArgs args, bool plugged, string portName)
        {
            // PortName is stored alongside the USB details because handlers need the port to reach
            // the adapter.
            UsbDeviceChangedEventArgs = args;
            Plugged = plugged;
            PortName = portName;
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
        /// Gets the port name where the device is plugged
        /// </summary>
        public string PortName { get; private set; }
    }
}
