/*
 * Immutable record of one USB device's identifiers: an id string, numeric vendor and product ids,
 * and a serial number. DigitalOutputDevice passes all four to RequestGpioControl and uses DeviceId
 * as its own id. The values are stored exactly as given, with no validation.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public class UsbDeviceDescriptor
    {
        private readonly string _deviceId;
        private readonly int _productId;
        private readonly string _serialNumber;
        private readonly int _vendorId;

        public UsbDeviceDescriptor(string deviceId, int vendorId, int productId, string serialNumber)
        {
            _deviceId = deviceId;
            _vendorId = vendorId;
            _productId = productId;
            _serialNumber = serialNumber;
        }

        public string DeviceId
        {
            get { return _deviceId; }
        }

        public int VendorId
        {
            get { return _vendorId; }
        }

        public int ProductId
        {
            get { return _productId; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
        }
    }
}
