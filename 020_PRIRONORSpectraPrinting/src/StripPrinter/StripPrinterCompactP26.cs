/*
 * Sets up the P26 compact model: its constructor adds two incoming SICS descriptors and anchored
 * regular expressions for outgoing lines to the base class's lists, and Model reports P26.
 */
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public class StripPrinterCompactP26 : StripPrinterCompact
    {
        public StripPrinterCompactP26(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }

        public StripPrinterCompactP26(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
            IncomingSicsCommands.Add(new SicsCommandDescriptor("Z", 0));
            IncomingSicsCommands.Add(new SicsCommandDescriptor("XD4", "XD", 0));

            OutgoingCommands.Add(@"^DAT$");
            OutgoingCommands.Add(@"^TIM$");
            OutgoingCommands.Add(@"^Z A$");
            OutgoingCommands.Add(@"^Z I$");
            OutgoingCommands.Add(@"^Z +$");
            OutgoingCommands.Add(@"^Z -$");
            // XD4 S line: digits and dots, free text, two integers, a digits-and-hyphens field and
            // a final digit from 0 to 5, all space-separated.
            OutgoingCommands.Add(@"^XD4 S [0-9.]+ .+ [0-9]+ [0-9]+ [0-9-]+ [0-5]$");
            OutgoingCommands.Add(@"^XD4 I$");
            OutgoingCommands.Add(@"^XD4 +$");
            OutgoingCommands.Add(@"^XD4 -$");
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P26; } }
    }
}
