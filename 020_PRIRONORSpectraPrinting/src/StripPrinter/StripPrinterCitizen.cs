/*
 * Gives Citizen strip printers their text and label jobs and sets them to the IBM 850 code page,
 * the only one IsCodePageSupported accepts. Both tasks receive the printer's current code page and
 * its ReplaceSpecialCharacters function when they are created. A later code page change therefore
 * affects only jobs created afterwards.
 */
using System.Collections.Concurrent;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing.StripPrinter.Label;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public abstract class StripPrinterCitizen : Printing.StripPrinter.StripPrinter
    {
        protected StripPrinterCitizen(IPrintQueue printQueue) : base(printQueue)
        {
            CodePage = StripPrinterCodePage.Ibm850;
        }

        protected override IPrintTask<IStripPrinter> CreateTextLinesPrintTask(BlockingCollection<string> lines)
        {
            return new TextLinesPrintTask(this, lines, CodePage, ReplaceSpecialCharacters);
        }

        public override StripPrinterFamily Family
        {
            get { return StripPrinterFamily.Citizen; }
        }

        public override StripPrinterCapabilities Capabilities
        {
            get
            {
                // A new capabilities object is built on every read, declaring CLP as the control
                // language.
                return new StripPrinterCapabilities(PrinterControlLanguages.Clp, false);
            }
        }

        public override bool IsCodePageSupported(StripPrinterCodePage codePage)
        {
            switch (codePage)
            {
                case StripPrinterCodePage.Ibm850:
                    return true;
                default:
                    return false;
            }
        }
        protected override IPrintTask<IStripPrinter> CreateLabelPrintTask(string code)
        {
            return new LabelPrintTaskCitizen(this, code, CodePage, ReplaceSpecialCharacters);
        }
    }
}
