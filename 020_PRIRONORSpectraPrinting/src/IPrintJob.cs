using System.ComponentModel;

namespace PRIRONOR.Spectra.Printing
{
    /// <summary>
    /// One queued run of a print task; raises PropertyChanged for JobStatus and progress.
    /// </summary>
    public interface IPrintJob : INotifyPropertyChanged
    {
        object Printer { get; }

        PrintJobStatus JobStatus { get; }

        bool IsFinished { get; }

        int NumberOfItems { get; }

        int NumberOfItemsPrinted { get; }

        IPrintJob Restart();

        void Cancel();

        /// <summary>
        /// Stops the job without cancelling it (e.g. the queue goes away or the printer's stop button).
        /// </summary>
        void Interrupt();

        IPrintQueue PrintQueue { get; }
    }

    public interface IPrintJob<TPrinter> : IPrintJob
    {
        new TPrinter Printer { get; }

        new IPrintJob<TPrinter> Restart();
    }

    /// <summary>
    /// The queue's view of its jobs.
    /// </summary>
    internal interface IPrintQueueJob : IPrintJob
    {
    }
}
