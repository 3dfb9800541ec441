using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    /// <summary>
    /// Print job for DaVinci printer system.
    /// </summary>
    /// <remarks>
    /// This class is a wrapper around a <see cref="IPrintJob"/> to avoid issues with
    /// having a strong-named project depend on a project that is not strong-named.
    /// 
    /// IPrinter is a more generic type in this class compared to IDaVinciPrinter.
    /// </remarks>
    internal class PrintJob : IPrintJob<IPrinter>
    {
        /// <summary>
        /// The internal print job where this print job is connected to.
        /// </summary>
        private readonly IPrintJob _printJob;

        /// <summary>
        /// The printer to which this print is connected to.
        /// </summary>
        private readonly IPrinter _printer;

        /// <summary>
        /// Initializes a new instance wrapping the given print job of the given printer.
        /// </summary>
        public PrintJob(IPrinter printer, IPrintJob printJob)
        {
            // Both arguments are checked before the subscription below, so a null argument throws
            // before any handler is attached.
            _printer = ParameterHelper.ThrowIfNull(printer, "printer");
            _printJob = ParameterHelper.ThrowIfNull(printJob, "printJob");
            // This handler keeps the wrapper reachable from the inner job until Dispose removes
            // it.
            _printJob.PropertyChanged += PrintJobOnPropertyChanged;
        }

        /// <summary>
        /// Restart the print job.
        /// </summary>
        /// <remarks>
        /// The current print job is canceled and a new one is created.
        /// 
        /// The new print job prints the items which were not printed before by the old print job.
        /// This can only be used, if <see cref="IPrinter.AbleToResume"/>
        /// is true.
        /// </remarks>
        /// <seealso cref="Cancel"/>
        IPrintJob IPrintJob.Restart()
        {
            // The non-generic interface path goes through the generic Restart, so both paths
            // return a wrapped job.
            return Restart();
        }

        /// <summary>
        /// Restart the print job.
        /// </summary>
        /// <remarks>
        /// The current print job is canceled and a new one is created.
        /// 
        /// The new print job prints the items which were not printed before by the old print job.
        /// This can only be used, if <see cref="IPrinter.AbleToResume"/>
        /// is true.
        /// </remarks>
        /// <seealso cref="Cancel"/>
        public IPrintJob<IPrinter> Restart()
        {
            // The restarted inner job gets a new wrapper with the same printer. This wrapper stays
            // subscribed to the old inner job until it is disposed.
            return new PrintJob(_printer, _printJob.Restart());
        }

        /// <summary>
        /// Gets the printer.
        /// </summary>
        public IPrinter Printer
        {
            get { return _printer; }

        }

        /// <summary>
        /// Gets the printer.
        /// </summary>
        /// <remarks>
        /// See the generic overload <see cref="Printer"/> for more information.
        /// </remarks>
        object IPrintJob.Printer
        {
            // Both interface views return the same printer instance.
            get { return Printer; }
        }

        /// <summary>
        /// Cancels the print job immediately. No further printing will take place.
        /// </summary>
        /// <remarks>
        /// In contrast to <see cref="Interrupt"/> it is not expected that the print job can be resumed.
        /// </remarks>
        /// <seealso cref="Interrupt"/>
        /// <seealso cref="IPrinter.AbleToResume"/>
        /// <seealso cref="IPrinter.AbleToRestart"/>
        public void Cancel()
        {
            _printJob.Cancel();
        }

        /// <summary>
        /// Pauses the print job. The print job can continue again later on.
        /// </summary>
        /// <remarks>
        /// In contrast to <see cref="Cancel"/> it is expected that the printing process can be resumed.
        /// No further stuff is printed until the print job is resumed again.
        /// This can be used if the printer has a hardware button to interrupt a printing process. In that
        /// case the button should execute this method.
        /// </remarks>
        /// <seealso cref="Cancel"/>
        /// <seealso cref="IPrinter.AbleToResume"/>
        /// <seealso cref="IPrinter.AbleToRestart"/>
        public void Interrupt()
        {
            _printJob.Interrupt();
        }

        /// <summary>
        /// Gets the print job status.
        /// </summary>
        public PrintJobStatus JobStatus
        {
            get { return _printJob.JobStatus; }
        }

        /// <summary>
        /// Gets a value indicating whether this printjob is finished.
        /// </summary>
        /// <value>
        /// <c>true</c> if this printjob is finished; otherwise, <c>false</c>.
        /// </value>
        public bool IsFinished
        {
            get { return _printJob.IsFinished; }
        }

        /// <summary>
        /// The number of items which shall be printed by the job.
        /// </summary>
        /// <remarks>
        /// 0 if <see cref="JobStatus"/> is <see cref="PrintJobStatus.ReadyForPrinting"/>.
        /// </remarks>
        public int NumberOfItems
        {
            get { return _printJob.NumberOfItems; }
        }

        /// <summary>
        /// The number of items which were already printed by the job.
        /// </summary>
        public int NumberOfItemsPrinted
        {
            get { return _printJob.NumberOfItemsPrinted; }
        }

        /// <summary>
        /// Gets the print queue.
        /// </summary>
        public IPrintQueue PrintQueue
        {
            get { return _printJob.PrintQueue; }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            // Unsubscribes from the inner job so that it no longer raises events through this
            // wrapper.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void PrintJobOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var temp = PropertyChanged;
            if (temp != null)
            {
                // The wrapper is passed as sender instead of the inner job, so subscribers only
                // ever see this instance.
                temp(this, args);
            }
        }

        /// <summary>
        /// Disposes all the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether managed resources are to be disposed.
        /// </param>
        /// <remarks>
        /// This method should not modify large mutable object references.
        /// Ideally it should just be used to dispose managed resources (mostly
        /// internals).
        /// </remarks>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the event subscription is released. The wrapped job is not disposed here
                // and remains usable by whoever else holds it.
                _printJob.PropertyChanged -= PrintJobOnPropertyChanged;
            }
        }
    }
}
