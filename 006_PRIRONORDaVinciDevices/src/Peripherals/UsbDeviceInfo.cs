namespace PRIRONOR.DaVinci.Devices.Peripherals
{
    #region Using directives

    using System;

    #endregion

    /// <summary>
    /// Immutable snapshot of a USB device; equality ignores IsAttached and FtdiDeviceType, so plug
    /// and unplug records of the same device compare equal.
    /// </summary>
    public class UsbDeviceInfo
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbDeviceInfo"/> class.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="friendlyName">Name of the friendly.</param>
        /// <param name="deviceClass">The device class.</param>
        /// <param name="deviceAttached">if set to <c>true</c> [device attached].</param>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="ftdiDeviceType">Ftdi device type.</param>
        public UsbDeviceInfo(string deviceName, string friendlyName, Guid deviceClass, bool deviceAttached, int vendorId, int productId, string serialNumber, FtdiDevice? ftdiDeviceType)
        {
            // All values are set once here; the private setters keep the instance unchanged
            // afterward, which keeps the hash stable in sets and dictionaries.
            DeviceName = deviceName;
            FriendlyName = friendlyName;
            DeviceClassGuid = deviceClass;
            IsAttached = deviceAttached;
            VendorId = vendorId;
            ProductId = productId;
            SerialNumber = serialNumber;
            FtdiDeviceType = ftdiDeviceType;
        }

        #endregion          

        /// <summary>
        /// Gets the name of the friendly.
        /// </summary>
        /// <value>The name of the friendly.</value>
        public string FriendlyName { get; private set; }

        /// <summary>
        /// Gets the product id.
        /// </summary>
        /// <value>The product id.</value>
        public int ProductId { get; private set; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// Gets the vendor id.
        /// </summary>
        /// <value>The vendor id.</value>
        public int VendorId { get; private set; }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is attached.
        /// </summary>
        /// <value><c>true</c> if this instance is attached; otherwise, <c>false</c>.</value>
        public bool IsAttached { get; private set; }

        /// <summary>
        /// Gets the device class.
        /// </summary>
        /// <value>The device class.</value>
        public Guid DeviceClassGuid { get; private set; }

        /// <summary>
        /// Gets the ftdi type.
        /// </summary>
        /// <value>The ftdi type.</value>
        public FtdiDevice? FtdiDeviceType { get; private set; }

        #region overriden methods

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        protected bool Equals(UsbDeviceInfo other)
        {
            // Callers must pass a non-null other; only the public Equals guards against null
            // before calling this.
            return string.Equals(FriendlyName, other.FriendlyName) && ProductId == other.ProductId && string.Equals(SerialNumber, other.SerialNumber) && VendorId == other.VendorId && string.Equals(DeviceName, other.DeviceName) && DeviceClassGuid.Equals(other.DeviceClassGuid);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            
            // Exact type match is required, so a subclass instance never equals a base instance
            // even with the same fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            
            return Equals((UsbDeviceInfo)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Multiplying by 397 overflows routinely; unchecked lets it wrap instead of throwing.
            unchecked
            {
                // Null strings contribute 0 so a device without a friendly name or serial number
                // still hashes.
                int hashCode = (FriendlyName != null ? FriendlyName.GetHashCode() : 0);
                // Each step is (hash * 397) XOR field; with hash 1 and ProductId 5 the result is
                // 397 ^ 5 = 392.
                hashCode = (hashCode * 397) ^ ProductId;
                hashCode = (hashCode * 397) ^ (SerialNumber != null ? SerialNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ VendorId;
                hashCode = (hashCode * 397) ^ (DeviceName != null ? DeviceName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DeviceClassGuid.GetHashCode();
                return hashCode;
            }
        }

        #endregion
    }
}
