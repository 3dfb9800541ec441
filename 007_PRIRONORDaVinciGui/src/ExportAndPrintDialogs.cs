/*
 * Shows progress, warning and USB-picker dialogs for a print or export run whose progress events
 * arrive from a worker thread, with titles, icons and texts supplied by an
 * IExportAndPrintDialogsInfo<T> for each state value. OutputProgressChanged sorts each event: the
 * final step hides the busy box, printing and file-export events replace it with a new message,
 * and output results may open a warning or the USB-disk picker. All UI work is posted to the
 * application dispatcher, while warnings and the picker block the calling worker on a shared
 * AutoResetEvent until the user answers, then write that answer to the args' Retry flag. While
 * such a dialog is open, incoming progress messages are dropped. Disposal clears the info object
 * so later accesses raise ObjectDisposedException, which each handler catches and logs.
 */
using System;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileExport;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One instance serves one output run; T is the state handed back to the info object to pick
    /// texts, and PrintJobGuiService uses bool.
    /// </summary>
    public class ExportAndPrintDialogs<T> : IDisposable
    {
        /// <summary>
        /// 1,048,576 bytes; turns the required disk space into whole megabytes for the
        /// not-enough-memory message.
        /// </summary>
        private const int MegaByte = 1024*1024;
        private static readonly ILog Log = LogManager.GetLogger(typeof (ExportAndPrintDialogs<T>));
        /// <summary>
        /// _accessLock guards _dialogInfo and the dispatcher reset against ReleaseResources;
        /// _errorLock guards the dialog answer passed from the UI thread to the waiting worker.
        /// </summary>
        private readonly object _accessLock = new object();
        private readonly object _errorLock = new object();
        /// <summary>
        /// Auto-reset, so each Set releases one WaitOne and closes again; ShowErrorMessage and
        /// HandleUsbDeviceSelection share it.
        /// </summary>
        private readonly AutoResetEvent _errorWaitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Used as the busy box's button when the state does not allow cancelling.
        /// </summary>
        private readonly Workaction _disabledCancelWorkaction = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", "cancel_workaction_prim_re", false, false);
        /// <summary>
        /// Compared by reference in the warning callback: choosing it shows the canceling message.
        /// </summary>
        private readonly Workaction _cancelPrintingWorkaction = new Workaction("{GlobalMessageBoxWorkactionCancelPrinting}", true, "cancel_workaction_re", "cancel_workaction_prim_re", false);
        private readonly Workaction _cancelExportingWorkaction = new Workaction("{GlobalMessageBoxWorkactionCancelExporting}", true, "cancel_workaction_re", "cancel_workaction_prim_re", false);
        private IExportAndPrintDialogsInfo<T> _dialogInfo;
        private readonly ILocalization _localization;
        /// <summary>
        /// Read once in the constructor; used for the megabyte figure and passed to the USB disk
        /// search.
        /// </summary>
        private readonly ulong _requiredDiskSpace;
        private bool _disposed;
        /// <summary>
        /// Id of the busy box currently shown; Guid.Empty when none is.
        /// </summary>
        private Guid _progressMessageBoxId = Guid.Empty;
        /// <summary>
        /// Set while a warning or the USB picker waits for the user, so progress events arriving
        /// meanwhile are dropped rather than shown; volatile because worker and UI threads both
        /// read and write it.
        /// </summary>
        private volatile bool _ignoreProgressEvents;
        /// <summary>
        /// Cached on first use from Application.Current; reset to null on release.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Text of the busy box shown; null means none is shown, and ShowProgress compares against
        /// it to skip repeating the same message.
        /// </summary>
        private string _progressMessage;

        public ExportAndPrintDialogs(IExportAndPrintDialogsInfo<T> info)
        {
            // A null info fails here, and RequiredDiskSpace is sampled at once.
            _dialogInfo = info.ThrowIfNull("info");
            _localization = BlUtilities.Localization;
            _requiredDiskSpace = _dialogInfo.RequiredDiskSpace;
        }

        private IExportAndPrintDialogsInfo<T> DialogInfo
        {
            get
            {
                // Once ReleaseResources has set _dialogInfo to null, every access throws
                // ObjectDisposedException, which the handlers catch and log when a late callback
                // arrives.
                lock (_accessLock)
                    if (_dialogInfo == null)
                        throw new ObjectDisposedException(nameof(ExportAndPrintDialogs<T>) + " is already disposed.");
                    else
                        return _dialogInfo;
            }
        }

        private Dispatcher Dispatcher => _dispatcher ?? (_dispatcher = Application.Current.Dispatcher);

        private string GetResourceKey(string key, T state)
        {
            // Doubled braces are literal, so prefix "GuiPrintJob" and key "PrintProgressMessage"
            // give "{GuiPrintJobPrintProgressMessage}", the braced form passed to
            // LocalizationHelper.Translate.
            return StringHelper.Format("{{{0}{1}}}", DialogInfo.GetTextPrefix(state), key);
        }

        /// <summary>
        /// Always runs on the UI thread, reposting itself with BeginInvoke when called elsewhere,
        /// so a call from a worker returns before the box is hidden.
        /// </summary>
        public void HideProgress()
        {
            if (Dispatcher.CheckAccess())
            {
                // Does nothing when no busy box is shown, so repeated calls are allowed.
                if (_progressMessage != null)
                {
                    _progressMessage = null;
                    var messageBoxService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                    messageBoxService.HideMessageBox(_progressMessageBoxId);
                    _progressMessageBoxId = Guid.Empty;
                }
            }
            else
            {
                Dispatcher.BeginInvoke(HideProgress);
            }
        }

        /// <summary>
        /// Entry point for progress events; suppressNoPrinterMessage matters only for the
        /// printer-configuration results.
        /// </summary>
        public void OutputProgressChanged(T state, ProgressEventArgs args, bool suppressNoPrinterMessage)
        {
            if (_disposed)
                return;

            // Checked before the type tests, so args at the final step only hide the busy box,
            // whatever their type.
            if (args.CurrentStep == args.TotalSteps)
            {
                HideProgress();
                return;
            }

            // Result args are tested first; handling them may block this thread until the user
            // answers a dialog.
            var outputResultArgs = args as OutputResultProgressEventArgs;
            if (outputResultArgs != null)
            {
                HandleOutputResult(state, outputResultArgs, suppressNoPrinterMessage);
                return;
            }

            var printingArgs = args as PrintingProgressEventArgs;
            if (printingArgs != null)
            {
                HandlePrintingProgress(state, printingArgs);
                return;
            }

            // Args of any other type are ignored.
            var fileExportArgs = args as FileExportProgressEventArgs;
            if (fileExportArgs != null)
                HandleFileExportProgress(state, fileExportArgs);
        }

        private void HandlePrintingProgress(T state, PrintingProgressEventArgs printingArgs)
        {
            if (_disposed)
                return;

            // Reposted to the UI thread; the disposed and ignore checks run again there, since
            // either may have changed meanwhile.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(() => HandlePrintingProgress(state, printingArgs));
                return;
            }

            if (_ignoreProgressEvents)
                return;

            try
            {
                string title = DialogInfo.GetProgressTitle(state);
                string icon = DialogInfo.GetProgressIcon(state);
                // The printer name fills the message placeholder.
                string message = LocalizationHelper.Translate(GetResourceKey("PrintProgressMessage", state), printingArgs.PrinterName);
                bool cancelAllowed = DialogInfo.GetCancelAllowed(state);

                // The cancel callback captures state so CancelPrintout builds its texts for the
                // same state.
                ShowProgress(title, icon, message, cancelAllowed, () => CancelPrintout(state));
            }
            catch (ObjectDisposedException e)
            {
                Log.Warn("HandlePrintingProgress on disposed object.", e);
            }
        }

        private void CancelPrintout(T state)
        {
            if (_disposed)
                return;

            try
            {
                // Asks the info object to cancel, then replaces the busy box with the canceling
                // text and cancel not allowed.
                DialogInfo.CancelPrintOutput();
                ShowProgress(DialogInfo.GetProgressTitle(state), DialogInfo.GetProgressIcon(state), LocalizationHelper.Translate(
                    GetResourceKey("CancelingMessage", state)), false, null);
            }
            catch (ObjectDisposedException e)
            {
                Log.Warn("CancelPrintout on disposed object.", e);
            }
        }

        private void HandleFileExportProgress(T state, FileExportProgressEventArgs fileExportArgs)
        {
            if (_disposed)
                return;

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(() => HandleFileExportProgress(state, fileExportArgs));
                return;
            }

            if (_ignoreProgressEvents)
                return;

            try
            {
                // A missing file name or path means the target is still being searched, so a
                // generic searching text is shown; neither variant allows cancel.
                if (string.IsNullOrEmpty(fileExportArgs.FileName) || String.IsNullOrEmpty(fileExportArgs.Path))
                {
                    string message = LocalizationHelper.Translate(GetResourceKey("FileExportSearchingTargetMessage", state));
                    ShowProgress(DialogInfo.GetProgressTitle(state), DialogInfo.GetProgressIcon(state), message, false, null);
                }
                else
                {
                    string message = LocalizationHelper.Translate(GetResourceKey("FileExportProgressMessage", state), fileExportArgs.FileName,
                        fileExportArgs.Path);
                    ShowProgress(DialogInfo.GetProgressTitle(state), DialogInfo.GetProgressIcon(state), message, false, null);
                }
            }
            catch (ObjectDisposedException e)
            {
                Log.Warn("HandleFileExportProgress on disposed object.", e);
            }
        }

        public void ShowProgress(string title, string icon, string message, bool cancelAllowed, Action cancelCallback)
        {
            if (_disposed)
                return;

            // Dropped while a blocking dialog is open; see _ignoreProgressEvents.
            if (_ignoreProgressEvents)
                return;

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(() => ShowProgress(title, icon, message, cancelAllowed, cancelCallback));
                return;
            }

            // Same text as the box already shown, so repeated identical events leave it as it is.
            if (_progressMessage == message)
                return;

            // Only one busy box is kept: the old one is hidden before the new id is stored.
            HideProgress();
            _progressMessage = message;

            // The lambda passes whichever workaction is chosen on to cancelCallback without
            // checking which one it was.
            _progressMessageBoxId = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>()
                .ShowBusyIndicatorMessageBoxWithOneWorkactionCentered(title, icon, null,
                    cancelAllowed ? Workaction.Cancel : _disabledCancelWorkaction,
                    new[] {new TextArea(new TextElement(message, 2, TextStyle.Normal))}, (workaction => cancelCallback()));
        }

        /// <summary>
        /// Results in the first group always show a dialog. The second group only shows one when
        /// suppressNoPrinterMessage is false. Completed does nothing, and any other value throws.
        /// </summary>
        private void HandleOutputResult(T state, OutputResultProgressEventArgs outputResultArgs, bool suppressNoPrinterMessage)
        {
            if (_disposed)
                return;

            switch (outputResultArgs.Result)
            {
                case OutputResult.PrinterOffline:
                case OutputResult.PrinterUnknownError:
                case OutputResult.NoUsbDevicesFound:
                case OutputResult.NotEnoughMemory:
                case OutputResult.ExportUnknownError:
                case OutputResult.FileServerConnectionError:
                    ShowErrorMessage(state, outputResultArgs);
                    break;
                case OutputResult.NoStripPrinterConfigured:
                case OutputResult.NoLabelPrinterConfigured:
                case OutputResult.NoOfficePrinterConfigured:
                case OutputResult.NoLabelPrinterTemplateConfigured:
                case OutputResult.ZebraPrintDeviceUnsecuredError:
                    // UiPrintJob passes false, so print jobs see these configuration warnings.
                    if (!suppressNoPrinterMessage)
                        ShowErrorMessage(state, outputResultArgs);
                    break;
                case OutputResult.MultipleUsbDevicesFound:
                    HandleUsbDeviceSelection(state, outputResultArgs);
                    break;
                case OutputResult.Completed:
                    break;
                default:
                    throw new NotSupportedException("Unknown output error: " + outputResultArgs.Result);
            }
        }

        /// <summary>
        /// Blocking variant, called on the worker raising the result: posts the warning to the UI
        /// thread and waits for the answer.
        /// </summary>
        private void ShowErrorMessage(T state, OutputResultProgressEventArgs outputResultArgs)
        {
            // Set before posting so progress events arriving meanwhile are dropped until the user
            // answers.
            _ignoreProgressEvents = true;
            Workaction result = null;

            // Waiting on the UI thread would block the dispatcher that must show the dialog and
            // run its callback; the call is logged as an error but still proceeds.
            if (Dispatcher.CheckAccess())
                Log.Error("Must not be called on UI thread. Waits blocking for user input.");

            // The delegate runs on the UI thread once the user picks a workaction.
            Dispatcher.BeginInvoke(() => ShowErrorMessage(state, outputResultArgs, delegate(Workaction workaction)
            {
                // Cleared first, or the ShowProgress calls below would be dropped.
                _ignoreProgressEvents = false;
                try
                {
                    if (_disposed)
                        return;

                    string title = DialogInfo.GetProgressTitle(state);
                    string icon = DialogInfo.GetProgressIcon(state);

                    // Retry shows the retrying text, cancel-printing the canceling text; other
                    // choices such as Close or cancel-exporting leave no busy box.
                    if (workaction == Workaction.Retry)
                    {
                        string message = LocalizationHelper.Translate(GetResourceKey("RetryingMessage", state));
                        ShowProgress(title, icon, message, false, null);
                    }
                    else if (workaction == _cancelPrintingWorkaction)
                    {
                        string message = LocalizationHelper.Translate(GetResourceKey("CancelingMessage", state));
                        ShowProgress(title, icon, message, false, null);
                    }

                    // Stored under _errorLock before signalling, so the worker reads it after
                    // WaitOne returns.
                    lock (_errorLock)
                        result = workaction;

                    if (_disposed)
                        return;

                    _errorWaitHandle.Set();
                }
                catch (ObjectDisposedException e)
                {
                    Log.Warn("ShowErrorMessage workaction on disposed object.", e);
                }
            }));

            if (_disposed)
                return;

            // Blocks the worker until the callback signals; Retry becomes true only for
            // Workaction.Retry, so Close or either cancel give false.
            _errorWaitHandle.WaitOne();
            lock (_errorLock)
                outputResultArgs.Retry = result == Workaction.Retry;
        }

        /// <summary>
        /// UI-thread variant that builds and shows the warning for one result.
        /// </summary>
        private void ShowErrorMessage(T state, OutputResultProgressEventArgs outputResultArgs, Action<Workaction> resultCallback)
        {
            // Hides the busy box first so the warning replaces it.
            HideProgress();

            try
            {
                string title;
                string message;
                ushort rows;
                Workaction cancelWorkaction;
                bool showRetry;

                // Each result sets title, message, row count, cancel button and whether Retry is
                // offered: printer failures offer retry with cancel-printing, USB, unknown-export
                // and disk-space failures offer retry with cancel-exporting, file-server errors
                // only cancel-exporting, and missing configuration only Close.
                switch (outputResultArgs.Result)
                {
                    case OutputResult.PrinterOffline:
                        showRetry = true;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorPrinterOfflineTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorPrinterOfflineMessage", state));
                        rows = 1;
                        cancelWorkaction = _cancelPrintingWorkaction;
                        break;
                    case OutputResult.NoStripPrinterConfigured:
                        showRetry = false;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNoStripPrinterTitle", state));
                        // Strip, office and label printers share the ErrorNoPrinterMessage text,
                        // filled with the translated printer category.
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNoPrinterMessage", state),
                            _localization.Translate("{GlobalPrinterCategoryStripPrinter}"));
                        rows = 3;
                        cancelWorkaction = Workaction.Close;
                        break;
                    case OutputResult.NoOfficePrinterConfigured:
                        showRetry = false;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNoOfficePrinterTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNoPrinterMessage", state),
                            _localization.Translate("{GlobalPrinterCategoryOfficePrinter}"));
                        rows = 3;
                        cancelWorkaction = Workaction.Close;
                        break;
                    case OutputResult.NoLabelPrinterConfigured:
                        showRetry = false;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNoLabelPrinterTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNoPrinterMessage", state),
                            _localization.Translate("{GlobalPrinterCategoryLabelPrinter}"));
                        rows = 3;
                        cancelWorkaction = Workaction.Close;
                        break;
                    case OutputResult.NoLabelPrinterTemplateConfigured:
                        showRetry = false;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNoLabelTemplateTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNoLabelTemplateMessage", state));
                        rows = 3;
                        cancelWorkaction = Workaction.Close;
                        break;
                    case OutputResult.ZebraPrintDeviceUnsecuredError:
                        showRetry = false;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNoLabelTemplateTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNoLabelTemplateMessage", state));
                        rows = 3;
                        cancelWorkaction = Workaction.Close;
                        break;
                    case OutputResult.PrinterUnknownError:
                        showRetry = true;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorPrinterUnknownErrorTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorPrinterUnknownErrorMessage", state));
                        rows = 1;
                        cancelWorkaction = _cancelPrintingWorkaction;
                        break;
                    case OutputResult.NoUsbDevicesFound:
                        showRetry = true;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNoUsbDevicesErrorTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNoUsbDevicesErrorMessage", state));
                        rows = 2;
                        cancelWorkaction = _cancelExportingWorkaction;
                        break;
                    case OutputResult.ExportUnknownError:
                        showRetry = true;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorExportUnknownErrorTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorExportUnknownErrorMessage", state));
                        rows = 1;
                        cancelWorkaction = _cancelExportingWorkaction;
                        break;
                    case OutputResult.FileServerConnectionError:
                        showRetry = false;
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorFileServerConnectionErrorTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorFileServerConnectionErrorMessage", state));
                        rows = 1;
                        cancelWorkaction = _cancelExportingWorkaction;
                        break;
                    case OutputResult.NotEnoughMemory:
                        showRetry = true;
                        ulong requiredDiskSpace = _requiredDiskSpace;
                        // Rounded up to whole megabytes: 1,572,864 bytes gives 1 with remainder
                        // 524,288, so 2; exactly 2,097,152 gives 2; 0 gives 0.
                        ulong megabytes = requiredDiskSpace/MegaByte;
                        if (requiredDiskSpace%MegaByte != 0)
                            megabytes++; // round up the next megabyte
                        title = LocalizationHelper.Translate(GetResourceKey("ErrorNotEnoughMemoryTitle", state));
                        message = LocalizationHelper.Translate(GetResourceKey("ErrorNotEnoughMemoryMessage", state),
                            NumberHelper.ToString(megabytes));
                        rows = 3;
                        cancelWorkaction = _cancelExportingWorkaction;
                        break;
                    default:
                        throw new NotSupportedException("No error message text for : " + outputResultArgs.Result);
                }

                IMessageBoxGuiService messageBoxService = GetMessageBoxGuiService();
                // Retry is passed only when showRetry is set, otherwise null; resultCallback
                // receives the chosen workaction.
                messageBoxService.ShowSmallMessageBox(title, MessageBoxIcon.Warning, cancelWorkaction, showRetry ? Workaction.Retry : null, new[] {cancelWorkaction}, new[] {new TextArea(new TextElement(message, rows, TextStyle.Normal))}, resultCallback);
            }
            catch (ObjectDisposedException e)
            {
                Log.Warn("ShowErrorMessage on disposed object.", e);
            }
        }

        private static IMessageBoxGuiService GetMessageBoxGuiService()
        {
            // In the LabX operation state the named LabX message box service is used, otherwise
            // the default registration.
            return ServiceLocator.Default.GetInstance<IDaVinciApplication>()
                .OperationState == OperationState.LabX
                ? ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX")
                : ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
        }

        /// <summary>
        /// Opens the USB disk picker when several devices were found and blocks the worker until
        /// the user chooses.
        /// </summary>
        private void HandleUsbDeviceSelection(T state, OutputResultProgressEventArgs outputResultArgs)
        {
            if (_disposed)
                return;

            // As in ShowErrorMessage, progress events are dropped until the picker returns.
            _ignoreProgressEvents = true;

            if (Dispatcher.CheckAccess())
                Log.Error("Must not be called on UI thread. Waits blocking for user input.");

            Workaction result = null;
            Dispatcher.BeginInvoke(() =>
            {
                try
                {
                // Texts are resolved before the picker opens, so its callback needs no further
                // DialogInfo access.
                string progressTitle = DialogInfo.GetProgressTitle(state);
                string progressIcon = DialogInfo.GetProgressIcon(state);
                string title = LocalizationHelper.Translate(GetResourceKey("ErrorMultipleUsbDevicesErrorTitle", state));
                string proceedingMessage = LocalizationHelper.Translate(GetResourceKey("ProceedingMessage", state));
                string cancelingMessage = LocalizationHelper.Translate(GetResourceKey("CancelingMessage", state));
                HideProgress();
                // On Accept the chosen directory is handed to the exporter for its next call and
                // the proceeding text is shown, otherwise the canceling text.
                ServiceLocator.Default.GetInstance<IFileGuiService>().ShowUsbDiskSearch(title, "backup_titlebar_re", delegate(Workaction workaction, string directory)
                {
                    _ignoreProgressEvents = false;
                    if (_disposed)
                        return;

                    result = workaction;
                    if (result == Workaction.Accept)
                    {
                        ServiceLocator.Default.GetInstance<IOperationalDataExporter>().PreSelectedRootPathForNextCall = directory;
                        ShowProgress(progressTitle, progressIcon, proceedingMessage, false, null);
                    }
                    else
                    {
                        ShowProgress(progressTitle, progressIcon, cancelingMessage, false, null);
                    }

                    _errorWaitHandle.Set();
                }, _requiredDiskSpace, false, false);
                }
                catch (ObjectDisposedException e)
                {
                    Log.Warn("HandleUsbDeviceSelection dialog on disposed object.", e);
                }
            });

            try
            {
                if (_disposed)
                    return;

                // Retry is true only when the user accepted a directory.
                _errorWaitHandle.WaitOne();
                lock (_errorLock)
                    outputResultArgs.Retry = result == Workaction.Accept;
            }
            catch (ObjectDisposedException e)
            {
                Log.Warn("HandleUsbDeviceSelection on disposed object.", e);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call with disposing true releases; later calls do nothing.
            if (disposing && !_disposed)
            {
                // Set before release, so handlers that check it stop at once, while those already
                // past the check meet ObjectDisposedException from DialogInfo.
                _disposed = true;
                ReleaseResources();
            }
        }

        private void ReleaseResources()
        {
            lock (_accessLock)
            {
                // Cleared under _accessLock so DialogInfo hands out no info object after this
                // point.
                _dispatcher = null;
                _dialogInfo = null;

                DisposeHelper.Dispose(_errorWaitHandle);
            }
        }

        #endregion
    }
}
