/*
 * Wraps a peripheral that must implement IPrinter. It turns the printer's model, category, enabled
 * flag, end-of-line and character set into translated strings for PrinterReport, and adds the
 * strip-printer flag that PrinterReport passes to its nested Report.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class PrinterReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IPrinter _printer;

        public PrinterReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            _printer = peripheral as IPrinter;
            // Construction is rejected for peripherals that are not IPrinter, so every property
            // below reads _printer without its own check.
            ParameterHelper.ThrowIfNull(_printer, "peripheral");
        }

        public override bool IsModelAvailable
        {
            get { return true; }
        }

        public override string Model
        {
            get { return ValueTranslator.TranslateEnum(_printer.Model); }
        }

        public string PrinterCategory
        {
            get { return ValueTranslator.TranslateEnum(_printer.Category); }
        }

        public string ActivationState
        {
            get { return ValueTranslator.TranslateActivatedDeactivated(_printer.IsEnabled); }
        }

        public bool IsStripPrinterPeripheral
        {
            // The raw category enum is compared, not the translated string. The type is fully
            // qualified because this class's PrinterCategory property hides the enum type of the
            // same name.
            get { return _printer.Category == PRIRONOR.DaVinci.Database.PrinterCategory.StripPrinter; }
        }

        public string EndOfLine
        {
            // The explicit cast to IEndOfLineConfiguration throws InvalidCastException if the
            // printer does not implement that interface.
            get { return ValueTranslator.TranslateEnum(((IEndOfLineConfiguration)_printer).EndOfLine); }
        }

        public string CharacterSet
        {
            get { return ValueTranslator.TranslateEnum(_printer.CharacterSet); }
        }
    }
}
