/*
 * Runs the service-menu dialogs of the GUI. GoToContext routes a ServiceContext to a workflow, and
 * each file workflow (backup, restore, support file, balance configuration export, log
 * configuration import) runs the same steps: pick a file service type, pick a USB or file-server
 * target, show a busy message box, then handle a completion callback that is re-posted to the
 * dispatcher thread. Target paths and file names chosen in one step are kept in fields, so the
 * later completion callback can show them. The class also answers mode-change approval requests by
 * probing open UI elements in a fixed order, and shows an error box for each rejected mode change.
 * While the application is in Service operation state, it keeps replacing a queued UI job that
 * shows the recent device state messages. Event subscriptions made in the constructor are removed
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Dispatcher = PRIRONOR.Spectra.XamlBridge.Framework.View.Dispatcher;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Service
{
    public partial class ServiceGuiService : IServiceGuiService, IDisposable
    {
        /// <summary>
        /// Subdirectory names placed under a fixed top folder inside the chosen target directory.
        /// The restore search looks in the same Backup subdirectory that the backup workflow writes
        /// to.
        /// </summary>
        private const string BackupSubdirectory = "Backup";
        private const string SupportSubdirectory = "Support";
        private const string ExportSubdirectory = "Export";
        /// <summary>
        /// Limits how many of the newest device state messages are considered. For example, with 35
        /// messages in the service, only the last 20 count for RecentDeviceStateMessages and
        /// MostUrgentDeviceStateLevel.
        /// </summary>
        private const int NumberOfLatestRelevantDeviceStateMessages = 20;

        /// <summary>
        /// Navigation root used to open and leave contexts in the Dialog scope, which hosts the
        /// service menu and its sub-dialogs.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;
        private readonly IDaVinciApplication _daVinciApplication;
        /// <summary>
        /// Source of the mode-change approval events handled here, and of the user-mode activation
        /// actions run after the deactivate confirmation.
        /// </summary>
        private readonly IServiceModeController _serviceModeController;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        /// <summary>
        /// Runs support file creation, repair backup and cancellation. The restore and import paths
        /// resolve the same interface from ServiceLocator instead.
        /// </summary>
        private readonly IServiceOperationService _serviceOperationService;
        private readonly IFileGuiService _fileGuiService;
        private readonly IUiJobQueue _uiJobQueue;
        /// <summary>
        /// Captured once from Application.Current. Completion callbacks and device events that may
        /// arrive on other threads are re-posted through it before they touch any message box.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly IDeviceStateService _deviceStateService;
        /// <summary>
        /// Created here rather than injected. The ShowDeviceErrors menu path and every queued
        /// ShowDeviceErrorsUiJob share this one instance.
        /// </summary>
        private readonly ShowDeviceErrorsDialog _showDeviceErrorDialog;

        /// <summary>
        /// The job last enqueued by CreateDeviceErrorUiJob. It is kept so that the next
        /// HandleDeviceErrors call or menu request can dequeue it before a new one is shown.
        /// </summary>
        private ShowDeviceErrorsUiJob _showDeviceErrorsUiJob;
        /// <summary>
        /// Id of the error box currently opened by ShowErrorMessage, or Guid.Empty when none is
        /// open. A new mode-change error can then replace the old box instead of stacking on it.
        /// </summary>
        private Guid _messageBoxId;

        /// <summary>
        /// The backup target directory, set when the backup starts. FinishedSavingBackupFile reads
        /// it again to tell the user where the file was written.
        /// </summary>
        private string _backupPath;
        private string _backupFileName;
        /// <summary>
        /// Support file target directory and file name. They are filled before the busy box is
        /// shown and reused in the success message.
        /// </summary>
        private string _supportFileCreationPath;
        private string _supportFileName;
        /// <summary>
        /// Name and directory of the file picked for restore or for log configuration import. Both
        /// workflows write these same two fields.
        /// </summary>
        private string _restoreFileName;
        private string _restorePath;
        /// <summary>
        /// Export target directory and file name, shown in the busy message and again in the
        /// success message.
        /// </summary>
        private string _exportFileName;
        private string _exportPath;

        /// <summary>
        /// Set by Dispose(bool), so a second dispose does not detach the handlers again.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// log4net logger for this class. Check writes to it when a mode-change UI check turns out
        /// true.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        #region Construction

        /// <summary>
        /// Each dependency except localization is checked with ThrowIfNull before use. The
        /// constructor subscribes to operation-state, mode-change and device-state events, so the
        /// instance stays referenced by those sources until Dispose detaches it.
        /// </summary>
        public ServiceGuiService
            (IServiceModeController serviceModeController, IServiceOperationService serviceOperationService,
            INavigationRoot navigationRoot, IDaVinciApplication application, IMessageBoxGuiService messageBoxGuiService, IFileGuiService fileGuiService,
            IUiJobQueue uiJobQueue, ILocalization localization, IDeviceStateService deviceStateService)

        {
            _navigationRoot = navigationRoot.ThrowIfNull("navigationRoot");
            // The dispatcher is read from the running application, not injected, so an application
            // instance must exist when the service is built.
            _dispatcher = Application.Current.Dispatcher;
            _daVinciApplication = application.ThrowIfNull("application");
            // This handler reacts only to changes into or out of Service state and then
            // re-evaluates device errors.
            _daVinciApplication.OperationStateChanged += DaVinciApplicationOnOperationStateChanged;
            _serviceModeController = serviceModeController.ThrowIfNull("serviceModeController");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _serviceOperationService = serviceOperationService.ThrowIfNull("serviceOperationService");
            _fileGuiService = fileGuiService.ThrowIfNull("fileGuiService");
            _uiJobQueue = uiJobQueue.ThrowIfNull("uiJobQueue");
            // The dialog needs the message box service and localization, so it can only be built
            // after _messageBoxGuiService has been assigned above.
            _showDeviceErrorDialog = new ShowDeviceErrorsDialog(_messageBoxGuiService, localization);
            _deviceStateService = deviceStateService.ThrowIfNull("deviceStateService");

            // register for modechange approval events
            _serviceModeController.ModeChangeApprovalRequest += OnModeChangeApprovalRequest;
            _serviceModeController.ModeChangeApprovalResultNotification += OnModeChangeApprovalResultNotification;
            // The service may raise this event on any thread. HandleDeviceErrors re-posts itself
            // to the dispatcher when needed.
            _deviceStateService.DeviceStateMessageOccurred += OnDeviceStateServiceDeviceStateMessageOccurred;

            // initially handle all device errors that occurred.
            _dispatcher.BeginInvoke(HandleDeviceErrors);
        }

        #endregion Construction

        #region IServiceGuiService Members

        /// <summary>
        /// Callable from any thread: a call off the dispatcher thread is posted with BeginInvoke
        /// and returns before navigation happens. Most workflows first leave the Dialog scope, so
        /// their message boxes replace the service menu. AdjustmentStates and Menu navigate inside
        /// the Dialog scope instead. A context value not listed in the switch does nothing.
        /// </summary>
        public void GoToContext(ServiceContext context)
        {
            if (!_dispatcher.CheckAccess())
            {
                // The parameter is copied into a local that the posted lambda captures, and the
                // method re-enters itself on the dispatcher thread.
                var tempContext = context;
                _dispatcher.BeginInvoke(() => GoToContext(tempContext));
                return;
            }

            switch (context)
            {
                case ServiceContext.AdjustmentStates:
                    // the user selected the Adjustment States entry in the service menu, open its content
                    _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.ServiceAdjustmentStates);
                    break;
                case ServiceContext.BackupRepairData:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToBackupRepairDataContext();
                    break;
                // Accepting the confirmation runs the controller's ActivateUserMode. The
                // WithoutUiCheck case below shows the same box but passes a different action.
                case ServiceContext.DeactivateServiceMode:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToDeactivateServiceModeContext(_serviceModeController.ActivateUserMode);
                    break;
                case ServiceContext.DeactivateServiceModeWithoutUiCheck:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToDeactivateServiceModeWithoutUiCheck();
                    break;
                case ServiceContext.Menu:
                    _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.ServiceMenu);
                    break;
                case ServiceContext.RestoreRepairData:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToRestoreRepairDataContext();
                    break;
                case ServiceContext.SaveSupportFile:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToSaveSupportFileContext();
                    break;
                case ServiceContext.DisconnectLars:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToDisconnectLarsContext();
                    break;
                case ServiceContext.ImportLogConfiguration:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToImportLogConfigurationContext();
                    break;
                // The Dialog scope is not left here. GoToConfigureGwpContext either shows a
                // message box or navigates the Dialog scope to the GWP configuration itself.
                case ServiceContext.ConfigureGwp:
                    GoToConfigureGwpContext();
                    break;
                case ServiceContext.ExportBalanceConfiguration:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToExportBalanceConfigurationContext();
                    break;

                // Leaves the Dialog scope and shows the device errors dialog directly, removing
                // any queued device-error job first.
                case ServiceContext.ShowDeviceErrors:
                    _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                    GoToShowDeviceErrorsContext();
                    break;
            }
        }

        /// <summary>
        /// Closes whatever is open in the Dialog scope, the service menu included.
        /// </summary>
        public void Hide()
        {
            _navigationRoot.LeaveContext(ScopeKeys.Dialog);
        }

        /// <summary>
        /// Checks levels from most to least severe over the recent messages and returns the first
        /// level found. For example, recent levels [Info, Warning, Error] give Error. It returns
        /// null when there are no messages, and Info when none is Critical, Error or Warning. Each
        /// Any call reads RecentDeviceStateMessages again, which reads the service's collection
        /// again.
        /// </summary>
        public DeviceStateLevel? MostUrgentDeviceStateLevel
        {
            get
            {
                if (!RecentDeviceStateMessages.Any())
                {
                    return null;
                }

                // Critical is checked first so that a single critical entry among the last 20
                // outranks any number of errors or warnings.
                if (RecentDeviceStateMessages.Any(deviceStateMessage => deviceStateMessage.Level == DeviceStateLevel.Critical))
                {
                    return DeviceStateLevel.Critical;
                }
                
                if (RecentDeviceStateMessages.Any(deviceStateMessage => deviceStateMessage.Level == DeviceStateLevel.Error))
                {
                    return DeviceStateLevel.Error;
                }
                
                if (RecentDeviceStateMessages.Any(deviceStateMessage => deviceStateMessage.Level == DeviceStateLevel.Warning))
                {
                    return DeviceStateLevel.Warning;
                }

                // Reached when messages exist but none is Critical, Error or Warning. Info also
                // covers any other level value.
                return DeviceStateLevel.Info;
            }
        }

        /// <summary>
        /// Takes the last 20 entries of the service's DeviceStateMessages and reverses them. For
        /// example, entries 1 to 25 yield 25, 24, down to 6, and 3 entries yield 3, 2, 1.
        /// </summary>
        private IEnumerable<DeviceStateMessage> RecentDeviceStateMessages
        {
            get
            {
                // With no messages, a new empty list is returned, so callers can always enumerate
                // the result.
                if (!_deviceStateService.DeviceStateMessages.Any())
                {
                    return new List<DeviceStateMessage>();
                }
                else
                {
                    return _deviceStateService.DeviceStateMessages
                        .TakeLast(NumberOfLatestRelevantDeviceStateMessages)
                        .Reverse();
                }
            }
        }

        #endregion IServiceGuiService Members

        #region Import Log Configuration workflow

        /// <summary>
        /// First step of the log configuration import: the user picks a file service type. This
        /// method is also the restart point for Retry and Back later in the workflow.
        /// </summary>
        private void GoToImportLogConfigurationContext()
        {
            _fileGuiService.ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{ServiceMenuImportLogConfigurationTitle}"),
                "save_titlebar_re",
                HandleImportLogFileServiceOptionsCallback,
                mustHaveRecipeHandlingArea: false,
                mustHaveEnoughTimeInBackup: true,
                mustHaveEnoughTimeInRestore: false);
        }

        /// <summary>
        /// Used where only the service type is known. It loads the stored file-server credential
        /// for that type and forwards it to the three-argument overload.
        /// </summary>
        private void HandleImportLogFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedFileServiceType)
        {
            NetworkCredential fileServerCredential = _fileGuiService.LoadFileServerCredential(selectedFileServiceType);
            HandleImportLogFileServiceOptionsCallback(workaction, selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Only Next continues; any other workaction ends the workflow without a message. For USB,
        /// the disk search needs 0 bytes of space and checks the restore time. For the file server,
        /// access to the net share is tested. The import directory is the share itself when
        /// FileServerImportPath is empty, and otherwise Path.Combine of share and import path.
        /// </summary>
        private void HandleImportLogFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType, NetworkCredential credential)
        {
            if (workaction != Workaction.Next)
            {
                return;
            }

            switch (selectedServiceType)
            {
                case FileServiceType.UsbDevice:
                    _fileGuiService.ShowUsbDiskSearch(LocalizationHelper.Translate("{ServiceMenuImportLogConfigurationTitle}"),
                                                      "save_titlebar_re",
                                                      HandleImportLogConfigurationUsbDiskSelectionCallback,
                                                      0,
                                                      freeSpaceNeeded: false,
                                                      isMustHaveEnoughTimeInRestore: true);
                    break;
                case FileServiceType.FileServer:
                    _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{ServiceMenuImportLogConfigurationTitle}"),
                                                         "save_titlebar_re",
                                                         HandleImportLogConfigurationUsbDiskSelectionCallback,
                                                         HandleImportLogFileServiceOptionsCallback,
                                                         SystemSettings.Communication.GetNetShareName,
                                                         string.IsNullOrEmpty(SystemSettings.Communication.FileServerImportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerImportPath),                                                         
                                                         credential,
                                                         ConnectionUse.Import,
                                                         true,
                                                         false);
                    break;
                // Service types other than USB and file server end the workflow here.
                default:
                    return;
            }
        }

        /// <summary>
        /// The USB search reports only a workaction and a directory. This overload adds
        /// FileServiceType.UsbDevice and an empty NetworkCredential, so one handler serves both
        /// targets.
        /// </summary>
        private void HandleImportLogConfigurationUsbDiskSelectionCallback(Workaction workaction, string directory)
        {
            HandleImportLogConfigurationUsbDiskSelectionCallback(
                workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, the file search is posted to the dispatcher. If ShowFileSearch reports a
        /// shown search, the workflow continues in the file selection callback. Otherwise a "files
        /// not found" box is shown, and its Retry restarts the whole import. Back leaves the Dialog
        /// scope and restarts at service type selection. Other workactions do nothing.
        /// </summary>
        private void HandleImportLogConfigurationUsbDiskSelectionCallback(
            Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                _dispatcher.BeginInvoke(() =>
                {
                    if (fileServiceType == FileServiceType.FileServer)
                    {
                        // If a Network Drive is used, make sure it is disconnected afterwards
                        using (new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential))
                        {
                            // Returning from inside the using block still disposes the
                            // NetworkConnection, so the share connection is closed whether or not
                            // files were found.
                            if (ConfigFilesAvailable(directory, fileServiceType, credential))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (ConfigFilesAvailable(directory, fileServiceType, credential))
                        {
                            return;
                        }
                    }

                    // Reached only when no search could be shown. Any partial search UI is hidden
                    // before the message box appears.
                    _fileGuiService.HideFileSearch();
                    _messageBoxGuiService.ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{ServiceGuiServiceFilesNotFoundMessageBoxTitle}"),
                        MessageBoxIcon.Information,
                        Workaction.Retry,
                        new[] { Workaction.Cancel },
                        LocalizationHelper.Translate("{ServiceGuiServiceFilesNotFoundMessageBoxMessage}", _restorePath),
                        retryWorkaction =>
                        {
                            if (retryWorkaction == Workaction.Retry)
                            {
                                // Retry restarts at service type selection. It is posted, so it
                                // runs after this message box callback has returned.
                                _dispatcher.BeginInvoke(GoToImportLogConfigurationContext);
                            }
                        });
                });
            }
            else if (workaction == Workaction.Back)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                GoToImportLogConfigurationContext();
            }
        }

        /// <summary>
        /// Returns what ShowFileSearch returns for *.config files under the directory. A true
        /// result means the search UI is now open and will call
        /// HandleImportLogConfigurationFileSelectionCallback, so this check also opens the search.
        /// </summary>
        private bool ConfigFilesAvailable(string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (_fileGuiService.ShowFileSearch(
                LocalizationHelper.Translate("{ServiceMenuImportLogConfigurationTitle}"),
                "save_titlebar_re",
                directory,
                ".config",
                HandleImportLogConfigurationFileSelectionCallback,
                fileServiceType,
                credential,
                isOnlyFileSelectable: true))
            {
                return true;
            } 
            return false;
        }

        /// <summary>
        /// On Accept, the chosen file's name and directory are stored for the busy message. For a
        /// file of ...\dir\log.config, that gives "log.config" and ...\dir. The import is then
        /// started with HandleImportLogConfigurationFinished as completion, and the busy box stays
        /// until that callback hides all message boxes. Back returns to service type selection.
        /// </summary>
        private void HandleImportLogConfigurationFileSelectionCallback(Workaction workaction, string fileName, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                _restoreFileName = Path.GetFileName(fileName);
                _restorePath = Path.GetDirectoryName(fileName);

                // The operation service is resolved from ServiceLocator here rather than taken
                // from the injected field.
                var operationService = ServiceLocator.Default.GetInstance<IServiceOperationService>();
                operationService.ImportLogConfiguration(fileName, fileServiceType, credential, HandleImportLogConfigurationFinished);

                var workactionCancel = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);
                // This busy box gets a Cancel workaction but no callback handler.
                _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuImportLogConfigurationTitle}"),
                    "save_titlebar_re",
                    null,
                    workactionCancel,
                    new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{FileServiceReadingMessage}", _restoreFileName, _restorePath), 2, TextStyle.Emphasize)) });
            }
            else if (workaction == Workaction.Back)
            {
                _dispatcher.BeginInvoke(GoToImportLogConfigurationContext);
            }
        }

        /// <summary>
        /// May be called on a worker thread, in which case it re-posts itself with the same
        /// arguments. It hides every message box, including the busy box, then shows a success or a
        /// critical failure box.
        /// </summary>
        private void HandleImportLogConfigurationFinished(bool success, string message)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => HandleImportLogConfigurationFinished(success, message));
                return;
            }

            _messageBoxGuiService.HideAllMessageBoxes();

            if (success)
            {
                _messageBoxGuiService.ShowLargeIconMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuImportLogConfigurationTitle}"),
                    "save_titlebar_re",
                    "message_information_large_contentpanel_re",
                    null,
                    new[] { Workaction.Close },
                    new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceImportLogConfigurationSuccessPopupMessage}"), 2, TextStyle.Emphasize)) });
            }
            else
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceImportLogConfigurationFailedPopupTitle}"),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{ServiceImportLogConfigurationFailedPopupMessage}"));
            }
        }

        #endregion Import Log Configuration workflow

        #region Save Support File workflow

        /// <summary>
        /// First step of saving a support file: the user picks a file service type, and the handler
        /// below continues with the chosen target.
        /// </summary>
        private void GoToSaveSupportFileContext()
        {
            _fileGuiService.ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                "save_titlebar_popup_re",
                HandleSupportFileServiceOptionsCallback,
                mustHaveRecipeHandlingArea: false,
                mustHaveEnoughTimeInBackup: true,
                mustHaveEnoughTimeInRestore: false);
        }

        private void HandleSupportFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedFileServiceType)
        {
            NetworkCredential fileServerCredential = _fileGuiService.LoadFileServerCredential(selectedFileServiceType);
            HandleSupportFileServiceOptionsCallback(workaction, selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Only Next continues. The USB search is given 1073741824 bytes, which is 2^30, as its
        /// size argument and skips the restore-time check. The file server is tested with the
        /// export path, or with the bare share when FileServerExportPath is empty.
        /// </summary>
        private void HandleSupportFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServieType, NetworkCredential credential)
        {
            if (workaction != Workaction.Next)
            {
                return;
            }

            switch (selectedServieType)
            {
                case FileServiceType.UsbDevice:
                    _fileGuiService.ShowUsbDiskSearch(LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                                                      "save_titlebar_popup_re",
                                                      HandleSupportFileUsbDiskSelectionCallback,
                                                      1073741824, //1GB
                                                      freeSpaceNeeded: false,
                                                      isMustHaveEnoughTimeInRestore: false);
                    break;
                case FileServiceType.FileServer:
                    _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                                                         "save_titlebar_popup_re",
                                                         HandleSupportFileUsbDiskSelectionCallback,
                                                         HandleSupportFileServiceOptionsCallback,
                                                         SystemSettings.Communication.GetNetShareName,
                                                         string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath),
                                                         credential,
                                                         ConnectionUse.Export,
                                                         true,
                                                         false);
                    break;
            }
        }

        /// <summary>
        /// USB overload; it supplies FileServiceType.UsbDevice and an empty NetworkCredential.
        /// </summary>
        private void HandleSupportFileUsbDiskSelectionCallback(Workaction workaction, string directory)
        {
            HandleSupportFileUsbDiskSelectionCallback(workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, the target becomes the chosen directory plus the fixed top folder plus
        /// Support. CreateSupportFile starts the work and returns a path, and its file name is kept
        /// for the messages. The busy box then offers Cancel. Back restarts the workflow from
        /// service type selection.
        /// </summary>
        private void HandleSupportFileUsbDiskSelectionCallback(
            Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                _supportFileCreationPath =
                    Path.Combine(directory, Path.Combine("NORTHWIND", SupportSubdirectory));

                _supportFileName =
                    Path.GetFileName(_serviceOperationService.CreateSupportFile(
                        _supportFileCreationPath, FinishedSavingSupportFile, fileServiceType, credential));

                // The busy box's Cancel handler asks the service to cancel. A false return means
                // cancelling was refused, which shows a critical box. A true return swaps in a
                // "canceling" busy box, which the cancel completion later closes by hiding all
                // message boxes on the dispatcher.
                _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                    "save_titlebar_popup_re",
                    null,
                    Workaction.Cancel,
                    new[]
                    {
                        new TextArea(
                            new TextElement(
                                LocalizationHelper.Translate(
                                    "{FileServiceSavingMessage}", _supportFileName, _supportFileCreationPath),
                                2,
                                TextStyle.Emphasize))
                    },
                    cancelWorkaction =>
                        {
                            if (!_serviceOperationService.CancelCurrentOperation((success, message) =>
                                {
                                    // The cancel completion may run off the UI thread, so hiding
                                    // the message boxes is posted to the dispatcher.
                                    _dispatcher.BeginInvoke(() => _messageBoxGuiService.HideAllMessageBoxes());
                                }))
                            {
                                _messageBoxGuiService.ShowExtraSmallMessageBox(
                                    LocalizationHelper.Translate("{GlobalCancelFailedTitle}"),
                                    MessageBoxIcon.Critical,
                                    null,
                                    new[] { Workaction.Cancel },
                                    LocalizationHelper.Translate("{GlobalCancelFailedMessage}"));
                            }
                            else
                            {
                                var workactionCancel = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);
                                _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                                    LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                                    "save_titlebar_popup_re",
                                    null,
                                    workactionCancel,
                                    new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceSaveSupportFileCancelingMessage}"), 3, TextStyle.Emphasize)) });
                            }
                        });
            }
            else if (workaction == Workaction.Back)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                GoToSaveSupportFileContext();
            }
        }

        /// <summary>
        /// Completion of CreateSupportFile. It is re-posted when called off the dispatcher, hides
        /// the busy box, and then reports success with the stored file name and path, or shows a
        /// critical failure box.
        /// </summary>
        private void FinishedSavingSupportFile(bool success, string message)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => FinishedSavingSupportFile(success, message));
                return;
            }

            _messageBoxGuiService.HideAllMessageBoxes();

            if (success)
            {
                _messageBoxGuiService.ShowLargeIconMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                    "save_titlebar_popup_re",
                    "message_confirm_large_contentpanel_re",
                    null,
                    Workaction.Close,
                    new[]
                    {
                        new TextArea(
                            new TextElement(
                                LocalizationHelper.Translate(
                                    "{FileServiceSavedMessage}", _supportFileName, _supportFileCreationPath),
                                2,
                                TextStyle.Emphasize))
                    });
            }
            else
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceSaveSupportFileFailedPopupTitle}"),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{ServiceSaveSupportFileFailedPopupMessage}"));
            }
        }

        #endregion Save Support File workflow

        #region Export Balance Configuration workflow

        /// <summary>
        /// First step of exporting the balance configuration, with the same service-option
        /// selection as the other export-type workflows.
        /// </summary>
        private void GoToExportBalanceConfigurationContext()
        {
            _fileGuiService.ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{ServiceMenuExportBalanceConfigurationTitle}"),
                "save_titlebar_popup_re",
                HandleExportBalanceConfigurationOptionsCallback,
                mustHaveRecipeHandlingArea: false,
                mustHaveEnoughTimeInBackup: true,
                mustHaveEnoughTimeInRestore: false);
        }

        private void HandleExportBalanceConfigurationOptionsCallback(Workaction workaction, FileServiceType selectedFileServiceType)
        {
            NetworkCredential fileServerCredential = _fileGuiService.LoadFileServerCredential(selectedFileServiceType);
            HandleExportBalanceConfigurationOptionsCallback(workaction, selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Only Next continues. For USB, the required size comes from the exporter's
        /// RequiredDiskSpaceForExportBalanceConfiguration instead of a fixed number. The
        /// file-server path is built the same way as for the support file.
        /// </summary>
        private void HandleExportBalanceConfigurationOptionsCallback(Workaction workaction, FileServiceType selectedServiceType, NetworkCredential credential)
        {
            if (workaction != Workaction.Next)
            {
                return;
            }

            switch (selectedServiceType)
            {
                case FileServiceType.UsbDevice:
                    // The exporter is resolved from ServiceLocator at each use rather than held in
                    // a field.
                    IOperationalDataExporter exporter = ServiceLocator.Default.GetInstance<IOperationalDataExporter>();
                    _fileGuiService.ShowUsbDiskSearch(LocalizationHelper.Translate("{ServiceMenuExportBalanceConfigurationTitle}"),
                                                      "save_titlebar_popup_re",
                                                      HandleExportBalanceConfigurationUsbDiskSelectionCallback,
                                                      exporter.RequiredDiskSpaceForExportBalanceConfiguration(),
                                                      freeSpaceNeeded: false,
                                                      isMustHaveEnoughTimeInRestore: false);
                    break;

                case FileServiceType.FileServer:
                    _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{ServiceMenuExportBalanceConfigurationTitle}"),
                                                         "save_titlebar_popup_re",
                                                         HandleExportBalanceConfigurationUsbDiskSelectionCallback,
                                                         HandleExportBalanceConfigurationOptionsCallback,
                                                         SystemSettings.Communication.GetNetShareName,
                                                         string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath),
                                                         credential,
                                                         ConnectionUse.Export,
                                                         true,
                                                         false);
                    break;
            }
        }

        /// <summary>
        /// USB overload; it adds FileServiceType.UsbDevice and an empty NetworkCredential.
        /// </summary>
        private void HandleExportBalanceConfigurationUsbDiskSelectionCallback(Workaction workaction, string directory)
        {
            HandleExportBalanceConfigurationUsbDiskSelectionCallback(
                workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, the export goes to the chosen directory plus the fixed top folder plus
        /// Export. ExportBalanceConfiguration returns a path whose file name is stored, and
        /// FinishedExportingBalanceConfiguration receives the result. Back restarts the export
        /// workflow.
        /// </summary>
        private void HandleExportBalanceConfigurationUsbDiskSelectionCallback(
            Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential networkCredential)
        {
            if (workaction == Workaction.Accept)
            {
                _exportPath = Path.Combine(directory, Path.Combine("NORTHWIND", ExportSubdirectory));
                IOperationalDataExporter exporter = ServiceLocator.Default.GetInstance<IOperationalDataExporter>();
                _exportFileName = Path.GetFileName(exporter.ExportBalanceConfiguration(_exportPath, FinishedExportingBalanceConfiguration, fileServiceType, networkCredential));

                // This busy box's Cancel workaction has no handler attached.
                _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuExportBalanceConfigurationTitle}"),
                    "save_titlebar_popup_re",
                    null,
                    new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false),
                    new[]
                    {
                        new TextArea(new TextElement
                            (LocalizationHelper.Translate("{FileServiceSavingMessage}", _exportFileName, _exportPath), 2, TextStyle.Emphasize))
                    });
            }
            else if (workaction == Workaction.Back)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                GoToExportBalanceConfigurationContext();
            }
        }

        /// <summary>
        /// The exporter's completion carries only a success flag. Off the dispatcher it re-posts
        /// itself, then it hides all boxes and shows the saved-file message or a critical error.
        /// </summary>
        private void FinishedExportingBalanceConfiguration(bool success)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => FinishedExportingBalanceConfiguration(success));
                return;
            }

            _messageBoxGuiService.HideAllMessageBoxes();

            if (success)
            {
                _messageBoxGuiService.ShowLargeIconMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuExportBalanceConfigurationTitle}"),
                    "save_titlebar_popup_re",
                    "message_confirm_large_contentpanel_re",
                    null,
                    Workaction.Close,
                    new[]
                    {
                        new TextArea(
                            new TextElement(
                                LocalizationHelper.Translate("{FileServiceSavedMessage}", _exportFileName, _exportPath),
                                2,
                                TextStyle.Emphasize))
                    });
            }
            else
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceExportBalanceConfigurationFailedPopupTitle}"),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{ServiceExportBalanceConfigurationFailedPopupMessage}"));
            }
        }

        #endregion Export Balance Configuration workflow

        #region LARS workflow

        /// <summary>
        /// Asks for confirmation before disconnecting. On Accept, StopLarsConnectedMode of the
        /// locator-resolved mode controller is handed to the worker registered as "BusinessWorker".
        /// Cancel does nothing.
        /// </summary>
        private void GoToDisconnectLarsContext()
        {
            _messageBoxGuiService.ShowSmallMessageBox(
                LocalizationHelper.Translate("{ServiceModeDisconnectLarsPopupTitle}"),
                "disconnect_client_titlebar_re",
                Workaction.Accept,
                Workaction.Cancel,
                new List<TextArea> { new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceModeDisconnectLarsPopupMessage}"), 1, TextStyle.Emphasize)) },
                workaction =>
                {
                    if (workaction == Workaction.Accept)
                    {
                        // Disconnect from host
                        var modeChangeService = ServiceLocator.Default.GetInstance<IServiceModeController>();
                        var worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
                        worker.DoTask(modeChangeService.StopLarsConnectedMode);
                    }
                });
        }

        #endregion LARS workflow

        #region Backup

        /// <summary>
        /// First step of the repair backup: the user chooses USB or file server.
        /// </summary>
        private void GoToBackupRepairDataContext()
        {
            _fileGuiService.ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                "backup_titlebar_re",
                HandleBackupRepairFileOptionsCallback,
                mustHaveRecipeHandlingArea: false,
                mustHaveEnoughTimeInBackup: true,
                mustHaveEnoughTimeInRestore: false);
        }

        private void HandleBackupRepairFileOptionsCallback(Workaction workaction, FileServiceType selectedFileServiceType)
        {
            NetworkCredential fileServerCredential = _fileGuiService.LoadFileServerCredential(selectedFileServiceType);
            HandleBackupRepairFileOptionsCallback(workaction, selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Only Next continues. The USB search is given 2^30 bytes, and the file server is tested
        /// with the export path, falling back to the bare share when that path is empty.
        /// </summary>
        private void HandleBackupRepairFileOptionsCallback(Workaction workaction, FileServiceType selectedServiceType, NetworkCredential credential)
        {
            if (workaction != Workaction.Next)
            {
                return;
            }

            switch (selectedServiceType)
            {
                case FileServiceType.UsbDevice:
                    _fileGuiService.ShowUsbDiskSearch(LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                                                      "backup_titlebar_re",
                                                      HandleBackupUsbDiskSelectionCallback,
                                                      1073741824, //1GB
                                                      freeSpaceNeeded: false,
                                                      isMustHaveEnoughTimeInRestore: false);
                    break;
                case FileServiceType.FileServer:
                    _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                                                         "backup_titlebar_re",
                                                         HandleBackupUsbDiskSelectionCallback,
                                                         HandleBackupRepairFileOptionsCallback,
                                                         SystemSettings.Communication.GetNetShareName,
                                                         string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath),
                                                         credential,
                                                         ConnectionUse.Export,
                                                         true,
                                                         false);
                    break;
            }
        }

        /// <summary>
        /// USB overload; it adds FileServiceType.UsbDevice and an empty NetworkCredential.
        /// </summary>
        private void HandleBackupUsbDiskSelectionCallback(Workaction workaction, string directory)
        {
            HandleBackupUsbDiskSelectionCallback(workaction, directory, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, the backup goes to the chosen directory plus the fixed top folder plus
        /// Backup, the same location the restore search later reads. StartRepairBackup returns the
        /// backup file path, and only its file name is kept. The busy box's Cancel follows the same
        /// cancel-or-report pattern as the support file workflow.
        /// </summary>
        private void HandleBackupUsbDiskSelectionCallback(Workaction workaction, string directory, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                _backupPath = Path.Combine(directory, Path.Combine("NORTHWIND", BackupSubdirectory));
                _backupFileName = Path.GetFileName(_serviceOperationService.StartRepairBackup(_backupPath, FinishedSavingBackupFile));
                _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                    "backup_titlebar_re",
                    null,
                    Workaction.Cancel,
                    new[]
                    {
                        new TextArea(new TextElement(LocalizationHelper.Translate("{FileServiceSavingMessage}", _backupFileName, _backupPath), 2, TextStyle.Emphasize))
                    },
                    cancelWorkaction =>
                    {
                        // A false return means the running backup could not be cancelled, and a
                        // critical box says so. A true return shows a canceling message until the
                        // cancel completion hides all boxes.
                        if (!_serviceOperationService.CancelCurrentOperation((success, message) =>
                            {
                                _dispatcher.BeginInvoke(() => _messageBoxGuiService.HideAllMessageBoxes());
                            }))
                        {
                            _messageBoxGuiService.ShowExtraSmallMessageBox(
                                LocalizationHelper.Translate("{GlobalCancelFailedTitle}"),
                                MessageBoxIcon.Critical,
                                null,
                                new[] { Workaction.Cancel },
                                LocalizationHelper.Translate("{GlobalCancelFailedMessage}"));
                        }
                        else
                        {
                            var workactionCancel = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);
                            _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                                LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                                "save_titlebar_popup_re",
                                null,
                                workactionCancel,
                                new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceMenuBackupRepairDataCancelingMessage}"), 3, TextStyle.Emphasize)) });
                        }
                    });
            }
            else if (workaction == Workaction.Back)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                GoToBackupRepairDataContext();
            }
        }

        /// <summary>
        /// Completion of StartRepairBackup. It is re-posted to the dispatcher when needed, closes
        /// the busy box, and reports the stored backup name and path or a critical failure.
        /// </summary>
        private void FinishedSavingBackupFile(bool success, string message)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => FinishedSavingBackupFile(success, message));
                return;
            }

            _messageBoxGuiService.HideAllMessageBoxes();

            if (success)
            {
                _messageBoxGuiService.ShowLargeIconMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                    "backup_titlebar_re",
                    "message_confirm_large_contentpanel_re",
                    null,
                    Workaction.Close,
                    new[]
                    {
                        new TextArea(
                            new TextElement(LocalizationHelper.Translate("{FileServiceSavedMessage}", _backupFileName, _backupPath), 2, TextStyle.Emphasize))
                    });
            }
            else
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceBackupRepairDataFailedPopupTitle}"),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{ServiceBackupRepairDataFailedPopupMessage}"));
            }
        }

        #endregion Backup

        #region Restore

        /// <summary>
        /// First step of restoring repair data. The chosen target is then searched for backup
        /// files.
        /// </summary>
        private void GoToRestoreRepairDataContext()
        {
            _fileGuiService.ShowFileServiceOptionSelection(
                LocalizationHelper.Translate("{ServiceMenuRestoreRepairDataTitle}"),
                "restore_titlebar_re",
                HandleRestoreRepairFileOperationsCallback,
                mustHaveRecipeHandlingArea: false,
                mustHaveEnoughTimeInBackup: true,
                mustHaveEnoughTimeInRestore: false);
        }

        private void HandleRestoreRepairFileOperationsCallback(Workaction workaction, FileServiceType selectedFileServiceType)
        {
            NetworkCredential fileServerCredential = _fileGuiService.LoadFileServerCredential(selectedFileServiceType);
            HandleRestoreRepairFileOperationsCallback(workaction, selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Only Next continues. The USB search needs 0 bytes and checks the restore time. The file
        /// server is tested with the export path and ConnectionUse.Export, which is the same
        /// location the backup workflow writes to.
        /// </summary>
        private void HandleRestoreRepairFileOperationsCallback(Workaction workaction, FileServiceType selectedServiceType, NetworkCredential credential)
        {
            if (workaction != Workaction.Next)
            {
                return;
            }

            switch (selectedServiceType)
            {
                case FileServiceType.UsbDevice:
                    _fileGuiService.ShowUsbDiskSearch(LocalizationHelper.Translate("{ServiceMenuRestoreRepairDataTitle}"),
                                                      "restore_titlebar_re",
                                                      HandleRestoreUsbDiskSelectionCallback,
                                                      0,
                                                      freeSpaceNeeded: false,
                                                      isMustHaveEnoughTimeInRestore: true);
                    break;
                case FileServiceType.FileServer:
                    _fileGuiService.TestFileServerAccess(LocalizationHelper.Translate("{ServiceMenuRestoreRepairDataTitle}"),
                                                         "restore_titlebar_re",
                                                         HandleRestoreUsbDiskSelectionCallback,
                                                         HandleRestoreRepairFileOperationsCallback,
                                                         SystemSettings.Communication.GetNetShareName,
                                                         string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath),
                                                         credential,
                                                         ConnectionUse.Export,
                                                         true,
                                                         false);
                    break;
            }
        }

        /// <summary>
        /// USB overload; it adds FileServiceType.UsbDevice and an empty NetworkCredential.
        /// </summary>
        private void HandleRestoreUsbDiskSelectionCallback(Workaction workaction, string path)
        {
            HandleRestoreUsbDiskSelectionCallback(workaction, path, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, a search for files with ServiceBackupFileExtension is posted, looking below
        /// the fixed top folder and the Backup subdirectory of the chosen path. If no search is
        /// shown, a "files not found" box offers Retry, which restarts the restore workflow. Back
        /// leaves the Dialog scope and restarts.
        /// </summary>
        private void HandleRestoreUsbDiskSelectionCallback(Workaction workaction, string path, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                _dispatcher.BeginInvoke(() =>
                {
                    if (_fileGuiService.ShowFileSearch(
                        LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                        "restore_titlebar_re",
                        Path.Combine(path, Path.Combine("NORTHWIND", BackupSubdirectory)),
                        ServiceOperationService.ServiceBackupFileExtension,
                        HandleFileSelectionCallback,
                        fileServiceType,
                        credential,
                        isOnlyFileSelectable: true))
                    {
                        return;
                    }

                    _fileGuiService.HideFileSearch();
                    _messageBoxGuiService.ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{ServiceGuiServiceFilesNotFoundMessageBoxTitle}"),
                        MessageBoxIcon.Information,
                        Workaction.Retry,
                        new[] { Workaction.Cancel },
                        LocalizationHelper.Translate("{ServiceGuiServiceFilesNotFoundMessageBoxMessage}", _restorePath),
                        retryWorkaction =>
                        {
                            if (retryWorkaction == Workaction.Retry)
                            {
                                _dispatcher.BeginInvoke(GoToRestoreRepairDataContext);
                            }
                        });
                });
            }
            else if (workaction == Workaction.Back)
            {
                _navigationRoot.LeaveContext(ScopeKeys.Dialog);
                GoToRestoreRepairDataContext();
            }
        }

        /// <summary>
        /// On Accept, the picked file is validated first. An invalid file shows a box whose Accept
        /// reopens the search in the same directory, and restarts the whole workflow if that search
        /// cannot be shown. A valid file starts the restore initialization under a busy box that
        /// uses InitFunc as its cancel handler. Back restarts the workflow on the dispatcher.
        /// </summary>
        private void HandleFileSelectionCallback(Workaction workaction, string zipFile, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Cancel handler for the restore busy box. It uses the same two outcomes as backup: a
            // critical box when cancelling is refused, or a canceling message that the cancel
            // completion later closes.
            void InitFunc(Workaction cancelWorkaction)
            {
                if (!_serviceOperationService.CancelCurrentOperation((success, message) =>
                {
                    _dispatcher.BeginInvoke(() => _messageBoxGuiService.HideAllMessageBoxes());
                }))
                {
                    _messageBoxGuiService.ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{GlobalCancelFailedTitle}"),
                        MessageBoxIcon.Critical,
                        null,
                        new[] { Workaction.Cancel },
                        LocalizationHelper.Translate("{GlobalCancelFailedMessage}"));
                }
                else
                {
                    var workactionCancel = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);
                    _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                        LocalizationHelper.Translate("{ServiceMenuSaveSupportFileTitle}"),
                        "save_titlebar_popup_re",
                        null,
                        workactionCancel,
                        new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceMenuRestoreRepairDataCancelingMessage}"), 3, TextStyle.Emphasize)) });
                    }
            }

            if (workaction == Workaction.Accept)
            {
                var operationService = ServiceLocator.Default.GetInstance<IServiceOperationService>();
                // Name and directory are stored before validation, so both the invalid-file
                // message and the busy message can show them.
                _restoreFileName = Path.GetFileName(zipFile);
                _restorePath = Path.GetDirectoryName(zipFile);
                // The file is validated synchronously, on the calling thread, before any restore
                // work starts.
                bool valid = operationService.ValidateRepairRestoreFile(zipFile);

                if (!valid)
                {
                    _messageBoxGuiService.ShowExtraSmallMessageBox(
                        LocalizationHelper.Translate("{ServiceGuiServiceFileNotValidMessageBoxTitle}"),
                        MessageBoxIcon.Information,
                        Workaction.Accept,
                        new[] { Workaction.Cancel },
                        LocalizationHelper.Translate("{ServiceGuiServiceFileNotValidMessageBoxMessage}", _restoreFileName),
                        retryWorkaction =>
                        {
                            if (retryWorkaction == Workaction.Accept)
                            {
                                if (!_fileGuiService.ShowFileSearch(
                                    LocalizationHelper.Translate("{ServiceMenuBackupRepairDataTitle}"),
                                    "restore_titlebar_re",
                                    _restorePath,
                                    ServiceOperationService.ServiceBackupFileExtension,
                                    HandleFileSelectionCallback,
                                    fileServiceType,
                                    credential,
                                    isOnlyFileSelectable: true))
                                {
                                    _dispatcher.BeginInvoke(GoToRestoreRepairDataContext);
                                }
                            }
                        });
                }
                else
                {
                    // Initialization is started before the busy box appears.
                    // HandleFinishedRepairRestoreInitialization closes that box and asks the user
                    // to finish or undo.
                    operationService.StartRepairRestoreInitialization(zipFile, HandleFinishedRepairRestoreInitialization);
                    _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                        LocalizationHelper.Translate("{ServiceMenuRestoreRepairDataTitle}"),
                        "restore_titlebar_re",
                        null,
                        Workaction.Cancel,
                        new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{FileServiceReadingMessage}", _restoreFileName, _restorePath), 2, TextStyle.Emphasize)) },
                        InitFunc);
                }
            }
            else if (workaction == Workaction.Back)
            {
                _dispatcher.BeginInvoke(GoToRestoreRepairDataContext);
            }
        }

        /// <summary>
        /// After a successful initialization, the user must choose. DestructiveRestore calls
        /// RebootAfterRepairRestoreInitialization, and any other choice calls
        /// StartUndoRepairRestoreInitialization with a null callback. A failed initialization shows
        /// only a critical box. Off-dispatcher calls are re-posted first.
        /// </summary>
        private void HandleFinishedRepairRestoreInitialization(bool success, string message)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => HandleFinishedRepairRestoreInitialization(success, message));
                return;
            }

            _messageBoxGuiService.HideAllMessageBoxes();

            if (success)
            {
                _messageBoxGuiService.ShowLargeIconMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuRestoreRepairDataTitle}"),
                    "restore_titlebar_re",
                    "message_information_large_contentpanel_re",
                    Workaction.DestructiveRestore,
                    Workaction.Cancel,
                    new List<TextArea>
                    {
                        new TextArea(new TextElement(LocalizationHelper.Translate("{RestoreRepairDataPopupMessage}"), 2, TextStyle.Emphasize))
                    },
                    innerWorkaction =>
                    {
                        if (innerWorkaction == Workaction.DestructiveRestore)
                        {
                            ServiceLocator.Default.GetInstance<IServiceOperationService>().RebootAfterRepairRestoreInitialization();
                        }
                        else
                        {
                            ServiceLocator.Default.GetInstance<IServiceOperationService>().StartUndoRepairRestoreInitialization(null);
                        }
                    });
            }
            else
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceRestoreRepairDataFailedPopupTitle}"),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    LocalizationHelper.Translate("{ServiceRestoreRepairDataFailedPopupMessage}"));
            }
        }

        #endregion Restore

        #region Service Mode

        /// <summary>
        /// Shows the deactivate confirmation and runs the supplied action only on Accept. Any other
        /// workaction leaves service mode active. GoToContext passes either ActivateUserMode or
        /// ActivateUserModeWithoutUiCheck.
        /// </summary>
        private void GoToDeactivateServiceModeContext(Action activateUserModeAction)
        {
            _messageBoxGuiService.ShowLargeIconMessageBox(
                LocalizationHelper.Translate("{ServiceMenuDeactivateServiceModeTitle}"),
                "service_mode_deactivate_titlebar_re",
                "message_information_large_contentpanel_re",
                Workaction.Accept,
                Workaction.Cancel,
                new List<TextArea>() { new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceMenuDeactivateServiceModeMessage}"), 3, TextStyle.Emphasize)) },
                    workaction =>
                    {
                        if (workaction != Workaction.Accept)
                        {
                            return;
                        }
                        activateUserModeAction();
                    });
        }

        /// <summary>
        /// Same confirmation as <see cref="GoToDeactivateServiceModeContext"/>, but Accept
        /// switches to user mode without the UI check.
        /// </summary>
        private void GoToDeactivateServiceModeWithoutUiCheck()
        {
            GoToDeactivateServiceModeContext(_serviceModeController.ActivateUserModeWithoutUiCheck);
        }

        #endregion Service Mode

        #region GWP

        /// <summary>
        /// The user must be permitted Operation.ChangeSettings, or a critical box is shown and
        /// nothing else happens. If GWP approved mode is enabled, the user is asked to disable it,
        /// and only DestructiveAccept sets it to false. If it is disabled, the GWP configuration
        /// dialog opens in the Dialog scope.
        /// </summary>
        private void GoToConfigureGwpContext()
        {
            var permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
            if (!permissionService.IsPermitted(Operation.ChangeSettings))
            {
                _messageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuConfigureGwpTitleNoPermission}"),
                    MessageBoxIcon.Critical,
                    null,
                    new List<Workaction> { Workaction.Close },
                    LocalizationHelper.Translate("{ServiceMenuConfigureGwpMessageNoPermission}"));

                return;
            }

            var qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();

            // The same qualityStateService instance is captured by the callback below, so the flag
            // is cleared on the instance that was read.
            if (qualityStateService.GwpApprovedModeEnabled)
            {
                _messageBoxGuiService.ShowSmallMessageBox(
                    LocalizationHelper.Translate("{ServiceMenuConfigureGwpTitle}"),
                    "gwp_configuration_titlebar_re",
                    Workaction.DestructiveAccept,
                    Workaction.Cancel,
                    new List<TextArea>
                    { 
                        new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceMenuConfigureGwpMessageDeactivate}"), 3, TextStyle.Normal)),
                        new TextArea(new TextElement(LocalizationHelper.Translate("{ServiceMenuConfigureGwpQuestionDeactivate}"), 3, TextStyle.Destructive))
                    },
                    workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }

                        qualityStateService.GwpApprovedModeEnabled = false;
                    });
            }
            else
            {
                _navigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.ServiceGwpConfiguration);
            }
        }

        #endregion

        #region ModeChange

        /// <summary>
        /// The UI state queried below is read on the dispatcher thread, so a request raised from
        /// another thread is run there and waited for. The answer is given by writing
        /// e.ModeChangeApprovalResult.
        /// </summary>
        private void OnModeChangeApprovalRequest(object sender, ModeChangeApprovalEventArgs e)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.Invoke(() => OnModeChangeApprovalRequest(sender, e));
                return;
            }

            // The default is Approved, and it changes to UiNotReady only if one of the checks
            // below returns true.
            ModeChangeApprovalResult approvalResult = ModeChangeApprovalResult.Approved;

            IApplicationGuiService applicationGuiService = ServiceLocator.Default.GetInstance<IApplicationGuiService>();
            #region DetailedModeChangeLog
            // This value is true when GetContextsActive returns false for this key list, and it is
            // logged under the name "Context". Each later check runs only while all earlier ones
            // are false, so a request logs at most the first reason found.
            var isContextActive = Check(() => !applicationGuiService.GetContextsActive(new[] {
                    ContextKeys.TopFlyIn,
                    ContextKeys.TopFlyInStandaloneContent,
                    ContextKeys.TaskProtocol,
                    ContextKeys.LeftFlyIn,
                    ContextKeys.LeftFlyInStandaloneContent,
                    ContextKeys.RightFlyIn,
                    ContextKeys.RightFlyInStandalone,
                    ContextKeys.RightFlyInStandaloneContent,
                    ContextKeys.ServiceWorkScreen,
                    ContextKeys.TaskWorkScreen,
                    ContextKeys.WeighingItemWorkflowPrimaryActionXpr,
                    ContextKeys.WeighingItemWorkflowPrimaryActionXsr,
                    ContextKeys.WeighingItemWorkflowGuidance,
                    ContextKeys.StatusBar,
                    ContextKeys.BusyIndicator,
                    ContextKeys.Header,
                    ContextKeys.SampleChangerWorkflowActionButton }), "Context");

            var isAnyStandaloneFlyInOpen = false;
            if (!isContextActive)
            {
                // From here on, every check is guarded by the negation of all previous results.
                // For example, if a standalone fly-in is open, the input-control, dialog, message,
                // settings, workflow, status-bar and busy-indicator properties are never read.
                isAnyStandaloneFlyInOpen = Check(() => applicationGuiService.IsAnyStandaloneFlyInOpen, "IsAnyStandaloneFlyInOpen");
            }

            var isAnyInputControlShown = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen)
            {
                isAnyInputControlShown = Check(() => applicationGuiService.IsAnyInputControlShown, "IsAnyInputControlShown");
            }

            var isAnyGenericDialogOpen = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen && !isAnyInputControlShown)
            {
                isAnyGenericDialogOpen = Check(() => applicationGuiService.IsAnyGenericDialogOpen, "IsAnyGenericDialogOpen");
            }

            var isAnyMessageShown = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen && !isAnyInputControlShown && !isAnyGenericDialogOpen)
            {
                isAnyMessageShown = Check(() => applicationGuiService.IsAnyMessageShown, "IsAnyMessageShown");
            }

            var isAnyStandaloneSettingsDialogOpen = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen && !isAnyInputControlShown && !isAnyGenericDialogOpen && !isAnyMessageShown)
            {
                isAnyStandaloneSettingsDialogOpen = Check(() => applicationGuiService.IsAnyStandaloneSettingsDialogOpen, "IsAnyStandaloneSettingsDialogOpen");
            }

            var isUserWorkflowShown = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen && !isAnyInputControlShown && !isAnyGenericDialogOpen && !isAnyMessageShown && !isAnyStandaloneSettingsDialogOpen)
            {
                isUserWorkflowShown = Check(() => applicationGuiService.IsUserWorkflowShown, "IsUserWorkflowShown");
            }

            var isStandaloneStatusBarOpen = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen && !isAnyInputControlShown && !isAnyGenericDialogOpen && !isAnyMessageShown && !isAnyStandaloneSettingsDialogOpen && !isUserWorkflowShown)
            {
                // The status bar service is resolved under the key "StatusBarServiceStandalone",
                // and a progress shown on it counts as UI not ready.
                isStandaloneStatusBarOpen = Check(() => ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").IsProgressShown, "IStatusBarService standalone");
            }

            var isBusyIndicatorOpen = false;
            if (!isContextActive && !isAnyStandaloneFlyInOpen && !isAnyInputControlShown && !isAnyGenericDialogOpen && !isAnyMessageShown && !isAnyStandaloneSettingsDialogOpen && !isUserWorkflowShown && !isStandaloneStatusBarOpen)
            {
                isBusyIndicatorOpen = Check(() => ServiceLocator.Default.GetInstance<IBusyIndicatorService>().IsShown, "BusyIndicatorShown");
            }
            #endregion
            // Because later flags stay false once one check is true, this test amounts to whether
            // any check hit at all.
            if (isContextActive || isAnyStandaloneFlyInOpen || isAnyInputControlShown ||
                isAnyGenericDialogOpen || isAnyMessageShown || isAnyStandaloneSettingsDialogOpen ||
                isUserWorkflowShown || isStandaloneStatusBarOpen || isBusyIndicatorOpen)
            {
                approvalResult = ModeChangeApprovalResult.UiNotReady;
            }

            // The result is written on every path, since the requester reads it from the event
            // args after the handler returns.
            e.ModeChangeApprovalResult = approvalResult;
        }

        /// <summary>
        /// Runs the probe and returns its value, logging the name at Info level only when it is
        /// true. A false result is not logged, and an exception from the probe propagates to the
        /// approval handler.
        /// </summary>
        private static bool Check(Func<bool> func, string name)
        {
            if (func())
            {
                Log.Info($"Check '{name}' is true.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a title from the operation and a message from the approval result, then shows
        /// them with ShowErrorMessage. Approved and unlisted results show nothing. Denied shows a
        /// message only for the service-mode operations and StartLarsConnection, so a denied
        /// ActivateUserMode is silent. An unlisted operation keeps an empty title.
        /// </summary>
        private void OnModeChangeApprovalResultNotification(object sender, ModeChangeApprovalEventArgs e)
        {
            string title = string.Empty;
            switch (e.ModeChangeOperation)
            {
                case ModeChangeOperation.ActivateServiceMode:
                case ModeChangeOperation.ServiceModeButtonPressed:
                    title = LocalizationHelper.Translate("{ServiceGuiServiceServiceModeActivationErrorTitle}");
                    break;

                case ModeChangeOperation.ActivateUserMode:
                    title = LocalizationHelper.Translate("{ServiceGuiServiceUserModeActivationErrorTitle}");
                    break;

                case ModeChangeOperation.StartLarsConnection:
                    title = LocalizationHelper.Translate("{ServiceGuiServiceLarsConnectionErrorTitle}");
                    break;
            }

            switch (e.ModeChangeApprovalResult)
            {
                case ModeChangeApprovalResult.Denied:
                    switch (e.ModeChangeOperation)
                    {
                        case ModeChangeOperation.ActivateServiceMode:
                        case ModeChangeOperation.ServiceModeButtonPressed:
                            ShowErrorMessage(title, LocalizationHelper.Translate("{ServiceGuiServiceServiceModeActivationPermissionErrorMessage}"));
                            break;
                        case ModeChangeOperation.StartLarsConnection:
                            ShowErrorMessage(title, LocalizationHelper.Translate("{ServiceGuiServiceLarsPermissionErrorMessage}"));
                            break;
                    }
                    break;
                case ModeChangeApprovalResult.Forbidden:
                    ShowErrorMessage(title, LocalizationHelper.Translate("{ServiceGuiServiceNotInUserModeErrorMessage}"));
                    break;
                case ModeChangeApprovalResult.LegalForTradeRestriction:
                    ShowErrorMessage(title, LocalizationHelper.Translate("{ServiceGuiServiceLegalForTradeRestrictionsErrorMessage}"));
                    break;
                case ModeChangeApprovalResult.InternalError:
                    ShowErrorMessage(title, LocalizationHelper.Translate("{ServiceGuiServiceInternalErrorMessage}"));
                    break;
                case ModeChangeApprovalResult.UiNotReady:
                    ShowErrorMessage(title, LocalizationHelper.Translate("{ServiceGuiServiceModeActivationUiNotReadyErrorMessage}"));
                    break;
            }
        }

        #endregion

        #region ShowDeviceErrors

        /// <summary>
        /// Any queued device-error job is removed first, so the queue does not show the same dialog
        /// again. The dialog is then shown directly with the recent messages and an empty close
        /// callback.
        /// </summary>
        private void GoToShowDeviceErrorsContext()
        {
            RemoveObsoleteDeviceErrorUiJob();
            _showDeviceErrorDialog.Show(RecentDeviceStateMessages, () => { });
        }

        private void DaVinciApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs operationStateChangedEventArgs)
        {
            // Only transitions into or out of Service state matter. On leaving Service,
            // HandleDeviceErrors removes the queued job and then returns, because the state is no
            // longer Service.
            if (operationStateChangedEventArgs.PreviousState == OperationState.Service ||
                operationStateChangedEventArgs.CurrentState == OperationState.Service)
            {
                HandleDeviceErrors();
            }
        }

        /// <summary>
        /// Each new device state message rebuilds the queued job from the current last 20 messages.
        /// </summary>
        private void OnDeviceStateServiceDeviceStateMessageOccurred(object sender, DeviceStateMessageEventArgs deviceStateMessageEventArgs)
        {
            HandleDeviceErrors();
        }

        /// <summary>
        /// Runs on the dispatcher and always dequeues the previous job first. It then enqueues a
        /// new job only in Service state with at least one recent message. For example, three
        /// messages arriving in Service state each replace the queued job, leaving one job built
        /// from the newest messages.
        /// </summary>
        private void HandleDeviceErrors()
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(HandleDeviceErrors);
                return;
            }

            RemoveObsoleteDeviceErrorUiJob();

            if (_daVinciApplication.OperationState != OperationState.Service)
            {
                return;
            }

            if (!RecentDeviceStateMessages.Any())
            {
                return;
            }

            // The RecentDeviceStateMessages sequence is passed on as it is; the job decides when
            // to read it.
            CreateDeviceErrorUiJob(RecentDeviceStateMessages);
        }

        private void CreateDeviceErrorUiJob(IEnumerable<DeviceStateMessage> deviceStateMessages)
        {
            // The job is stored before it is enqueued, so a later RemoveObsoleteDeviceErrorUiJob
            // can find and dequeue it.
            _showDeviceErrorsUiJob = new ShowDeviceErrorsUiJob(deviceStateMessages, _showDeviceErrorDialog);
            _uiJobQueue.Enqueue(_showDeviceErrorsUiJob);
        }

        private void RemoveObsoleteDeviceErrorUiJob()
        {
            // Nothing is dequeued until the first job has been created.
            if (_showDeviceErrorsUiJob != null)
            {
                _uiJobQueue.Dequeue(_showDeviceErrorsUiJob, true);
            }
        }
        #endregion

        /// <summary>
        /// Shows one critical error box at a time. A still-open previous box is hidden by its id
        /// before the new one is shown. The close callback resets the id to Guid.Empty, so a box
        /// the user already closed is not hidden again. Off-thread calls are re-posted to
        /// Application.Current's dispatcher.
        /// </summary>
        private void ShowErrorMessage(string title, string message)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => ShowErrorMessage(title, message));
                return;
            }

            if (_messageBoxId != Guid.Empty)
            {
                _messageBoxGuiService.HideMessageBox(_messageBoxId);
            }
            _messageBoxId = _messageBoxGuiService.ShowExtraSmallMessageBox(title,
                MessageBoxIcon.Critical,
                null,
                new[] { Workaction.Close },
                message,
                workaction => _messageBoxId = Guid.Empty);
        }

        #region IDisposable Members

        /// <summary>
        /// Detaches the event handlers through Dispose(true) and suppresses finalization of this
        /// instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, removes the handlers added in the constructor from the application,
        /// the mode controller and the device state service, so they no longer call into this
        /// instance. The _disposed flag turns later calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_daVinciApplication != null)
                    {
                        _daVinciApplication.OperationStateChanged -= DaVinciApplicationOnOperationStateChanged;
                    }

                    if (_serviceModeController != null)
                    {
                        _serviceModeController.ModeChangeApprovalRequest -= OnModeChangeApprovalRequest;
                        _serviceModeController.ModeChangeApprovalResultNotification -= OnModeChangeApprovalResultNotification;
                    }

                    _deviceStateService.DeviceStateMessageOccurred -= OnDeviceStateServiceDeviceStateMessageOccurred;
                }
            }
            _disposed = true;
        }

        #endregion IDisposable Members
    }
}
