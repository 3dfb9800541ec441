/*
 * An RFID reader that combines the reader device, USB RPC and USB peripheral interfaces, and adds
 * a byte device number, a model and a software version.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader
{
    public interface IRfidReaderPeripheral : IRfidReaderDevice, IUsbRpcPeripheral, IUsbPeripheral
    {
        byte DeviceNumber { get; }

        RfidReaderModel Model { get; }

        string SoftwareVersion { get; }
    }
}
