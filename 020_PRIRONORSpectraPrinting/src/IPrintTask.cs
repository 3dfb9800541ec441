namespace PRIRONOR.Spectra.Printing
{
    /// <summary>
    /// The work of one print job, run by the queue's worker.
    /// </summary>
    public interface IPrintTask
    {
        object Printer { get; }

        PrintTaskResult Execute(IPrintTaskControl printTaskControl);
    }

    public interface IPrintTask<TPrinter> : IPrintTask
    {
        new TPrinter Printer { get; }
    }

    /// <summary>
    /// Handed to a running print task: it reports progress and is asked to stop.
    /// </summary>
    public interface IPrintTaskControl
    {
        bool IsStopRequested { get; }

        void NotifyProgress(int numberOfItems, int numberOfItemsPrinted);
    }
}
