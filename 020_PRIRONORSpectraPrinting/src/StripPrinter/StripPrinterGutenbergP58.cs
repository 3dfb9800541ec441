/*
 * Sets up the P58 Gutenberg model: it registers T, TA and A02 as incoming SICS descriptors with
 * matching outgoing patterns, and reports the same EPL2 capabilities as P56.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.Printing.StripPrinter.Label;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterGutenbergP58 : StripPrinterGutenberg
    {
        public StripPrinterGutenbergP58(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }

        public StripPrinterGutenbergP58(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
            IncomingSicsCommands.Add(new SicsCommandDescriptor("T", 1));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("TA", 1));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("A02", 3));

            // T S takes a number of digits and dots followed by any text, and TA A below has the
            // same shape.
            OutgoingCommands.Add(@"^T S [0-9.]+ .+$");
            OutgoingCommands.Add(@"^T I$");
            OutgoingCommands.Add(@"^T +$");
            OutgoingCommands.Add(@"^T -$");

            OutgoingCommands.Add(@"^TA A [0-9.]+ .+$");
            OutgoingCommands.Add(@"^TA I$");
            OutgoingCommands.Add(@"^TA L$");

            // Accepts A02 with A or B, an unsigned integer and one quoted string, which may be
            // empty.
            OutgoingCommands.Add(@"^A02 [AB] [0-9]+ "".*""$");
            OutgoingCommands.Add(@"^A02 I$");
            OutgoingCommands.Add(@"^A02 L$");
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P58; } }
        public override StripPrinterCapabilities Capabilities => new StripPrinterCapabilities(PrinterControlLanguages.Epl2, true, 432, 18, 24);
    }
}
