/*
 * Runs one print job at a time for a chosen printer category and turns its outcome into an
 * OutputResult for the caller. Setup stores a job factory and the allowed categories and must come
 * before Process; SetProgressConfiguration sets the item counters reported in progress events.
 * Print checks the category and printer, then ProcessPrintJob creates the job and watches its
 * PropertyChanged events until it finishes, when CompletePrintJob maps its status to a result.
 * Unless retries are handled externally, results pass through CompletionCallbackWithRetry, where a
 * progress listener can request a retry. _accessLock guards the current job and the cancel flag
 * shared with Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    public class PrintJobWithProgressFeedback : IPrintJobWithProgressFeedback
    {
        private readonly IPrintService _printService;
        private IPrintJob<IPrinter> _printJob;
        private Func<IPrintJob<IPrinter>> _printJobFactory;
        private bool _printJobCanceled;
        private readonly object _accessLock = new object();
        /// <summary>
        /// Default counters report item 0 of 1 while printing and item 1 of 1 on completion, with
        /// retry handled here.
        /// </summary>
        private ProgressConfiguration _progressConfiguration = new ProgressConfiguration(1, 0, false);
        private List<PrinterCategory> _validPrinterCategories = new List<PrinterCategory>();

        public PrintJobWithProgressFeedback(IPrintService printService)
        {
            _printService = printService;
        }

        public IPrintJobWithProgressFeedback Setup(Func<IPrintJob<IPrinter>> printJobFactory, params PrinterCategory[] validPrinterCategories)
        {
            _printJobFactory = ParameterHelper.ThrowIfNull(printJobFactory, "printJobFactory");
            // Copies the categories; calling Setup again replaces both the factory and the list.
            // An empty list makes every category fail in Print.
            _validPrinterCategories = new List<PrinterCategory>(validPrinterCategories);

            return this;
        }

        public IPrintJobWithProgressFeedback SetProgressConfiguration(ProgressConfiguration config)
        {
            _progressConfiguration = config;
            return this;
        }

        public void Process(PrinterCategory category, EventHandler<ProgressEventArgs> progressCallback, OutputResultCallback completionCallback)
        {
            if (_printJobFactory == null)
            {
                throw new InvalidOperationException("The instance is not setup.");
            }
            if (_printJob != null)
            {
                throw new InvalidOperationException("A print job is already started");
            }
            ParameterHelper.ThrowIfNull(completionCallback, "completionCallback");

            Print(category, progressCallback, completionCallback);
        }

        public void Cancel()
        {
            // Uses the same lock as job creation and job clearing, so it acts only on the job that
            // is current at that moment; with no active job it does nothing.
            lock (_accessLock)
            {
                if (_printJob != null)
                {
                    _printJob.Cancel();
                    _printService.CancelPrintReport();
                    // The flag is set only while a job is active. CompletePrintJob reads it to
                    // report an error status as Completed, because the cancel can make the job end
                    // in Error. It is reset when the next job is created.
                    _printJobCanceled = true;
                }
            }
        }

        private void Print(PrinterCategory category, EventHandler<ProgressEventArgs> progressCallback, OutputResultCallback completionCallback)
        {
            // OfficePrinter is rejected before the category list is checked, so listing it in
            // Setup does not enable it.
            if (category == PrinterCategory.OfficePrinter)
            {
                throw new NotSupportedException(category + " is not yet supported.");
            }

            if (_validPrinterCategories.Contains(category) == false)
            {
                throw new ArgumentOutOfRangeException("category", @"Category is not supported for current printjob!");
            }

            // A missing printer is reported through the retry path regardless of
            // ExternalRetryHandling. No job is created, and a retry repeats every check in Print.
            if (_printService.IsPrinterConfigured(category) == false)
            {
                CompletionCallbackWithRetry(category, GetNoConfiguredPrinterResult(category), progressCallback, completionCallback);
                return;
            }

            // With ExternalRetryHandling the job result goes straight to the caller's callback;
            // otherwise it is wrapped so that errors can lead to a retry.
            if (_progressConfiguration.ExternalRetryHandling)
            {
                ProcessPrintJob(() => _printJobFactory(), progressCallback, completionCallback);
            }
            else
            {
                ProcessPrintJob(() => _printJobFactory(), progressCallback, result => CompletionCallbackWithRetry(category, result, progressCallback, completionCallback));
            }
        }

        private void CompletionCallbackWithRetry(PrinterCategory category, OutputResult result, EventHandler<ProgressEventArgs> progressCallback, OutputResultCallback completionCallback)
        {
            // The callbacks run on a thread-pool work item, so Print and the job's event handler
            // return before the caller is notified.
            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                if (result.IsError())
                {
                    var errorArgs = new OutputResultProgressEventArgs(_progressConfiguration.TotalItems,
                                                                        _progressConfiguration.CurrentItem,
                                                                        result);

                    // The listener receives the error through OutputResultProgressEventArgs and
                    // may set Retry on that same instance, which is read right after.
                    progressCallback.WhenNotNull(method => method(this, errorArgs));

                    if (errorArgs.Retry)
                    {
                        // A retry calls Print again with the same callbacks. _printJob is null
                        // here, either cleared by CompletePrintJob or never set, so a new job can
                        // be created.
                        Print(category, progressCallback, completionCallback);
                    }
                    else
                    {
                        progressCallback.WhenNotNull(method => method(this,
                                                                 new ProgressEventArgs(_progressConfiguration.TotalItems,
                                                                                       _progressConfiguration.CurrentItem + 1)));

                        // When a progress listener exists, it has already received the error, so
                        // the caller gets HandledError; without one, the original error result is
                        // passed on.
                        completionCallback(progressCallback != null ? OutputResult.HandledError : result);
                    }
                }
                else
                {
                    // Success reports CurrentItem + 1 to mark the item done, giving 1 of 1 with
                    // the default configuration.
                    progressCallback.WhenNotNull(method => method(this,
                                                                    new ProgressEventArgs(_progressConfiguration.TotalItems,
                                                                                        _progressConfiguration.CurrentItem + 1)));

                    completionCallback(result);
                }
            });
        }

        private static OutputResult GetNoConfiguredPrinterResult(PrinterCategory category)
        {
            switch (category)
            {
                case PrinterCategory.StripPrinter:
                    return OutputResult.NoStripPrinterConfigured;
                case PrinterCategory.OfficePrinter:
                    return OutputResult.NoOfficePrinterConfigured;
                case PrinterCategory.LabelPrinter:
                    return OutputResult.NoLabelPrinterConfigured;
                default:
                    throw new ArgumentOutOfRangeException("category", "Category not supported.");
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        private void ProcessPrintJob(Func<IPrintJob<IPrinter>> printJobFactory, EventHandler<ProgressEventArgs> progressCallback, OutputResultCallback completionCallback)
        {
            if (_printJob != null)
            {
                throw new InvalidOperationException("A print job is already started");
            }

            IPrintJob<IPrinter> printJob;

            // Resetting the cancel flag and storing the new job under one lock means Cancel sees
            // either the old state or the new job with a cleared flag.
            lock (_accessLock)
            {
                _printJobCanceled = false;
                _printJob = printJobFactory();
                printJob = _printJob;
            }

            // A factory that returns null ends the attempt with PrinterUnknownError. _printJob
            // stays null, so a later Process or retry is not blocked.
            if (printJob == null)
            {
                completionCallback(OutputResult.PrinterUnknownError);
                return;
            }

            PropertyChangedEventHandler action = null;

            // Each property change either completes the job or reports progress with the printer
            // name. The handler passes itself to CompletePrintJob so that it can be unsubscribed.
            action = (sender, args) =>
            {
                // Reads the local, which stays valid after CompletePrintJob has cleared the field.
                if (printJob.IsFinished)
                {
                    CompletePrintJob(completionCallback, printJob, action);
                }
                else
                {
                    progressCallback?.Invoke(this, new PrintingProgressEventArgs(_progressConfiguration.TotalItems, _progressConfiguration.CurrentItem, printJob.Printer.Name));
                }
            };

            // The first progress event is raised before subscribing, so it is sent once even if
            // the job is already finished.
            progressCallback?.Invoke(this, new PrintingProgressEventArgs(_progressConfiguration.TotalItems, _progressConfiguration.CurrentItem, printJob.Printer.Name));

            printJob.PropertyChanged += action;

            // There is a race condition here - the state of the printjob could have changed (call of the event handler)
            // before setting up the event handler -> therefore we need to check the job state now!
            if (printJob.IsFinished)
            {
                CompletePrintJob(completionCallback, printJob, action);
            }
        }

        private void CompletePrintJob(OutputResultCallback completionCallback, IPrintJob<IPrinter> printJob, PropertyChangedEventHandler action)
        {
            printJob.PropertyChanged -= action;

            // Both the event handler and the post-subscribe check can reach here for the same job.
            // The lock lets only one of them find _printJob set and clear it; a caller that finds
            // it null returns without calling the callback.
            lock (_accessLock)
            {
                if (_printJob == null)
                {
                    return;
                }

                _printJob = null;
            }

            var printJobStatus = printJob.JobStatus;
            switch (printJobStatus)
            {
                case PrintJobStatus.Error:
                    if(_printJobCanceled)
                    {
                        completionCallback(OutputResult.Completed);
                    }
                    else
                    {
                        completionCallback(OutputResult.PrinterUnknownError);
                    }
                    break;
                case PrintJobStatus.Offline:
                    completionCallback(OutputResult.PrinterOffline);
                    break;
                case PrintJobStatus.Completed:
                case PrintJobStatus.Canceled:
                    completionCallback(OutputResult.Completed);
                    break;
                // Any status other than Error, Offline, Completed or Canceled throws, after
                // _printJob has already been cleared.
                default:
                    throw new InvalidOperationException("Unknown job status: " + printJobStatus);
            }
        }
    }
}
