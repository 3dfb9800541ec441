namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Using Directives

    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

    #endregion

    /// <summary>
    /// Describes information about a supported device that is plugged on the computer
    /// </summary>
    public class PluggedDeviceInfoEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PluggedDeviceInfoEventArgs" /> class.
        /// </summary>
        /// <param name="device">The detected device.</param>
        /// <param name="isAttached"><c>true</c> if the device is detected as plugged, <c>false</c> if the device is detected as unplugged</param>
        public PluggedDeviceInfoEventArgs(IPeripheral device, bool isAttached)
        {
            // IsAttached distinguishes plug from unplug, so the same argument type serves both
            // notifications.
            Device = device;
            IsAttached = isAttached;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>The device.</value>
        public IPeripheral Device { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is plugged.
        /// </summary>
        /// <value><c>true</c> if this instance is plugged; otherwise, <c>false</c>.</value>
        public bool IsAttached { get; private set; }

        #endregion
    }
}
