using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// This class defines additional information regarding changes to USB devices.
    /// </summary>
    public class UsbDeviceChangedEventArgs : DeviceChangedEventArgs
    {
        #region Fields

        /// <summary>
        /// friendly name(empty if not defined)
        /// </summary>
        private readonly string _friendlyName;

        /// <summary>
        /// defined vendor id (zero if not defined)
        /// </summary>
        private readonly int _vendorId;

        /// <summary>
        /// defined product id (zero if not defined)
        /// </summary>
        private readonly int _productId;

        /// <summary>
        /// serial number (empty if not defined)
        /// </summary>
        private readonly string _serialNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbDeviceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceClass">Name of the device class.</param>
        /// <param name="deviceAttached">if set to <see langword="true"/> [device attached].</param>
        public UsbDeviceChangedEventArgs(string deviceName, Guid deviceClass, bool deviceAttached)
            : base(deviceName, deviceClass, deviceAttached)
        {
            // This constructor uses empty strings instead of null for the unknown string fields;
            // the ids keep their default of zero.
            this._friendlyName = string.Empty;
            this._serialNumber = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbDeviceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="friendlyName">The friendly name.</param>
        /// <param name="deviceClass">The device class.</param>
        /// <param name="deviceAttached">if set to <c>true</c> [device attached].</param>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        public UsbDeviceChangedEventArgs(
            string deviceName, string friendlyName, Guid deviceClass, bool deviceAttached, int vendorId, int productId, string serialNumber)
            : base(deviceName, deviceClass, deviceAttached)
        {
            // The values are stored as given; this constructor does not turn null into empty, so
            // the "empty if not defined" rule holds only if callers pass empty strings.
            this._friendlyName = friendlyName;

            this._vendorId = vendorId;
            this._productId = productId;
            this._serialNumber = serialNumber;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the friendly name of the USB device.
        /// </summary>
        /// <value>The friendly name.</value>
        public string FriendlyName
        {
            get { return this._friendlyName; }
        }

        /// <summary>
        /// Gets the USB device vendor code.
        /// </summary>
        /// <value>The vendor id.</value>
        public int VendorId
        {
            get { return this._vendorId; }
        }

        /// <summary>
        /// Gets the USB device product code.
        /// </summary>
        /// <value>The product id.</value>
        public int ProductId
        {
            get { return this._productId; }
        }

        /// <summary>
        /// Gets the USB device serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber
        {
            get { return this._serialNumber; }
        }
        #endregion
    }
}
