/*
 * Sets up the P28 compact model: it registers the same commands as P26 plus SI, with matching S
 * patterns for outgoing lines, and Model reports P28.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterCompactP28 : StripPrinterCompact
    {
        public StripPrinterCompactP28(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }

        public StripPrinterCompactP28(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
            IncomingSicsCommands.Add(new SicsCommandDescriptor("SI", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("Z", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD4", "XD", 0));

            // Each pattern is anchored with ^ and $, so a line must match in full, not merely
            // contain the text.
            OutgoingCommands.Add(@"^DAT$");
            OutgoingCommands.Add(@"^TIM$");
            // Accepts S followed by S or D, then a number made of digits and dots, then any text
            // to the end of the line.
            OutgoingCommands.Add(@"^S [SD] [0-9.]+ .+$");
            OutgoingCommands.Add(@"^S I$");
            OutgoingCommands.Add(@"^S +$");
            OutgoingCommands.Add(@"^S -$");
            OutgoingCommands.Add(@"^Z A$");
            OutgoingCommands.Add(@"^Z I$");
            OutgoingCommands.Add(@"^Z +$");
            OutgoingCommands.Add(@"^Z -$");
            OutgoingCommands.Add(@"^XD4 S [0-9.]+ .+ [0-9]+ [0-9]+ [0-9-]+ [0-5]$");
            OutgoingCommands.Add(@"^XD4 I$");
            OutgoingCommands.Add(@"^XD4 +$");
            OutgoingCommands.Add(@"^XD4 -$");
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P28; } }
    }
}
