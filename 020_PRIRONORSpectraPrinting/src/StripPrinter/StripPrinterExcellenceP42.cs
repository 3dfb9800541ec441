/*
 * Sets up the P42 excellence model, adding no commands and passing a null worker straight to the
 * base constructor.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterExcellenceP42 : StripPrinterExcellence
    {
        public StripPrinterExcellenceP42(IPrintQueue printQueue)
            : base(printQueue, null)
        {
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P42; } }
    }
}
