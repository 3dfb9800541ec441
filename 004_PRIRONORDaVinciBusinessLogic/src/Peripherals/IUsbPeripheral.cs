/*
 * A peripheral identified by USB vendor id, product id and serial number.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface IUsbPeripheral : IPeripheral
    {
        int VendorId { get; }

        int ProductId { get; }

        string SerialNumber { get; }
    }
}
