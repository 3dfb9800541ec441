namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Usings
    
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

    #endregion
    
    /// <summary>
    /// Describes information about a supported device that is unplugged on the computer
    /// </summary>
    public class SupportedDeviceUnpluggedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="peripheral">The device that is unplugged</param>
        public SupportedDeviceUnpluggedEventArgs(IPeripheral peripheral)
        {
            // Only the peripheral is carried; there is no attached flag because this event is for
            // removal.
            Peripheral = peripheral;
        }

        /// <summary>
        /// Gets the device
        /// </summary>
        public IPeripheral Peripheral { get; private set; }
    }
}
