/*
 * Keeps a list of print jobs that have been added but have not yet reported being finished, and
 * runs each one on an injected worker. AddJob adds a job and schedules its Execute call in one
 * locked step. A job leaves the list when its PropertyChanged event shows IsFinished.
 * QueuedPrintJobs hands out a copy of the list taken under the same lock. Dispose interrupts every
 * listed job and sets the list to null, after which AddJob throws ObjectDisposedException; the
 * worker itself is left undisposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.Printing
{
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Naming analog to Microsoft implementation.")]
    public class PrintQueue : IPrintQueue
    {
        /// <summary>
        /// Guards both the contents of _printQueue and the moment it is set to null, for AddJob,
        /// the finish handler, QueuedPrintJobs and Dispose.
        /// </summary>
        private readonly object _queueLock = new object();
        private IWorker _worker;
        /// <summary>
        /// Set to null by Dispose; AddJob and the finish handler treat null as the disposed state.
        /// </summary>
        private List<IPrintQueueJob> _printQueue = new List<IPrintQueueJob>();
        private bool _disposed;

        public PrintQueue(IWorker worker)
        {
            _worker = worker;
        }

        public IPrintJob<TPrinter> AddJob<TPrinter>(IPrintTask<TPrinter> task)
        {
            PrintQueueJob<TPrinter> job;

            lock (_queueLock)
            {
                if (_printQueue == null)
                    throw new ObjectDisposedException("PrintQueue");

                // The handler is attached and the job is listed before DoTask runs. A finish
                // reported at once, even inside this lock on the same thread, therefore finds the
                // job in the list to remove.
                job = new PrintQueueJob<TPrinter>(this, task);
                job.PropertyChanged += PrintQueueJobOnPropertyChanged;

                _printQueue.Add(job);
                _worker.DoTask(() => job.Execute());
            }

            return job;
        }

        private void PrintQueueJobOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            IPrintQueueJob job = (IPrintQueueJob)sender;

            // Other property changes are ignored; only a finished job is removed and unsubscribed.
            if (job.IsFinished)
            {
                lock (_queueLock)
                {
                    if (_printQueue != null)
                        _printQueue.Remove(job);
                }

                // Unsubscribing stops the handler from running again for this job after it is gone
                // from the list.
                job.PropertyChanged -= PrintQueueJobOnPropertyChanged;
            }
        }

        public IEnumerable<IPrintJob> QueuedPrintJobs
        {
            get
            {
                IEnumerable<IPrintJob> printQueue;

                lock (_queueLock)
                {
                    // The copy lets callers enumerate without holding the lock while jobs are
                    // added or removed.
                    printQueue = _printQueue.Cast<IPrintJob>().ToList();
                }

                return printQueue;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposing || _disposed)
            {
                return;
            }

            // If disposing equals true, dispose all managed 
            // and unmanaged resources.
            if (disposing)
            {
                _disposed = true;

                lock (_queueLock)
                {
                    // A copy is enumerated because Interrupt may lead a job to report finished,
                    // and the handler re-enters this lock on the same thread and removes it from
                    // _printQueue.
                    foreach (IPrintQueueJob job in _printQueue.ToList())
                    {
                        job.Interrupt();
                    }

                    _printQueue = null;
                }

                _worker = null; // injected worker does not belong to us
            }
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            Dispose(true);
            // Tell the GC that the Finalize process no longer needs 
            // to be run for this object.
            GC.SuppressFinalize(this);
        }
    }
}
