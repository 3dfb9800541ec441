using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    /// <summary>
    /// Contains peripheral device information.
    /// </summary>
    public class PluggedDeviceInfo
    {
        /// <summary>
        /// Gets the id of the device.
        /// </summary>
        /// <value>The id of the device.</value>
        public string DeviceId { get; private set; }

        /// <summary>
        /// Gets or sets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public UsbDeviceType DeviceType { get; private set; }

        /// <summary>
        /// Gets or sets the name of the port.
        /// </summary>
        /// <value>The name of the port.</value>
        public string PortName { get; private set; }
        
        /// <summary>
        /// Gets or sets the ftdi device.
        /// </summary>
        /// <value>The ftdi device.</value>
        public FtdiDevicePluggedEventArgs FtdiDevice { get; set; }

        /// <summary>
        /// Gets or sets the supported device.
        /// </summary>
        /// <value>The supported device.</value>
        public IPeripheral SupportedDevice { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PluggedDeviceInfo" /> class.
        /// </summary>
        /// <param name="deviceId">DeviceId</param>
        /// <param name="portName">The name of the port.</param>
        /// <param name="deviceType">Type of the device.</param>
        public PluggedDeviceInfo(string deviceId, string portName, UsbDeviceType deviceType)
        {
            // Id, port and type are set only here and cannot change afterwards. FtdiDevice and
            // SupportedDevice have public setters and stay null until a caller assigns them, so
            // readers must allow for null.
            DeviceId = deviceId;
            // portName is stored unchecked and may be null or empty.
            PortName = portName;
            DeviceType = deviceType;
        }
    }
}
