using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Provides the barcode that has been received.
    /// </summary>
    public class BarcodeReceivedEventArgs : EventArgs
    {
        public BarcodeReceivedEventArgs(string barcode)
        {
            Barcode = barcode;
        }

        /// <summary>
        /// The received barcode.
        /// </summary>
        public string Barcode { get; private set; }
    }
}
