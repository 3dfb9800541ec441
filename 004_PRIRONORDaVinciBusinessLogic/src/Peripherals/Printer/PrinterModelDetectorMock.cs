/*
 * Answers printer model detection from a list of simulated Bluetooth devices, not from the port
 * itself. SetRemoteDevices supplies the list. DetectModel returns the selected model of the device
 * whose virtual serial port is the given port.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    public class PrinterModelDetectorMock : IPrinterModelDetector
    {
        private IEnumerable<BluetoothDeviceMock> _remoteDevices;

        public StripPrinterModel DetectModel(ISerialPort port, int timeout)
        {
            var mock = TryGetMock(port);
            if (mock == null)
            {
                // If no device list was set, or no device matches the port, the enum's default
                // value is returned.
                return default(StripPrinterModel);
            }
            return mock.SelectedDeviceModel;
        }

        public void SetRemoteDevices(IEnumerable<BluetoothDeviceMock> remoteDevices)
        {
            _remoteDevices = remoteDevices;
        }

        private BluetoothDeviceMock TryGetMock(ISerialPort port)
        {
            if (_remoteDevices != null)
            {
                // The interface-typed comparison matches by reference, so only the exact port
                // object of a device counts.
                return _remoteDevices.FirstOrDefault(mock => mock.VirtualSerialPort == port);
            }
            return null;
        }
    }
}
