using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Object used to pass a barcode to any modules which can process such barcodes.
    /// </summary>
    public class ProcessBarcodeEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProcessBarcodeEventArgs(string barcode)
        {
            // A barcode that is null or empty is rejected here, so handlers can rely on Barcode
            // holding text; IsProcessed starts false until a handler sets it.
            Barcode = ParameterHelper.ThrowIfNullOrEmpty(barcode, "barcode");
        }

        /// <summary>
        /// Barcode to be processed.
        /// </summary>
        public string Barcode { get; private set; }

        /// <summary>
        /// Flag is set to true if a module processed the barcode.
        /// </summary>
        public bool IsProcessed { get; set; }
    }
}
