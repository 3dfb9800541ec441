using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    // P25 is the variant of the P26 ticket printer without the "IncomingSicsCommands.Add" function programmed.
    public class StripPrinterCompactP25 : StripPrinterCompact
    {
        public StripPrinterCompactP25(IPrintQueue printQueue)
            : this(printQueue, null)
        {
        }
        /// <summary>
        /// This model registers no incoming or outgoing commands of its own, so any it has come
        /// only from the base constructor.
        /// </summary>
        public StripPrinterCompactP25(IPrintQueue printQueue, IWorker worker)
            : base(printQueue, worker)
        {
        }

        public override StripPrinterModel Model { get { return StripPrinterModel.P25; } }
    }
}
