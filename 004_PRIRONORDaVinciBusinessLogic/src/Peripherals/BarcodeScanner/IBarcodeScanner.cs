/*
 * A USB barcode scanner whose only addition is a settable model.
 */
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner
{
    public interface IBarcodeScanner : IUsbPeripheral
    {
        BarcodeScannerModel Model { get; set; }
    }
}
