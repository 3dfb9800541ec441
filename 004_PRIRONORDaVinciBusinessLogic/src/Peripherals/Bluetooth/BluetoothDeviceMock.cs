/*
 * Holds settable state for a simulated remote device and converts it either to a
 * DaVinciBluetoothRemoteDevice, built from name and address only, or to a scan result item.
 */
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public class BluetoothDeviceMock
    {
        public string RemoteDeviceName { get; set; }

        public string RemoteDeviceAddress { get; set; }

        public bool IsRemoteDeviceAvailable { get; set; }

        public bool IsRemoteDevicePaired { get; set; }

        public bool IsRemoteDevicePairable { get; set; }

        public BluetoothVirtualPortMock VirtualSerialPort { get; set; }

        public StripPrinterModel SelectedDeviceModel { get; set; }

        public DaVinciBluetoothRemoteDevice ToBluetoothRemoteDevice()
        {
            return DaVinciBluetoothRemoteDevice.Create(RemoteDeviceName, RemoteDeviceAddress);
        }

        /// <summary>
        /// Each call builds a new remote device and copies the paired and available flags.
        /// Pairable, the virtual port and the selected model are not carried over.
        /// </summary>
        public BluetoothScanResultItem ToScanResultItem()
        {
            var item = new BluetoothScanResultItem(ToBluetoothRemoteDevice());
            item.IsPaired = IsRemoteDevicePaired;
            item.IsAvailable = IsRemoteDeviceAvailable;

            return item;
        }
    }
}
