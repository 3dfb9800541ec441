/*
 * USB vendor ids in hexadecimal, with Unknown as 0.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public enum UsbVendorId
    {
        Unknown = 0,
        Ftdi = 0x0403,
        PRIRONOR = 0x0EB8,
        PscScanning = 0x05F9,
        Citizen = 0x1D90,
    }
}
