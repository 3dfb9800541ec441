/*
 * Runs the fatal error screen. It builds a readable error identification from the stored context
 * text and exception, and lets the user reboot, switch between the summary and detail views, reset
 * the balance, or export the log files. Entering the context first swallows all hard key presses,
 * then shows the view. Reset balance goes straight to the balance dialog, or first through a block
 * password prompt or an elevated login, depending on permission and terminal type. Log export runs
 * on a thread pool worker, and the enable flag is cleared before it starts and set again on the UI
 * dispatcher when it ends.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ZipStrategy;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model class of the fatal error.
    /// </summary>
    public class FatalErrorViewModel : NavigatableViewModel
    {
        #region Fields

        /// <summary>
        /// Every catch block in this class logs through this logger and continues, so failures on
        /// the fatal error screen are recorded instead of propagated.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(FatalErrorViewModel));
        /// <summary>
        /// Shared by all instances: the static constructor registers properties on it and each
        /// instance passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<FatalErrorViewModel> TypeDescriptor = GetTypeDescriptor<FatalErrorViewModel>();

        /// <summary>
        /// Starts true in the constructor, is set false while an export runs, and is set true again
        /// by OnEndExportLogFiles.
        /// </summary>
        private bool _isExportDiagnosticReportCommandEnabled;
        /// <summary>
        /// Ensures the KeyPressed handler is attached at most once per instance, even if the
        /// context is entered repeatedly.
        /// </summary>
        private bool _switchOffHardkeysDone;

        /// <summary>
        /// Stored after ThrowIfNull in the constructor and used only by the reboot handler.
        /// </summary>
        private readonly IResetService _resetService;
        /// <summary>
        /// Supplies the USB and SD card roots, the log directory and the directory operations used
        /// by the export.
        /// </summary>
        private readonly IFileSystem _fileSystem;
        #endregion

        #region Constructor

        /// <summary>
        /// Runs once per type, before any instance exists, so the mapped commands and properties
        /// are registered before the base constructor receives the descriptor.
        /// </summary>
        static FatalErrorViewModel()
        {
            TypeDescriptor.MapProperty(vm => vm.RebootCommand);
            TypeDescriptor.MapProperty(vm => vm.ShowErrorIdentificationCommand);
            TypeDescriptor.MapProperty(vm => vm.HideErrorIdentificationCommand);
            TypeDescriptor.MapProperty(vm => vm.ResetBalanceCommand);
            TypeDescriptor.MapProperty(vm => vm.ExportDiagnosticReportCommand);
            TypeDescriptor.MapProperty(vm => vm.ErrorIdentification);
            TypeDescriptor.MapProperty(vm => vm.ResetBalanceButtonText);
            TypeDescriptor.MapProperty(vm => vm.IsResetBalanceAvailable);
        }

        /// <summary>
        /// Initializes a new instance of the FatalErrorViewModel class.
        /// </summary>
        /// <param name="context">A context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="resetService">A reset service.</param>
        /// <param name="fileSystem">The file system.</param>
        public FatalErrorViewModel(IContext context, INavigationRoot navigationRoot, IResetService resetService, IFileSystem fileSystem)
          : base(TypeDescriptor, context, navigationRoot)
        {
            // Both dependencies are passed through ThrowIfNull before they are stored.
            _resetService = resetService = resetService.ThrowIfNull("resetService");
            _fileSystem = fileSystem = fileSystem.ThrowIfNull("fileSystem");
            // Each command simply forwards to its private handler. The handlers decide the
            // navigation and error handling.
            RebootCommand = new RelayCommand(HandleRebootCommand);
            ShowErrorIdentificationCommand = new RelayCommand(HandleShowErrorIdentificationCommand);
            HideErrorIdentificationCommand = new RelayCommand(HandleHideErrorIdentificationCommand);
            ResetBalanceCommand = new RelayCommand(HandleResetBalanceCommand);
            // The flag is set before the export command is created, so the export starts out
            // enabled.
            _isExportDiagnosticReportCommandEnabled = true;
            ExportDiagnosticReportCommand = new RelayCommand(HandleExportDiagnosticReportCommand);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether RegistrationDone is done
        /// </summary>
        /// <value>true if registration is done; otherwise false</value>
        public static bool RegistrationDone { get; set; }

        /// <summary>
        /// Gets or sets error message of the fatal error.
        /// </summary>
        public string ExceptionContext { get; set; }

        /// <summary>
        /// Gets or sets error identification of the fatal error.
        /// </summary>
        public Exception ExceptionObject { get; set; }

        /// <summary>
        /// Gets error identification of the fatal error.
        /// </summary>
        public string ErrorIdentification
        {
            // Rebuilt on every read. A context of "Init" plus an exception gives "Exception
            // context: Init" followed by the exception's ToString text. With neither present, the
            // fixed fallback text is returned.
            get
            {
                var builder = new StringBuilder();

                // Null and empty context both skip this line.
                if (!string.IsNullOrEmpty(ExceptionContext))
                {
                    builder.AppendLine("Exception context: " + ExceptionContext);
                }

                if (ExceptionObject != null)
                {
                    builder.AppendLine(ExceptionObject.ToString());
                }

                // An empty builder means neither part was present, so the fallback message is
                // returned instead of an empty string.
                return builder.Length > 0 ? builder.ToString() : "No error identification available.";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the reset balance command is available.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsResetBalanceAvailable
        {
            get
            {
                try
                {
                    // Available only when the terminal is not a production terminal and the
                    // application's operation state is not a LabX state.
                    return !SystemSettings.General.ProductionTerminalEnabled
                        && !ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState.IsLabXState();
                }
                catch (Exception x)
                {
                    Log.Error("IsResetBalanceAvailable: Exception has occurred.", x);
                    // If the settings or the service lookup throw, the button stays available.
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the export diagnostic report command is enabled.
        /// </summary>
        public bool IsExportDiagnosticReportCommandEnabled
        {
            get
            {
                return _isExportDiagnosticReportCommandEnabled;
            }

            private set
            {
                // Assigning the current value returns early, so PropertyChanged is raised only on
                // a real change.
                if (_isExportDiagnosticReportCommandEnabled == value)
                {
                    return;
                }

                _isExportDiagnosticReportCommandEnabled = value;
                this.OnPropertyChanged("IsExportDiagnosticReportCommandEnabled");
            }
        }

        /// <summary>
        /// Gets a text for the reset balance button dependent on the configuration.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string ResetBalanceButtonText
        {
            get
            {
                try
                {
                    string text;
                    // On a production terminal the text is chosen without looking up permissions.
                    if (SystemSettings.General.ProductionTerminalEnabled)
                    {
                        text = "{FatalErrorResetBalance}".Translate();
                    }
                    else
                    {
                        // Resolved from the service locator on each read, so the result follows
                        // the currently logged-in permissions.
                        bool isPermittedToResetBalance = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ResetBalance);

                        if (isPermittedToResetBalance || TypeDataSettings.IsXsrTerminal)
                        {
                            text = "{FatalErrorResetBalance}".Translate();
                        }
                        else
                        {
                            "{FatalErrorResetBalanceWithLogin}".Translate();
                            text = "{FatalErrorResetBalance}".Translate();
                        }
                    }

                    return text;
                }
                catch (Exception x)
                {
                    Log.Error("ResetBalanceButtonText: Exception has occurred.", x);
                    // If any lookup throws, the plain reset balance text is returned, so the
                    // button always has a label.
                    return "{FatalErrorResetBalance}".Translate();
                }
            }
        }

        #endregion

        #region Public Commands

        /// <summary>
        /// Gets the reboot command.
        /// </summary>
        public ICommand RebootCommand { get; private set; }

        /// <summary>
        /// Gets the show error identification command.
        /// </summary>
        public ICommand ShowErrorIdentificationCommand { get; private set; }

        /// <summary>
        /// Gets the hide error identification command.
        /// </summary>
        public ICommand HideErrorIdentificationCommand { get; private set; }

        /// <summary>
        /// Gets the reset balance command.
        /// </summary>
        public ICommand ResetBalanceCommand { get; private set; }

        /// <summary>
        /// Gets the export diagnostic report command.
        /// </summary>
        public ICommand ExportDiagnosticReportCommand { get; private set; }

        #endregion

        #region INavigatable

        /// <summary>
        /// Determines the view model which get called if the context is entered.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Hard keys are disabled before the view appears, so no key press can reach other
            // handlers while the error screen is shown.
            SwitchOffHardkeys();
            ShowView(ViewKeys.FatalError, navigationTicket);
        }

        /// <summary>
        /// Determines the view model which get called if the context is leaved.
        /// </summary>
        /// <param name="navigationTicket">Navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Only the main view key is hidden here, even if the detail view was the last one
            // shown.
            HideView(ViewKeys.FatalError, navigationTicket);
        }

        #endregion

        #region Private Methods

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleRebootCommand()
        {
            // Reboot is requested first, then the fatal error scope is left. An exception from
            // either step is logged and the screen stays as it is.
            try
            {
                if (_resetService != null)
                {
                    _resetService.Reboot();
                }

                this.NavigationRoot.LeaveContext(ScopeKeys.FatalError);
            }
            catch (Exception x)
            {
                Log.Error("HandleRebootCommand: Exception has occurred.", x);
            }
        }

        /// <summary>
        /// Shows the detail view with a fresh ticket. The hide command below swaps back to the main
        /// view the same way.
        /// </summary>
        private void HandleShowErrorIdentificationCommand()
        {
            ShowView(ViewKeys.FatalErrorDetail, new NavigationTicket());
        }

        private void HandleHideErrorIdentificationCommand()
        {
            ShowView(ViewKeys.FatalError, new NavigationTicket());
        }

        /// <summary>
        /// Routes by privilege: a user permitted to reset goes straight to the dialog, an XSR
        /// terminal asks for the block password, and any other case opens the elevated login
        /// screen.
        /// </summary>
        private void HandleResetBalanceCommand()
        {
            var permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
            if (permissionService.IsPermitted(Operation.ResetBalance))
            {
                ShowResetBalanceDialog();
            }
            else if (TypeDataSettings.IsXsrTerminal)
            {
                ShowValidateBlockPasswordDialog();
            }
            else
            {
                ShowLoginScreen();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleExportDiagnosticReportCommand()
        {
            try
            {
                // Cleared before the export starts and set again only after the background work
                // ends, whether it succeeded or failed.
                IsExportDiagnosticReportCommandEnabled = false;
                ExportLogFiles();
            }
            catch (Exception x)
            {
                Log.Error("HandleExportDiagnosticReportCommand unhandled exception has occurred.", x);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExportLogFiles()
        {
            // Uses the first USB root only if one exists and its directory is present. Otherwise
            // the export goes to the internal SD card root.
            string exportRoot = _fileSystem.Catalog.UsbDiskRoots.Count > 0 && _fileSystem.Directory.Exists(_fileSystem.Catalog.UsbDiskRoots.First())
                ? _fileSystem.Catalog.UsbDiskRoots.First()
                : _fileSystem.Catalog.InternalSdCardRoot;
            var exportPath = System.IO.Path.Combine(exportRoot, "Diagnostics");
            // Uses the local time when the command runs, in the pattern yyyyMMdd_HHmmss, so
            // exports made in different seconds get different file names.
            var zipFileName = "LogFiles_{0:yyyyMMdd_HHmmss}.zip".Format(DateTime.Now);

            // The directory creation and zipping run on a thread pool worker, so the UI thread is
            // not blocked during the export.
            ThreadPoolDispatcher.QueueUserWorkItem(
                () =>
                    {
                        try
                        {
                            // Creates the Diagnostics folder under the chosen root before the
                            // archive is written into it.
                            _fileSystem.Directory.CreateDirectory(exportPath);
                            var zipFileService = new ZipFileService(_fileSystem);
                            // Every file found in the log directory is packed into one archive at
                            // exportPath/zipFileName.
                            zipFileService.CreateZipArchive(System.IO.Path.Combine(exportPath, zipFileName), _fileSystem.Directory.GetFiles(_fileSystem.Catalog.LogDirectory), false, "Log");
                        }
                        catch (Exception x)
                        {
                            Log.Error("ExportLogFiles exception has occurred.", x);
                        }

                        // Placed after the try/catch, so the enable flag is restored whether or
                        // not the zip step threw.
                        OnEndExportLogFiles();
                    });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SwitchOffHardkeys()
        {
            try
            {
                // A second call returns here, so repeated context entries do not stack more
                // handlers.
                if (_switchOffHardkeysDone)
                {
                    return;
                }

                _switchOffHardkeysDone = true;
                // The handler sets Cancel on every key press and is never detached, so hard keys
                // stay blocked for the lifetime of the event source.
                HardKeyController.KeyPressed += (sender, args) =>
                    {
                        // Don't process any other event handler
                        args.Cancel = true;
                    };
            }
            catch (Exception x)
            {
                Log.Error("SwitchOffHardkeys: Exception has occurred.", x);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ShowResetBalanceDialog()
        {
            try
            {
                // The popup context must be entered before its view model is fetched from the
                // navigation root.
                NavigationRoot.NavigateToContext(ScopeKeys.FatalError, ContextKeys.PopupBalanceReset);

                var viewModel = NavigationRoot.GetContextViewModel(ScopeKeys.FatalError, ContextKeys.PopupBalanceReset) as PopupBalanceResetViewModel;
                if (viewModel != null)
                {
                    // The callback returns to the fatal error context when the popup is closed.
                    viewModel.ShowView(ViewKeys.FatalPopupBalanceReset, () => NavigationRoot.NavigateToContext(ScopeKeys.FatalError, ContextKeys.FatalError));
                }
            }
            catch (Exception x)
            {
                Log.Error("HandleResetBalanceCommand unhandled exception has occurred.", x);
            }
        }

        private void ShowValidateBlockPasswordDialog()
        {
            // leave the context before showing the dialog (to avoid revert at the returns of the dialog)
            NavigationRoot.LeaveContext(ScopeKeys.FatalError);

            // The fatal error scope has already been left at this point, so the dialog's return
            // does not revert into it.
            var passwordService = ServiceLocator.Default.GetInstance<IPasswordService>();

            passwordService.ShowEnterPasswordDialog(
                "{UnblockSettingsPasswordPopupTitle}".Translate(),
                "{UnblockSettingsPasswordPopupLabel}".Translate(),
                pwd =>
                {
                    // Either the block password or a password reset code is accepted.
                    return new PasswordVerificationResult(BlockSettings.ValidateBlockPassword(pwd) || BlockSettings.ValidatePasswordResetCode(pwd));
                },
                (wa, s) =>
                {
                    // Only Accept opens the reset dialog. Any other work action leaves the user
                    // outside the fatal error scope.
                    if (wa == Workaction.Accept)
                    {
                        ShowResetBalanceDialog();
                    }
                },
                true);
        }

        private void ShowLoginScreen()
        {
            var navigationRoot = NavigationRoot;
            // Without a login view model of the expected type, nothing happens and the user stays
            // on the error screen.
            var viewModel = navigationRoot.GetContextViewModel(ScopeKeys.ElevatedPermissionLogin, ContextKeys.Login) as ElevatedPermissionLoginViewModel;
            if (viewModel == null)
            {
                return;
            }

            // The login screen is configured with the required operation, callbacks and message
            // before any navigation, so it is complete when it is entered.
            viewModel.RequiredOperation = Operation.ResetBalance;
            viewModel.LoginAction = (user) =>
            {
                // A successful login leaves the login scope and then opens the reset dialog.
                navigationRoot.LeaveContext(ScopeKeys.ElevatedPermissionLogin);
                ShowResetBalanceDialog();
            };
            viewModel.CancelAction = () =>
            {
                navigationRoot.LeaveContext(ScopeKeys.ElevatedPermissionLogin);
                // Cancelling leaves the login scope and navigates back into the fatal error scope.
                navigationRoot.NavigateToContext(ScopeKeys.FatalError, ScopeKeys.FatalError);
            };
            viewModel.Message = "{FatalErrorResetBalanceLoginText}".Translate();

            // Leave the context way before showing the login screen (to avoid the revert at the returns of the dialog).
            navigationRoot.LeaveContext(ScopeKeys.FatalError);
            // Navigate to the login screen.
            navigationRoot.NavigateToContext(ScopeKeys.ElevatedPermissionLogin, ContextKeys.Login);
        }

        private void OnEndExportLogFiles()
        {
            // Marshalled to the UI dispatcher because this runs on the thread pool worker, and the
            // property change notification must be raised on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(
                () =>
                {
                    IsExportDiagnosticReportCommandEnabled = true;
                });
        }


        #endregion
    }
}
