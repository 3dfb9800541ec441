/*
 * Kinds of USB device: FTDI device, scanner, or general device.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    public enum UsbDeviceType
    {
        FtdiDevice,
        Scanner,
        GeneralDevice
    }
}
