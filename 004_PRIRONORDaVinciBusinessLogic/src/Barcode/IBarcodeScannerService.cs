/*
 * Contract that publishes received barcodes through the BarcodeReceived event.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Barcode
{
    public interface IBarcodeScannerService
    {
        event EventHandler<BarcodeReceivedEventArgs> BarcodeReceived;
    }
}
