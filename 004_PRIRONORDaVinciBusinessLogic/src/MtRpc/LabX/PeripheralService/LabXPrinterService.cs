/*
 * Sends text lines to the printer configured for a LabX peripheral device type and reports the
 * result back through the peripheral notifier. PrintLines checks that a printer is configured,
 * then Print joins the lines and starts a job. A job that is already finished is answered at once.
 * Otherwise it is stored with its device type and watched through PropertyChanged until it
 * finishes. Answers are queued on the business worker, and _lockObj guards the dictionary of
 * pending jobs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    internal class LabXPrinterService : IDisposable
    {
        private readonly IPrintService _printService;
        private readonly ILabXPeripheralNotifier _peripheralNotifier;
        private readonly IWorker _businessWorker;
        private readonly object _lockObj = new object();
        /// <summary>
        /// Maps each pending job to the device type it prints for, so the answer can name that
        /// device; it is read and changed only under _lockObj.
        /// </summary>
        private readonly IDictionary<IPrintJob, PeripheralDeviceType> _runningPrintJobs;

        public LabXPrinterService(IPrintService printService, ILabXPeripheralNotifier peripheralNotifier, IWorker businessWorker)
        {
            _printService = ParameterHelper.ThrowIfNull(printService, "printService");
            _peripheralNotifier = ParameterHelper.ThrowIfNull(peripheralNotifier, "peripheralNotifier");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _runningPrintJobs = new Dictionary<IPrintJob, PeripheralDeviceType>();
        }

        /// <summary>
        /// Throws PlugAndPlayDeviceException when no printer is configured for the category mapped
        /// from deviceType. The print result is not returned here but sent later as a
        /// PrintLinesNotification.
        /// </summary>
        public void PrintLines(IEnumerable<string> lines, PeripheralDeviceType deviceType)
        {
            var printerCategory = LabXPeripheralValueConverter.ToPrinterCategory(deviceType);
            if (!_printService.IsPrinterConfigured(printerCategory))
            {
                throw new PlugAndPlayDeviceException();
            }
            Print(printerCategory, lines, deviceType);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Print(Database.PrinterCategory category, IEnumerable<string> lines, PeripheralDeviceType deviceType)
        {
            // A line exactly equal to "I4" is sent as " I4" with a leading space, and all other
            // lines pass unchanged; e.g. ["A", "I4"] becomes "A", a newline, then " I4".
            var content = string.Join(Environment.NewLine, lines.Select(line => line.Equals("I4") ? " I4" : line).ToArray());

            var printJob = _printService.PrintText(category, content);
            // A job that is finished on return is answered immediately and is never stored or
            // subscribed to.
            if (printJob.IsFinished)
            {
                lock (_lockObj)
                {
                    // Any finished status other than Completed is reported as PrintingFailed.
                    var peripheralPrintStatus = printJob.JobStatus == PrintJobStatus.Completed
                                                    ? PrintStatus.PrintedSuccessfully
                                                    : PrintStatus.PrintingFailed;
                    SendPrintLinesAnswer(peripheralPrintStatus, deviceType);
                }
                return;
            }

            lock (_lockObj)
            {
                // The entry is stored before subscribing so the handler can always find it. Adding
                // the same job instance twice would throw.
                _runningPrintJobs.Add(printJob, deviceType);
            }
            printJob.PropertyChanged += PrintJobOnPropertyChanged;
            // The job may have finished before the handler was hooked.
            SendNotificationIfIsPrintJobDone(printJob);
        }

        private void PrintJobOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            SendNotificationIfIsPrintJobDone(sender as IPrintJob);
        }

        private void SendNotificationIfIsPrintJobDone(IPrintJob printJob)
        {
            // Both Print and the PropertyChanged handler can reach this point, possibly on
            // different threads. Under the lock, the first caller sends the answer and removes the
            // entry, so a later call finds no entry and returns without sending a second answer.
            if (printJob.IsFinished)
            {
                lock (_lockObj)
                {
                    var peripheralPrintStatus = printJob.JobStatus == PrintJobStatus.Completed
                                                    ? PrintStatus.PrintedSuccessfully
                                                    : PrintStatus.PrintingFailed;
                    // The handler is detached even when no entry is found, so a job is never
                    // watched after it finishes.
                    printJob.PropertyChanged -= PrintJobOnPropertyChanged;

                    PeripheralDeviceType deviceType;
                    if (!_runningPrintJobs.TryGetValue(printJob, out deviceType))
                    {
                        return;
                    }
                    SendPrintLinesAnswer(peripheralPrintStatus, deviceType);
                    _runningPrintJobs.Remove(printJob);
                }
            }
        }

        private void SendPrintLinesAnswer(PrintStatus printStatus, PeripheralDeviceType deviceType)
        {
            // The notification is built and sent on the business worker, so a caller holding
            // _lockObj only queues the task.
            _businessWorker.DoTask(() =>
                                        {
                                            var printLinesNotification = new PrintLinesNotification
                                                                        {
                                                                            PrintStatus = printStatus,
                                                                            DeviceType = deviceType
                                                                        };
                                            _peripheralNotifier.SendPrintLinesNotification(printLinesNotification);
                                        });
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lockObj)
                {
                    // Detaching every pending job and clearing the map means jobs still running at
                    // dispose time never produce an answer.
                    foreach (var printJob in _runningPrintJobs.Keys)
                    {
                        printJob.PropertyChanged -= PrintJobOnPropertyChanged;
                    }
                    _runningPrintJobs.Clear();
                }
            }
        }
    }
}
