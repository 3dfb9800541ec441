using System;
using PRIRONOR.DaVinci.BusinessLogic.Barcode;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Hands every barcode that the GUI's scanner input receives over to the business logic's
    /// barcode messenger, from construction until disposal.
    /// </summary>
    public class BarcodeScannerAdapter : IDisposable
    {
        private readonly IBarcodeMessenger _barcodeMessenger;
        private bool _disposed;

        public BarcodeScannerAdapter(IBarcodeMessenger barcodeMessenger)
        {
            if (barcodeMessenger == null)
            {
                throw new ArgumentNullException("barcodeMessenger");
            }

            _barcodeMessenger = barcodeMessenger;
            BarcodeScanner.BarcodeReceived += OnBarcodeReceived;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                BarcodeScanner.BarcodeReceived -= OnBarcodeReceived;
            }
        }

        private void OnBarcodeReceived(object sender, Spectra.XamlBridge.Bridge.BarcodeReceivedEventArgs e)
        {
            _barcodeMessenger.Transfer(e.Barcode);
        }
    }
}
