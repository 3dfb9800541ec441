/*
 * Runs GUI-triggered print jobs one at a time on a supplied worker, showing their progress and
 * warnings through ExportAndPrintDialogs. Print replaces any current job, cancelling and disposing
 * it first, then starts the new one on the worker; when that job reports completion, it is
 * disposed if still current and Finished is raised. The nested UiPrintJob owns its dialogs and
 * also serves as their info object, supplying fixed texts under the GuiPrintJob prefix and
 * forwarding cancel requests to the underlying print job. Cancel and Dispose release the current
 * job without raising Finished.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.Gui
{
    public class PrintJobGuiService : IPrintJobGuiService, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(PrintJobGuiService));
        private readonly object _accessLock = new object();
        private volatile bool _disposed;
        /// <summary>
        /// Current job; replaced by Print, cleared on finish or release, always under _accessLock.
        /// </summary>
        private UiPrintJob _uiPrintJob;
        private readonly IWorker _printWorker;

        internal event EventHandler<EventArgs> Finished;

        public PrintJobGuiService(IWorker printWorker)
        {
            printWorker.ThrowIfNull("printWorker");

            _printWorker = printWorker;
        }

        private class UiPrintJob : IExportAndPrintDialogsInfo<bool>, IDisposable
        {
            private readonly object _lock = new object();
            private readonly ExportAndPrintDialogs<bool> _printDialogs;
            private bool _disposed;
            /// <summary>
            /// Set by CancelPrintOutput; a Print starting afterwards returns without creating a
            /// job.
            /// </summary>
            private bool _cancelled;
            private IPrintJobWithProgressFeedback _printJob;

            public UiPrintJob()
            {
                // Passes itself as the info object, so the dialogs call back into it for texts and
                // cancelling.
                _printDialogs = new ExportAndPrintDialogs<bool>(this);
            }

            public void Print(PrinterCategory category, Func<IPrintJob<IPrinter>> printJobFactory, Action finished)
            {
                IPrintService printService = ServiceLocator.Default.GetInstance<IPrintService>();

                lock (_lock)
                {
                    // Checked under the same lock as CancelPrintOutput, so a cancel before setup
                    // stops the job from being created, and one after setup reaches it.
                    if (_cancelled)
                        return;
                    // Each UiPrintJob prints at most once.
                    if (_printJob != null)
                        throw new InvalidOperationException("Print job has already been printed / is printing.");
                    _printJob = printService.CreatePrintJobWithProgressFeedback()
                        .Setup(printJobFactory, category);
                }

                // Process runs outside the lock; every progress event goes to the dialogs with
                // state true and configuration warnings not suppressed.
                _printJob.Process(category, delegate(object sender, ProgressEventArgs args)
                {
                    _printDialogs.OutputProgressChanged(true, args, false);
                }, delegate(OutputResult result)
                {
                    // Whatever the result, the busy box is hidden before the owner is told.
                    _printDialogs.HideProgress();
                    finished.Invoke();
                });
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (disposing && !_disposed)
                {
                    _disposed = true;
                    // Cancels the job, then hides and disposes the dialogs.
                    CancelPrintOutput();
                    _printDialogs.HideProgress();
                    _printDialogs.Dispose();
                }
            }

            #region IExportAndPrintDialogsInfo<bool> Members

            public string GetTextPrefix(bool state)
            {
                return "GuiPrintJob";
            }

            public ulong RequiredDiskSpace
            {
                // Zero; printing states no disk space requirement.
                get { return default(ulong); }
            }

            public string GetProgressTitle(bool state)
            {
                // Resolves the key {GuiPrintJobPrintProgressTitle}.
                return LocalizationHelper.Translate(StringHelper.Format("{{{0}PrintProgressTitle}}", GetTextPrefix(state)));
            }

            public string GetProgressIcon(bool state)
            {
                return "printer_titlebar_re";
            }

            public bool GetCancelAllowed(bool state)
            {
                return true;
            }

            public void CancelPrintOutput()
            {
                lock (_lock)
                {
                    // Marks the job cancelled even when no print job exists yet.
                    if (_printJob != null)
                        _printJob.Cancel();
                    _cancelled = true;
                }
            }
            #endregion
        }

        public void Print(PrinterCategory category, Func<IPrintJob<IPrinter>> printJobFactory)
        {
            UiPrintJob uiPrintJob;
            lock (_accessLock)
            {
                // A running job is cancelled and disposed before its replacement is stored, which
                // also makes its later OnPrintFinished return early.
                if (_uiPrintJob != null)
                {
                    Log.Warn("Another print job is running. This job is cancelled before starting the new job.");
                    _uiPrintJob.CancelPrintOutput();
                    _uiPrintJob.Dispose();
                    _uiPrintJob = null;
                }
                _uiPrintJob = uiPrintJob = new UiPrintJob();
            }

            // Started on the worker outside the lock; the finish callback carries this instance so
            // OnPrintFinished can tell whether it is still current.
            _printWorker.DoTask(() => uiPrintJob.Print(category, printJobFactory, () => OnPrintFinished(uiPrintJob)));
        }

        public void Cancel()
        {
            ReleaseResources();
        }

        private void OnPrintFinished(UiPrintJob finishedJob)
        {
            lock (_accessLock)
            {
                // A job that was already replaced or released has nothing left to finish.
                if (_uiPrintJob != finishedJob)
                    return;
                if (_uiPrintJob != null)
                {
                    _uiPrintJob.Dispose();
                    _uiPrintJob = null;
                }
            }

            // Raised after the lock is released; a job removed by Cancel or a newer Print never
            // raises it.
            if (Finished != null)
            {
                Finished(this, new EventArgs());
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
        }

        private void ReleaseResources()
        {
            lock (_accessLock)
            {
                if (_uiPrintJob != null)
                {
                    _uiPrintJob.CancelPrintOutput();
                    _uiPrintJob.Dispose();
                    _uiPrintJob = null;
                }
            }
        }

        #endregion
    }
}
