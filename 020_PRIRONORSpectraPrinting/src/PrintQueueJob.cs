/*
 * Tracks one run of a print task through a status lifecycle and reports each change through
 * PropertyChanged. Execute moves the job from NotStarted to Printing, creates a PrintTaskControl
 * that the task polls for stop requests and uses to report progress, runs the task outside the
 * lock, and maps the task's result to a final status. Cancel and Interrupt can be called from
 * other threads; they change the status under _statusLock and signal the running task through that
 * control. Execute may run the task only once, and Restart queues a new job for the same task
 * after this one has finished.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using System.ComponentModel;

namespace PRIRONOR.Spectra.Printing {
    internal class PrintQueueJob<TPrinter> : IPrintQueueJob, IPrintJob<TPrinter>, INotifyPropertyChanged {
        private readonly IPrintQueue _printQueue;
        private readonly IPrintTask<TPrinter> _printTask;
        /// <summary>
        /// Volatile so that the unlocked read in Execute's Cancel branch sees a status written by
        /// Cancel on another thread.
        /// </summary>
        private volatile PrintJobStatus _status = PrintJobStatus.NotStarted;
        private readonly object _statusLock = new object();

        private int _numberOfItems;
        private int _numberOfItemsPrinted;

        /// <summary>
        /// Non-null only while Execute is running the task. It is set and cleared under
        /// _statusLock, so Cancel and Interrupt never see Printing with a null control.
        /// </summary>
        private PrintTaskControl<TPrinter> _printTaskControl;

        public PrintQueueJob(IPrintQueue printQueue, IPrintTask<TPrinter> printTask) {
            _printQueue = ParameterHelper.ThrowIfNull(printQueue, "printQueue");
            _printTask = ParameterHelper.ThrowIfNull(printTask, "printTask");
        }

        public IPrintQueue PrintQueue {
            get { return _printQueue; }
        }

        object IPrintJob.Printer {
            get { return _printTask.Printer; }
        }

        public TPrinter Printer {
            get { return _printTask.Printer; }
        }

        public void Execute() {
            // Starts as Error so that an exception from the task leaves the job in Error when the
            // finally block runs; null means the status is left as it is and no event is raised.
            PrintJobStatus? response = PrintJobStatus.Error;
            try {
                PrintTaskResult response2;
                lock(_statusLock) {
                    if(_status == PrintJobStatus.Canceled
                            || _status == PrintJobStatus.Error) {
                        // The job was cancelled or interrupted before it started, so the task is
                        // skipped and the existing terminal status is kept.
                        response = null;
                        return;
                    }
                    if(_status != PrintJobStatus.NotStarted) {
                        throw new InvalidOperationException(
                            "Job has already started or finished execution: "
                                + _status);
                    }
                    _status = PrintJobStatus.Printing;

                    _printTaskControl = new PrintTaskControl<TPrinter>(this);
                }
                // Raised after the lock is released, so handlers run without holding _statusLock.
                FirePropertyChanged("JobStatus");

                // The task runs outside the lock, so Cancel and Interrupt can run meanwhile and
                // set the stop flag the task polls.
                response2 = _printTask.Execute(_printTaskControl);

                switch(response2) {
                    case PrintTaskResult.Success:
                        response = PrintJobStatus.Completed;
                        break;
                    case PrintTaskResult.Cancel:
                        // The task reports Canceled only if Cancel moved the job to Canceling. A
                        // stop caused by Interrupt leaves the status at Printing, so the same
                        // Cancel result becomes Completed.
                        response = (_status == PrintJobStatus.Canceling)
                            ? PrintJobStatus.Canceled : PrintJobStatus.Completed;
                        break;
                    case PrintTaskResult.Offline:
                        response = PrintJobStatus.Offline;
                        break;
                    case PrintTaskResult.Error:
                        response = PrintJobStatus.Error;
                        break;
                    default:
                        throw new InvalidOperationException(
                            "Unknown print task result: "
                                + response2);
                }
            }
            finally {
                lock(_statusLock) {
                    _printTaskControl = null;
                    if(response != null) {
                        _status = response.Value;
                    }
                }
                if(response != null) {
                    FirePropertyChanged("JobStatus");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public PrintJobStatus JobStatus {
            get {
                PrintJobStatus response;
                lock(_statusLock) {
                    response = _status;
                }
                return response;
            }
        }

        /// <summary>
        /// Canceled, Completed, Error and Offline are terminal; NotStarted, Printing and Canceling
        /// are not.
        /// </summary>
        public bool IsFinished {
            get {
                bool response;
                lock(_statusLock) {
                    response = _status == PrintJobStatus.Canceled
                        || _status == PrintJobStatus.Completed
                        || _status == PrintJobStatus.Error
                        || _status == PrintJobStatus.Offline;
                }
                return response;
            }
        }

        /// <summary>
        /// Written from the task's thread through PrintTaskControl.NotifyProgress without the lock.
        /// The event fires only when the value changes.
        /// </summary>
        public int NumberOfItems {
            get { return _numberOfItems; }
            set {
                if(_numberOfItems != value) {
                    _numberOfItems = value;
                    FirePropertyChanged("NumberOfItems");
                }
            }
        }

        public int NumberOfItemsPrinted {
            get { return _numberOfItemsPrinted; }
            set {
                if(_numberOfItemsPrinted != value) {
                    _numberOfItemsPrinted = value;
                    FirePropertyChanged("NumberOfItemsPrinted");
                }
            }
        }

        IPrintJob IPrintJob.Restart() {
            return Restart();
        }

        /// <summary>
        /// Does not reset this job: it hands the same task to the queue, which returns a new job
        /// that starts at NotStarted.
        /// </summary>
        public IPrintJob<TPrinter> Restart() {
            IPrintJob<TPrinter> response;
            lock(_statusLock) {
                // IsFinished takes _statusLock again, which works because Monitor locks are
                // re-entrant on the same thread.
                if(!this.IsFinished) {
                    throw new InvalidOperationException(
                        "Print job is not finished.");
                }
            }
            // A finished status never changes again, so the job is queued outside the lock: the
            // queue takes its own lock first and then this one when it is disposed.
            response = _printQueue.AddJob(_printTask);
            return response;
        }

        public void Cancel() {
            bool doNotify = false;
            lock(_statusLock) {
                // A job that has not started is cancelled immediately, so a later Execute returns
                // without running the task.
                if(_status == PrintJobStatus.NotStarted) {
                    doNotify = true;
                    _status = PrintJobStatus.Canceled;
                }
                else if(_status == PrintJobStatus.Printing) {
                    doNotify = true;
                    _status = PrintJobStatus.Canceling;
                    _printTaskControl.RequestStop();
                }
            }
            if(doNotify) {
                FirePropertyChanged("JobStatus");
            }
        }

        public void Interrupt() {
            bool doNotify = false;
            lock(_statusLock) {
                // Before the start, an interrupt marks the job as Error so that Execute skips it.
                if(_status == PrintJobStatus.NotStarted) {
                    doNotify = true;
                    _status = PrintJobStatus.Error;
                }
                else if(_status == PrintJobStatus.Printing) {
                    // The status stays Printing, so the result the task returns decides the final
                    // status.
                    _printTaskControl.RequestStop();
                }
            }
            if(doNotify) {
                FirePropertyChanged("JobStatus");
            }
        }

        private void FirePropertyChanged(string propertyName) {
            // Copied to a local so that a handler removed on another thread between the null check
            // and the call cannot cause a null invocation.
            var eh = PropertyChanged;
            if(eh != null) {
                eh(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
