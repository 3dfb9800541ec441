/*
 * Supplies the translated scanner model to the shared peripheral header; the scanner interface is
 * resolved once, in the constructor.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class BarcodeScannerReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IBarcodeScanner _barcodeScanner;

        public BarcodeScannerReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            // The as-cast yields null when the peripheral is not an IBarcodeScanner, and that
            // result goes to ParameterHelper.ThrowIfNull under the name peripheral.
            _barcodeScanner = peripheral as IBarcodeScanner;
            ParameterHelper.ThrowIfNull(_barcodeScanner, "peripheral");
        }

        public override bool IsModelAvailable
        {
            get { return true; }
        }
        public override string Model
        {
            get
            {
                return ValueTranslator.TranslateEnum(_barcodeScanner.Model);
            }
        }
    }
}
