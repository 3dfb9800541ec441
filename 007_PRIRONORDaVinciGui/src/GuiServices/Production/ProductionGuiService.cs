/*
 * Shows the most recent device state messages in a message box on the UI dispatcher, and replaces
 * that box whenever the device state service raises a new message. It also exports the log
 * directory as a zip archive onto the first USB disk. Construction subscribes to the service event
 * and queues an initial check on the dispatcher. The error box paths re-post themselves to the
 * dispatcher when called from another thread, and the id of the last error box is kept so that it
 * can be hidden before a new one is shown. The export runs on a thread pool worker and posts its
 * result boxes back to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ZipStrategy;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Application = PRIRONOR.Spectra.XamlBridge.Framework.View.Application;
using Dispatcher = PRIRONOR.Spectra.XamlBridge.Framework.View.Dispatcher;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Production
{
    public class ProductionGuiService : IProductionGuiService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Caps how many messages are shown: with 35 stored messages, only the last 20 appear,
        /// newest first.
        /// </summary>
        private const int NumberOfLatestRelevantErrors = 20;
        private const string ExportLogFilesTitle = "Export log files";
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly Dispatcher _dispatcher;
        private readonly IDeviceStateService _deviceStateService;
        private readonly IFileSystem _fileSystem;
        private readonly IDateTimeAccess _dateTimeAccess;
        /// <summary>
        /// Id of the last error box shown, or Guid.Empty after it has been hidden through
        /// HideDeviceErrorsMessageBox.
        /// </summary>
        private Guid _deviceErrorsMessageBoxId;
        private bool _disposed;

        #endregion

        #region Constructors

        public ProductionGuiService(IMessageBoxGuiService messageBoxGuiService, IDeviceStateService deviceStateService, IFileSystem fileSystem, IDateTimeAccess dateTimeAccess)
        {
            // Captured from Application.Current at construction, so an application must already
            // exist when this service is built; all later UI work is posted to it.
            _dispatcher = Application.Current.Dispatcher;
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
            _deviceStateService = ParameterHelper.ThrowIfNull(deviceStateService, nameof(deviceStateService));
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, nameof(fileSystem));
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, nameof(dateTimeAccess));
            _deviceStateService.DeviceStateMessageOccurred += OnDeviceStateServiceDeviceStateMessageOccurred;
            // Queued rather than called directly, so messages stored before this service existed
            // are shown once the dispatcher runs its queue.
            _dispatcher.BeginInvoke(HandleDeviceErrors);
        }

        #endregion

        #region IProductionGuiService

        public void ShowDeviceErrors()
        {
            // Calls from other threads are re-posted to the dispatcher and return at once, so any
            // message box work happens on the UI thread.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(ShowDeviceErrors);
                return;
            }

            // Both branches store the returned id, so a later HandleDeviceErrors can hide
            // whichever box was opened here.
            if (!RecentDeviceStateMessages.Any())
            {
                _deviceErrorsMessageBoxId = ShowNoDeviceErrorsMessageBox();
                return;
            }

            _deviceErrorsMessageBoxId = ShowDeviceErrorsMessageBox(RecentDeviceStateMessages);
        }

        public void ExportLogFiles()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(ExportLogFilesTitle, MessageBoxIcon.Information, null, new[] {Workaction.Cancel, Workaction.Accept},
            "Please plug in a USB stick and tap OK.\rExporting the log files can take up to 2 minutes.",
            exportDialogWorkaction =>
            {
                // Only Accept starts the export; Cancel closes the prompt with no further action.
                if (exportDialogWorkaction == Workaction.Accept)
                {
                    // This box gets no work actions, so the user cannot close it. It is hidden by
                    // the callback that the worker posts back to the dispatcher when the export
                    // ends.
                    Guid messageBoxId = _messageBoxGuiService.ShowExtraSmallMessageBox(ExportLogFilesTitle, MessageBoxIcon.Information, null, new Workaction[] { },
                    "Exporting the log files can take up to 2 minutes.", null);
                    ThreadPoolDispatcher.QueueUserWorkItem(() => ExportLogFiles(() => _dispatcher.BeginInvoke(() => _messageBoxGuiService.HideMessageBox(messageBoxId))));
                }
            });
        }

        #endregion

        #region Methods

        private void OnDeviceStateServiceDeviceStateMessageOccurred(object sender, DeviceStateMessageEventArgs deviceStateMessageEventArgs)
        {
            // The event may arrive on any thread; HandleDeviceErrors does the marshalling.
            HandleDeviceErrors();
        }

        private void HandleDeviceErrors()
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(HandleDeviceErrors);
                return;
            }

            // With no messages, any box already open is left as it is; otherwise the previous box
            // is hidden before the refreshed one is shown.
            if (!RecentDeviceStateMessages.Any())
            {
                return;
            }

            HideDeviceErrorsMessageBox();
            ShowDeviceErrors();
        }

        private IEnumerable<DeviceStateMessage> RecentDeviceStateMessages
        {
            get
            {
                // Returns an empty list when there are no messages; otherwise the last 20 are
                // taken in reverse, so the newest message comes first.
                if (!_deviceStateService.DeviceStateMessages.Any())
                {
                    return new List<DeviceStateMessage>();
                }

                return _deviceStateService.DeviceStateMessages.TakeLast(NumberOfLatestRelevantErrors).Reverse();
            }
        }

        private Guid ShowDeviceErrorsMessageBox(IEnumerable<DeviceStateMessage> deviceStateMessages)
        {
            // Each message becomes one text area holding its description, a "Source / Event" line
            // and the icon for its level. ToList builds the content once.
            var content = deviceStateMessages.Select(deviceStateMessage => new TextArea(
                                                            new TextElement(StringHelper.Format("{0}", deviceStateMessage.Description), 1, TextStyle.Normal),
                                                            new TextElement(StringHelper.Format("Source: {0} / Event: {1}", deviceStateMessage.Source, deviceStateMessage.Event), 1, TextStyle.Emphasize),
                                                            GetContentIcon(deviceStateMessage.Level))).ToList();

            return ShowDeviceErrorsMessageBox(content, GetTitleIcon(deviceStateMessages));
        }

        private Guid ShowNoDeviceErrorsMessageBox()
        {
            var content = new List<TextArea> { new TextArea(new TextElement("No device errors found.", 1, TextStyle.Emphasize)) };
            // The info content icon is passed as the title icon of the "no errors" box.
            return ShowDeviceErrorsMessageBox(content, GetContentIcon(DeviceStateLevel.Info));
        }

        private Guid ShowDeviceErrorsMessageBox(IEnumerable<TextArea> content, string icon)
        {
            // The title comes from the localization key, and the close callback does nothing.
            return _messageBoxGuiService.ShowServiceDeviceErrorsMessageBox(LocalizationHelper.Translate("{ServiceGuiServiceDeviceErrorTitle}"), icon, content, () => { });
        }

        private void HideDeviceErrorsMessageBox()
        {
            // Skips the hide when no box is recorded, and clears the id afterwards so the same box
            // is not hidden twice.
            if (_deviceErrorsMessageBoxId != Guid.Empty)
            {
                _messageBoxGuiService.HideMessageBox(_deviceErrorsMessageBoxId);
                _deviceErrorsMessageBoxId = Guid.Empty;
            }
        }

        private static string GetContentIcon(DeviceStateLevel deviceStateLevel)
        {
            // Error and Fatal share the critical icon; any other level yields an empty string.
            switch (deviceStateLevel)
            {
                case DeviceStateLevel.Error:
                case DeviceStateLevel.Fatal:
                    return "message_critical_contentpanel_re";
                case DeviceStateLevel.Warning:
                    return "message_warning_contentpanel_re";
                case DeviceStateLevel.Info:
                    return "message_information_contentpanel_re";
                default:
                    return string.Empty;
            }
        }

        private static string GetTitleIcon(IEnumerable<DeviceStateMessage> deviceStateMessages)
        {
            // The most severe level wins: a list with one Warning and one Info gets the warning
            // title icon, and an empty list gets an empty string.
            if (deviceStateMessages.Any(e=> e.Level == DeviceStateLevel.Error || e.Level == DeviceStateLevel.Fatal))
            {
                return "message_critical_titlebar_re";
            }

            if (deviceStateMessages.Any(e => e.Level == DeviceStateLevel.Warning))
            {
                return "message_warning_titlebar_re";
            }

            if (deviceStateMessages.Any(e => e.Level == DeviceStateLevel.Info))
            {
                return "message_information_titlebar_re";
            }

            return string.Empty;
        }

        private void ExportLogFiles(Action finishedCallback)
        {
            try
            {
                // Runs on a thread pool worker, so every result box below is posted to the
                // dispatcher instead of being shown directly.
                if (!_fileSystem.Directory.Exists(_fileSystem.Catalog.LogDirectory))
                {
                    _dispatcher.BeginInvoke(()=> _messageBoxGuiService.ShowExtraSmallMessageBox(ExportLogFilesTitle, MessageBoxIcon.Critical, null, new[] { Workaction.Cancel }, StringHelper.Format("No log files found. Directory {0} does not exist.", _fileSystem.Catalog.LogDirectory), null));
                    return;
                }

                // Only the first USB disk root is used; the export stops if the list is empty or
                // that root is not an existing directory.
                if (_fileSystem.Catalog.UsbDiskRoots.Count == 0 || !_fileSystem.Directory.Exists(_fileSystem.Catalog.UsbDiskRoots.First()))
                {
                    _dispatcher.BeginInvoke(()=> _messageBoxGuiService.ShowExtraSmallMessageBox(ExportLogFilesTitle, MessageBoxIcon.Critical, null, new[] { Workaction.Cancel }, "No USB stick found. The system needs up to 30 seconds to detect a USB stick after you plugged it in.", null));
                    return;
                }

                string usbDiskRoot = _fileSystem.Catalog.UsbDiskRoots.First();
                string diagnosticsDirectory = Path.Combine(usbDiskRoot, "Diagnostics");

                // The name is stamped in the LogFiles_yyyyMMdd_HHmmss.zip form, so exports made in
                // different seconds get different names.
                string fileName = StringHelper.Format("LogFiles_{0:yyyyMMdd_HHmmss}.zip", _dateTimeAccess.Now);
                string fullZipFileName = Path.Combine(diagnosticsDirectory, fileName);
                // Only IOException is turned into an error box; other exceptions pass out after
                // the finally block has run.
                try
                {
                    _fileSystem.Directory.CreateDirectory(diagnosticsDirectory);
                    ZipFileService zipFileService = new ZipFileService(_fileSystem);
                    // Passes every file that GetFiles returns for the log directory to the
                    // archive.
                    zipFileService.CreateZipArchive(fullZipFileName, _fileSystem.Directory.GetFiles(_fileSystem.Catalog.LogDirectory), false, "Log");
                    _dispatcher.BeginInvoke(()=> _messageBoxGuiService.ShowExtraSmallMessageBox(ExportLogFilesTitle, MessageBoxIcon.Information, null, new[] { Workaction.Accept }, StringHelper.Format("Log files exported to {0}", fullZipFileName), null));
                }
                catch (IOException exception)
                {
                    _dispatcher.BeginInvoke(()=> _messageBoxGuiService.ShowExtraSmallMessageBox(ExportLogFilesTitle, MessageBoxIcon.Critical, null, new[] { Workaction.Accept }, StringHelper.Format("Exporting log files to {0} failed with exception {1}", fullZipFileName, exception.GetFullMessage()), null));
                }
            }
            finally
            {
                // Runs on every path out of the try, including both early returns, so the waiting
                // box opened by the public ExportLogFiles is always hidden.
                finishedCallback();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A repeated call does nothing more than set the flag again. The event is unsubscribed
        /// only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Stops the device state service from calling back into this instance after
                    // disposal, and from holding a reference to it through the handler.
                    _deviceStateService.DeviceStateMessageOccurred -= OnDeviceStateServiceDeviceStateMessageOccurred;
                }
            }

            _disposed = true;
        }

        #endregion
    }
}
