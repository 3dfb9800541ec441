namespace PRIRONOR.DaVinci.Devices.Peripherals {
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Delegate to determine the device type.
    /// </summary>
    /// <param name="args">
    /// Information object that is sent by operating system to indicate 
    /// that the state of the collection of connected usb devices has changed.
    /// </param>
    /// <param name="deviceType">
    /// FtdiDevice device type.
    /// </param>
    /// <returns>
    /// The peripheral for the determined device.
    /// </returns>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public delegate IPeripheral FtdiDeviceDeterminedCallbackDelegate(UsbDeviceChangedEventArgs args, FtdiDevice deviceType);
}
