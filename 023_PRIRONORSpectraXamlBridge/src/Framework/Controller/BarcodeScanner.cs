using PRIRONOR.Spectra.XamlBridge.Bridge;
using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Controller
{
    /// <summary>
    /// Bridge to the BarcodeScanner.
    /// This class is fully static.
    /// </summary>
    public static class BarcodeScanner
    {
        /// <summary>
        /// Event thrown when a scan occurred.
        /// </summary>
        public static event EventHandler<BarcodeReceivedEventArgs> BarcodeReceived
        {
            add
            {
                // Handlers are stored on the shared data binding bridge, not here, so a subscriber
                // stays attached until removed with the same delegate instance.
                BridgeRoot.DataBindingBridge.BarcodeReceived += value;
            }
            remove
            {
                BridgeRoot.DataBindingBridge.BarcodeReceived -= value;
            }
        }

        /// <summary>
        /// Time in millisecond. It is the time interval that separate each key.
        /// This is the minimum time required for the controller to distinguish things that are really coming from a scan.
        /// Recommended value is 10 milliseconds.
        /// </summary>
        public static int TimeDelta
        {
            // The value is kept on the bridge, so every reader of TimeDelta sees the last value
            // set by anyone.
            get { return BridgeRoot.DataBindingBridge.BarcodeScannerTimeDelta; }
            set { BridgeRoot.DataBindingBridge.BarcodeScannerTimeDelta = value; }
        }
    }
}
