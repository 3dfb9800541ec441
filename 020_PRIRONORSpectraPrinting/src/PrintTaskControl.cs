/*
 * Passed to a running print task by PrintQueueJob.Execute. The task polls IsStopRequested, which
 * the job's Cancel or Interrupt set through RequestStop, and its NotifyProgress calls update the
 * job's item counts, raising change events.
 */
namespace PRIRONOR.Spectra.Printing {
    internal class PrintTaskControl<TPrinter> : IPrintTaskControl {
        private readonly PrintQueueJob<TPrinter> _printQueueJob;
        private volatile bool _isStopRequested = false;

        public PrintTaskControl(PrintQueueJob<TPrinter> printQueueJob) {
            _printQueueJob = printQueueJob;
        }

        public bool IsStopRequested {
            get { return _isStopRequested; }
        }

        public void NotifyProgress(int numberOfItems, int numberOfItemsPrinted) {
            _printQueueJob.NumberOfItems = numberOfItems;
            _printQueueJob.NumberOfItemsPrinted = numberOfItemsPrinted;
        }

        public void RequestStop() {
            _isStopRequested = true;
        }
    }
}
