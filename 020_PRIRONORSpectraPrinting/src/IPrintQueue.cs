using System;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.Printing
{
    /// <summary>
    /// Runs print tasks one after the other, each as a job that can be watched and canceled.
    /// </summary>
    public interface IPrintQueue : IDisposable
    {
        IPrintJob<TPrinter> AddJob<TPrinter>(IPrintTask<TPrinter> task);

        /// <summary>
        /// The jobs that have not finished yet, in the order they were added.
        /// </summary>
        IEnumerable<IPrintJob> QueuedPrintJobs { get; }
    }
}
