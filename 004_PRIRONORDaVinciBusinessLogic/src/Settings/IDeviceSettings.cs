using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Represents the settings group _general_/_devicesettings_.
    /// </summary>
    public interface IDeviceSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary> Determines if the DLC (dispenser) is configured.</summary>
        /// <value><c>true</c> if DLC is configured, otherwise <c>false</c>.</value>
        bool DlcConfigured { get; }

        /// <summary>
        /// Gets the DLC serial com port.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "ComPort")]
        string DlcSerialComPort { get; }

        /// <summary>
        /// Gets or sets the Feeder virtual com port.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "ComPort")]
        string FeederVirtualComPort { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is dlc heartbeat enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is dlc heartbeat enabled; otherwise, <c>false</c>.</value>
        bool DlcHeartbeatEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether [balance firmwarestart update allowed].
        /// </summary>
        /// <value><c>true</c> if [balance firmwarestart update enabled]; otherwise, <c>false</c>.</value>
        bool BridgeFirmwareUpdateEnabled { get; }

        /// <summary>
        /// Determines if the bridge can be restarted (powercycled) by turning off power and on again.
        /// </summary>
        /// <value><c>true</c> if the bridge can be restarted; otherwise, <c>false</c>.</value>
        bool DlcRestartEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the terminal should be restarted only.
        /// </summary>
        /// <value> <c>true</c> Restart bridge and terminal, <c>false</c> Restart terminal only.</value>
        bool RestartTerminalOnly { get; set; }

        /// <summary>
        /// Read-only list of COM ports that the peripheral manager ignores, held in one string.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "ComPorts")]
        string PeripheralManagerIgnoreComPorts { get; }
    }
}
