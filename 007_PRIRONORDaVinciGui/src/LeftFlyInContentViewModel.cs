/*
 * Backs the left fly-in menu. A static type descriptor registers the bindable properties and
 * commands, and the constructor creates one relay command per button. Most command handlers first
 * cancel the running operation through the operation controller, then navigate, open a dialog or
 * change the application user. The string ViewState and FlyInGuiService.LeftFlyInState mirror each
 * other: the ViewState setter pushes a FlyInState to the service, and UpdateFlyIn, triggered by
 * the service's PropertyChanged, maps it back. Button visibility is recomputed in
 * UpdateButtonState whenever a subscribed event reports a relevant change. OnEnterContext must run
 * before any command, because it resolves the services and attaches the handlers that
 * ReleaseResources detaches on leave or dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
using PRIRONOR.DaVinci.Gui.GuiServices.Service;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.DeveloperTools;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Service fields are null until OnEnterContext calls RetrieveResources and again after
    /// ReleaseResources. Every event handler checks _disposed and _isInContext, and most re-post
    /// themselves to GuiWorker when raised off the GUI thread, so UpdateButtonState and the bound
    /// setters run on the GUI thread.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class LeftFlyInContentViewModel : FlyInViewModelBase
    {
        #region ViewStates

        /// <summary>
        /// These seven strings are the only values the ViewState setter accepts while
        /// FlyInGuiService is set; any other string throws. HiddenFromExpanded and
        /// ShownFromExpanded map to the same FlyInState as Hidden and Shown, but record in
        /// ViewState that the fly-in was Expanded just before.
        /// </summary>
        private const string HiddenState = "Hidden";
        private const string HiddenFromExpandedState = "HiddenFromExpanded";
        private const string IntermediateState = "Intermediate";
        private const string ShownState = "Shown";
        private const string ShownFromExpandedState = "ShownFromExpanded";
        private const string Intermediate2State = "Intermediate2";
        private const string ExpandedState = "Expanded";

        #endregion

        #region LogOffMenuStates

        /// <summary>
        /// Values that UpdateButtonState's closing if-chain assigns to LogOffMenuState. The
        /// LogOffMenuState setter itself does not check the string against this set.
        /// </summary>
        private const string LogOffNoneState = "None";
        private const string LogOffBlockState = "Block";
        private const string LogOffLeaveState = "Leave";
        private const string LogOffLeaveBlockState = "LeaveBlock";

        #endregion

        #region Fields

        /// <summary>
        /// Built once in the static constructor and shared by every instance through the base
        /// constructor. It holds the name-to-getter (and sometimes setter) mappings used for
        /// binding.
        /// </summary>
        private static readonly ITypeDescriptor<LeftFlyInContentViewModel> TypeDescriptor;
        /// <summary>
        /// True only between OnEnterContext and OnLeaveContext. Each event handler returns early
        /// while it is false, so late events after leaving do not touch the nulled service fields.
        /// </summary>
        private bool _isInContext;
        /// <summary>
        /// Volatile because the event handlers read it on whatever thread raised the event, before
        /// they marshal to GuiWorker. Dispose sets it first, ahead of releasing resources.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// The GuiUser last taken over by OnGuiUserChanged. While a user is stored here,
        /// OnUserPropertyChanged is attached to it and OnGroupPropertyChagned to its groups. Null
        /// means no user, which hides the log-off button and makes HandleUserSettingsCommand show
        /// an "operation not possible" box.
        /// </summary>
        private IUser _activeUser;
        private string _viewState;
        private string _logOffMenuState;

        /// <summary>
        /// Which level-2 menu is open. It starts as MenuSelection.None, the enum's default value,
        /// and is changed only through the SelectedMenu property so the bound flags follow.
        /// </summary>
        private MenuSelection _selectedMenu;

        private bool _isHistoryMenuSelected;
        private bool _isMaintenanceMenuSelected;
        private bool _isLogOffMenuSelected;

        /// <summary>
        /// Unlike the Is*MenuSelected flags, these are not reset when the selection goes back to
        /// None, because UpdateMenuSelectionProperties returns before assigning them. The content
        /// of the last opened menu therefore stays flagged as shown while the panel collapses.
        /// </summary>
        private bool _isHistoryMenuContentShown;
        private bool _isMaintenanceMenuContentShown;
        private bool _isLogOffMenuContentShown;

        private bool _isAuditTrailButtonVisible;

        private bool _isUserSettingsButtonVisible;
        private bool _isUserSettingsButtonEnabled;

        private bool _isSettingsButtonVisible;

        private bool _isLogOffButtonVisible;
        private bool _isBlockButtonVisible;
        private bool _isUnblockButtonVisible;
        private bool _isSwitchToLabXButtonVisible;
        
        private bool _isServiceMenuVisible;
        private bool _isImportExportButtonVisible;
        private bool _isLicensingButtonVisible;
        private bool _isFormatRfidButtonVisible;
        private bool _areConfigureSystemButtonsVisible;
        private bool _isMaintenanceMenuVisible;

        private bool _isAlibiMemoryButtonVisible;

        private bool _isBlockSettingsButtonVisible;
        private bool _isUnblockSettingsButtonVisible;

        /// <summary>
        /// Resolved from ServiceLocator.Default each time OnEnterContext runs and set to null in
        /// ReleaseResources. Command handlers that dereference them depend on the view model being
        /// in context when they run.
        /// </summary>
        private IAccessRfidTagGuiService _accessRfidTagGuiService;
        private IAlibiMemoryService _alibiMemory;
        private IApplicationGuiStateProvider _applicationGuiStateProvider;
        private IDaVinciApplication _daVinciApplication;
        private IImportExportGuiService _importExportGuiService;
        private ILevelingAidGuiService _levelingAidGuiService;
        private IMessageBoxGuiService _messageBoxGuiService;
        private IOperationControllerGuiService _operationControllerGuiService;
        private IPasswordService _passwordService;
        private IPermissionService _permissionService;
        private IQualityStateService _qualityStateService;
        private IServiceGuiService _serviceGuiService;
        private IServiceModeController _serviceModeController;
        private ISystemSettingsGuiService _systemSettingsGuiService;
        private IUserManagementGuiService _userManagementGuiService;
        private IBusyIndicatorService _busyIndicatorService;
        private ILicenseGuiService _licenseGuiService;

        /// <summary>
        /// Starts as NaN. The ViewState setter writes 235 for Expanded and NaN for Intermediate,
        /// Shown and ShownFromExpanded; Hidden, HiddenFromExpanded and Intermediate2 leave the
        /// previous value in place.
        /// </summary>
        private float _translateXStop3 = float.NaN;

        #endregion

        #region ctor

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static LeftFlyInContentViewModel()
        {
            // Each MapProperty call pairs a binding name with a getter lambda, and in the first
            // five calls also with a setter lambda. Each name string equals the one the matching
            // property passes to OnPropertyChanged, so notifications and mappings line up by name.
            TypeDescriptor = Spectra.XamlBridge.Framework.Mvvm.NotifyPropertyChangedBase.GetTypeDescriptor<LeftFlyInContentViewModel>();
            // Mapped with a setter, so the binding layer can write TranslateXStop3 back into the
            // view model as well as read it.
            TypeDescriptor.MapProperty(
                "TranslateXStop3"
                , vm => vm.TranslateXStop3
                , (vm, s) => { vm.TranslateXStop3 = s; });
            // Mapped with a setter. A write from the view goes through the ViewState setter, which
            // also pushes the matching FlyInState to FlyInGuiService, so the view can move the
            // fly-in by changing this string.
            TypeDescriptor.MapProperty(
                "ViewState"
                , vm => vm.ViewState
                , (vm, s) => { vm.ViewState = s; });
            // The selection flags for history and maintenance are writable from the binding.
            // IsLogOffMenuSelected, mapped below, is read-only because its setter is private.
            TypeDescriptor.MapProperty(
                "IsHistoryMenuSelected"
                , vm => vm.IsHistoryMenuSelected
                , (vm, s) => { vm.IsHistoryMenuSelected = s; });
            TypeDescriptor.MapProperty(
                "IsMaintenanceMenuSelected"
                , vm => vm.IsMaintenanceMenuSelected
                , (vm, s) => { vm.IsMaintenanceMenuSelected = s; });
            // IsAlibiMemoryButtonVisible is writable through the mapping, although
            // UpdateButtonState also overwrites it from _alibiMemory.IsEnabled on every
            // recomputation.
            TypeDescriptor.MapProperty(
                "IsAlibiMemoryButtonVisible"
                , vm => vm.IsAlibiMemoryButtonVisible
                , (vm, s) => { vm.IsAlibiMemoryButtonVisible = s; });
            // From here on the mappings are getter-only; the values are driven by the view model
            // and reach the view through OnPropertyChanged.
            TypeDescriptor.MapProperty(
                "LogOffMenuState"
                , vm => vm.LogOffMenuState);
            TypeDescriptor.MapProperty(
                "IsLogOffMenuSelected"
                , vm => vm.IsLogOffMenuSelected);
            TypeDescriptor.MapProperty(
                "IsHistoryMenuContentShown"
                , vm => vm.IsHistoryMenuContentShown);
            TypeDescriptor.MapProperty(
                "IsMaintenanceMenuContentShown"
                , vm => vm.IsMaintenanceMenuContentShown);
            TypeDescriptor.MapProperty(
                "IsMaintenanceMenuVisible"
                , vm => vm.IsMaintenanceMenuVisible);
            TypeDescriptor.MapProperty(
                "IsLogOffMenuContentShown"
                , vm => vm.IsLogOffMenuContentShown);
            TypeDescriptor.MapProperty("IsAuditTrailButtonVisible"
                                       , (vm) => vm.IsAuditTrailButtonVisible);
            TypeDescriptor.MapProperty(
                "IsUserSettingsButtonVisible"
                , vm => vm.IsUserSettingsButtonVisible);
            TypeDescriptor.MapProperty("IsSettingsButtonVisible"
                                       , vm => vm.IsSettingsButtonVisible);
            TypeDescriptor.MapProperty(
                "IsLogOffButtonVisible"
                , vm => vm.IsLogOffButtonVisible);
            TypeDescriptor.MapProperty(
                "IsBlockButtonVisible"
                , vm => vm.IsBlockButtonVisible);
            TypeDescriptor.MapProperty(
                "IsUnblockButtonVisible"
                , vm => vm.IsUnblockButtonVisible);
            TypeDescriptor.MapProperty(
                "IsBlockSettingsButtonVisible"
                , vm => vm.IsBlockSettingsButtonVisible);
            TypeDescriptor.MapProperty(
                "IsUnblockSettingsButtonVisible"
                , vm => vm.IsUnblockSettingsButtonVisible);
            TypeDescriptor.MapProperty(
                "IsSwitchToLabXButtonVisible"
                , vm => vm.IsSwitchToLabXButtonVisible);
            TypeDescriptor.MapProperty(
                "IsServiceMenuVisible"
                , vm => vm.IsServiceMenuVisible);
            TypeDescriptor.MapProperty(
                "IsImportExportButtonVisible"
                , vm => vm.IsImportExportButtonVisible);
            TypeDescriptor.MapProperty(
                "IsLicensingButtonVisible"
                , vm => vm.IsLicensingButtonVisible);
            TypeDescriptor.MapProperty(
                "IsFormatRfidButtonVisible"
                , vm => vm.IsFormatRfidButtonVisible);
            TypeDescriptor.MapProperty(
                "AreConfigureSystemButtonsVisible"
                , vm => vm.AreConfigureSystemButtonsVisible);
            // Command mappings are getter-only. The ICommand instances behind them are created
            // once in the instance constructor and never replaced.
            TypeDescriptor.MapProperty(
                "LevelingAidCommand"
                , vm => vm.LevelingAidCommand);
            TypeDescriptor.MapProperty(
                "HistoryMenuCommand"
                , vm => vm.HistoryMenuCommand);
            TypeDescriptor.MapProperty(
                "AdjustmentHistoryCommand"
                , vm => vm.AdjustmentHistoryCommand);
            TypeDescriptor.MapProperty(
                "TestHistoryCommand"
                , vm => vm.TestHistoryCommand);
            TypeDescriptor.MapProperty(
                "AlibiMemoryHistoryCommand"
                , vm => vm.AlibiMemoryHistoryCommand);
            TypeDescriptor.MapProperty(
                "ServiceHistoryCommand"
                , vm => vm.ServiceHistoryCommand);
            TypeDescriptor.MapProperty(
                "AuditTrailCommand"
                , vm => vm.AuditTrailCommand);
            TypeDescriptor.MapProperty(
                "BalanceInfoCommand"
                , vm => vm.BalanceInfoCommand);
            TypeDescriptor.MapProperty(
                "UserSettingsCommand"
                , vm => vm.UserSettingsCommand);
            TypeDescriptor.MapProperty(
                "SettingsCommand"
                , vm => vm.SettingsCommand);
            TypeDescriptor.MapProperty(
                "MaintenanceMenuCommand"
                , vm => vm.MaintenanceMenuCommand);
            TypeDescriptor.MapProperty(
                "ImportExportCommand"
                , vm => vm.ImportExportCommand);
            TypeDescriptor.MapProperty(
                "LicensingCommand"
                , vm => vm.LicensingCommand);
            TypeDescriptor.MapProperty(
                "FormatRfidCommand"
                , vm => vm.FormatRfidCommand);
            TypeDescriptor.MapProperty(
                "SoftwareUpdateCommand"
                , vm => vm.SoftwareUpdateCommand);
            TypeDescriptor.MapProperty(
                "ResetBalanceCommand"
                , vm => vm.ResetBalanceCommand);
            TypeDescriptor.MapProperty(
                "ServiceCommand"
                , vm => vm.ServiceCommand);
            TypeDescriptor.MapProperty(
                "LogOffMenuCommand"
                , vm => vm.LogOffMenuCommand);
            TypeDescriptor.MapProperty(
                "LogOffCommand"
                , vm => vm.LogOffCommand);
            TypeDescriptor.MapProperty(
                "BlockCommand"
                , vm => vm.BlockCommand);
            TypeDescriptor.MapProperty(
                "UnblockCommand"
                , vm => vm.UnblockCommand);
            TypeDescriptor.MapProperty(
                "BlockSettingsCommand"
                , vm => vm.BlockSettingsCommand);
            TypeDescriptor.MapProperty(
                "UnblockSettingsCommand"
                , vm => vm.UnblockSettingsCommand);
            TypeDescriptor.MapProperty(
                "SwitchToLabXCommand"
                , vm => vm.SwitchToLabXCommand);
            TypeDescriptor.MapProperty(
                "CloseFlyInCommand"
                , vm => vm.CloseFlyInCommand);
            TypeDescriptor.MapProperty(
                "CloseLevel2Command"
                , vm => vm.CloseLevel2Command);
            TypeDescriptor.MapProperty(
                "ResetPasswordCommand"
                , vm => vm.ResetPasswordCommand);
            TypeDescriptor.MapProperty(
                "DeactivateGwpCommand"
                , vm => vm.DeactivateGwpCommand);
            TypeDescriptor.MapProperty(
                "ShowDeveloperToolsCommand"
                , vm => vm.ShowDeveloperToolsCommand);
            TypeDescriptor.MapProperty(
                "DeactivateServiceModeCommand"
                , model => model.DeactivateServiceModeCommand);
        }

        /// <summary>
        /// Passes the shared TypeDescriptor to the base together with the context and navigation
        /// root. No services are resolved here, so the commands exist before their handlers can do
        /// anything useful; that happens only after OnEnterContext.
        /// </summary>
        public LeftFlyInContentViewModel(IContext context, INavigationRoot navigationRoot) : base(TypeDescriptor, context, navigationRoot)
        {
            // Command member variables are initialised first to allow DataBinding based on our ViewModelBase
            LevelingAidCommand = new RelayCommand(HandleLevelingAidCommand);
            // Each RelayCommand is built from a parameterless handler alone. The handlers below
            // decide at run time whether an action is possible, often by showing a message box
            // instead.
            HistoryMenuCommand = new RelayCommand(HandleHistoryMenuCommand);
            AdjustmentHistoryCommand = new RelayCommand(HandleAdjustmentHistoryCommand);
            TestHistoryCommand = new RelayCommand(HandleTestHistoryCommand);
            AlibiMemoryHistoryCommand = new RelayCommand(HandleAlibiMemoryHistoryCommand);
            ServiceHistoryCommand = new RelayCommand(HandleServiceHistoryCommand);
            AuditTrailCommand = new RelayCommand(HandleAuditTrailCommand);
            BalanceInfoCommand = new RelayCommand(HandleBalanceInfoCommand);
            UserSettingsCommand = new RelayCommand(HandleUserSettingsCommand);
            SettingsCommand = new RelayCommand(HandleSettingsCommand);
            MaintenanceMenuCommand = new RelayCommand(HandleMaintenanceMenuCommand);
            ImportExportCommand = new RelayCommand(HandleImportExportCommand);
            LicensingCommand = new RelayCommand(HandleLicensingCommand);
            FormatRfidCommand = new RelayCommand(HandleFormatRfidCommand);
            SoftwareUpdateCommand = new RelayCommand(HandleSoftwareUpdateCommand);
            ResetBalanceCommand = new RelayCommand(HandleResetBalanceCommand);
            ServiceCommand = new RelayCommand(HandleServiceCommand);
            LogOffMenuCommand = new RelayCommand(HandleLogOffMenuCommand);
            LogOffCommand = new RelayCommand(HandleLogOffCommand);
            BlockCommand = new RelayCommand(HandleBlockCommand);
            UnblockCommand = new RelayCommand(HandleUnblockCommand);
            BlockSettingsCommand = new RelayCommand(HandleBlockSettingsCommand);
            UnblockSettingsCommand = new RelayCommand(HandleUnblockSettingsCommand);
            SwitchToLabXCommand = new RelayCommand(HandleSwitchToLabXCommand);
            CloseFlyInCommand = new RelayCommand(HandleCloseFlyInCommand);
            CloseLevel2Command = new RelayCommand(HandleCloseLevel2Command);
            ResetPasswordCommand = new RelayCommand(HandleResetPasswordCommand);
            DeactivateGwpCommand = new RelayCommand(HandleDeactivateGwpCommand);
            ShowDeveloperToolsCommand = new RelayCommand(HandleShowDeveloperToolsCommand);
            DeactivateServiceModeCommand = new RelayCommand(HandleDeactivateServiceModeCommand);
        }

       

        #endregion

        #region Properties

        /// <summary>
        /// Raises PropertyChanged on every assignment, with no equality check. The ViewState setter
        /// therefore re-notifies it each time it enters Intermediate, Shown or Expanded, even when
        /// the value is unchanged.
        /// </summary>
        public float TranslateXStop3
        {
            get { return _translateXStop3; }
            set
            {
                _translateXStop3 = value;
                OnPropertyChanged("TranslateXStop3");
            }
        }

        /// <summary>
        /// The string state of the fly-in animation, kept in step with
        /// FlyInGuiService.LeftFlyInState. UpdateFlyIn writes it from the service side; the view,
        /// ColapseLevel2AndResetSelection, UpdateSelection and OnLeaveContext write it from this
        /// side.
        /// </summary>
        public string ViewState
        {
            get { return _viewState; }
            set
            {
                // Returning on an equal value ends the round trip. If the service reports the
                // LeftFlyInState set below back through FlyInGuiServiceOnPropertyChanged,
                // UpdateFlyIn assigns the ViewState already held and nothing further happens.
                // Initially _viewState is null, so assigning null returns here rather than
                // reaching the default case.
                if (_viewState == value)
                    return;

                _viewState = value;
                // The field is updated and the change announced before the FlyInState is pushed.
                // In the default case the new string has therefore already been stored and
                // notified when the exception is thrown.
                OnPropertyChanged("ViewState");

                // Without a FlyInGuiService only the string and its notification change; the
                // fly-in state is not written anywhere.
                if (FlyInGuiService != null)
                {
                    FlyInState target;
                    // Example: "Expanded" gives FlyInState.Expanded and sets TranslateXStop3 to
                    // 235. "ShownFromExpanded" gives FlyInState.Shown and resets TranslateXStop3
                    // to NaN. "HiddenFromExpanded" gives FlyInState.Hidden and leaves
                    // TranslateXStop3 as it was.
                    switch (value)
                    {
                        case HiddenState:
                        case HiddenFromExpandedState:
                            target = FlyInState.Hidden;
                            break;
                        case IntermediateState:
                            target = FlyInState.Intermediate;
                            TranslateXStop3 = float.NaN;
                            break;
                        case ShownState:
                        case ShownFromExpandedState:
                            target = FlyInState.Shown;
                            TranslateXStop3 = float.NaN;
                            break;
                        case Intermediate2State:
                            target = FlyInState.Intermediate2;
                            break;
                        case ExpandedState:
                            target = FlyInState.Expanded;
                            TranslateXStop3 = 235;
                            break;
                        // Any string outside the seven view-state constants lands here, including
                        // null once _viewState is non-null.
                        default:
                            throw new ArgumentOutOfRangeException("value", "ViewState has to be a FlyInState");
                    }

                    // Writing the service property may raise its PropertyChanged, which comes back
                    // through FlyInGuiServiceOnPropertyChanged to UpdateFlyIn.
                    FlyInGuiService.LeftFlyInState = target;
                }
            }
        }

        /// <summary>
        /// Set only by UpdateButtonState and OnLeaveContext; it takes one of the four LogOff*State
        /// strings there. The equality check keeps repeated recomputation from re-notifying.
        /// </summary>
        public string LogOffMenuState
        {
            get { return _logOffMenuState; }
            set
            {
                if (_logOffMenuState == value)
                    return;

                _logOffMenuState = value;
                OnPropertyChanged("LogOffMenuState");
            }
        }

        /// <summary>
        /// Private so that selection changes go through UpdateSelection,
        /// ColapseLevel2AndResetSelection and UpdateFlyIn. A real change hands
        /// UpdateMenuSelectionProperties to GuiWorker.DoTask, so the bound Is*Selected flags are
        /// recomputed by that task, not inside this setter.
        /// </summary>
        private MenuSelection SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                if (_selectedMenu == value)
                    return;

                _selectedMenu = value;

                GuiWorker.DoTask(UpdateMenuSelectionProperties);
            }
        }

        #region Menu selection state properties

        /// <summary>
        /// Public and two-way mapped. A write from the view changes only this flag, not
        /// _selectedMenu; UpdateMenuSelectionProperties overwrites it the next time the selection
        /// changes.
        /// </summary>
        public bool IsHistoryMenuSelected
        {
            get { return _isHistoryMenuSelected; }
            set
            {
                if (_isHistoryMenuSelected == value)
                    return;

                _isHistoryMenuSelected = value;
                OnPropertyChanged("IsHistoryMenuSelected");
            }
        }

        /// <summary>
        /// Besides its own notification, it re-announces IsResetPasswordAvailable and
        /// IsDeactivateGwpAvailable. Those are computed on each read and have no field of their
        /// own, so opening or closing the maintenance menu is when the view re-reads them.
        /// </summary>
        public bool IsMaintenanceMenuSelected
        {
            get { return _isMaintenanceMenuSelected; }
            set
            {
                if (_isMaintenanceMenuSelected == value)
                    return;

                _isMaintenanceMenuSelected = value;
                OnPropertyChanged("IsMaintenanceMenuSelected");

                OnPropertyChanged("IsResetPasswordAvailable");
                OnPropertyChanged("IsDeactivateGwpAvailable");
            }
        }

        /// <summary>
        /// Private setter: only UpdateMenuSelectionProperties assigns it, from SelectedMenu ==
        /// MenuSelection.LogOff.
        /// </summary>
        public bool IsLogOffMenuSelected
        {
            get { return _isLogOffMenuSelected; }
            private set
            {
                if (_isLogOffMenuSelected == value)
                    return;

                _isLogOffMenuSelected = value;
                OnPropertyChanged("IsLogOffMenuSelected");
            }
        }

        #endregion

        #region ShowLevel2Content properties

        /// <summary>
        /// Assigned only by UpdateMenuSelectionProperties while a menu is selected. It stays true
        /// after the selection returns to None, until another menu is chosen.
        /// </summary>
        public bool IsHistoryMenuContentShown
        {
            get { return _isHistoryMenuContentShown; }

            set
            {
                if (_isHistoryMenuContentShown == value)
                    return;

                _isHistoryMenuContentShown = value;
                OnPropertyChanged("IsHistoryMenuContentShown");
            }
        }

        /// <summary>
        /// Assigned by UpdateButtonState as the OR of the service, configure-system, import/export
        /// and licensing visibilities, so it is true when at least one of those entries would show.
        /// </summary>
        public bool IsMaintenanceMenuVisible
        {
            get { return _isMaintenanceMenuVisible; }

            set
            {
                if (_isMaintenanceMenuVisible == value)
                    return;

                _isMaintenanceMenuVisible = value;
                OnPropertyChanged("IsMaintenanceMenuVisible");
            }
        }



        /// <summary>
        /// Same pattern as IsHistoryMenuContentShown, for the maintenance panel; only a later
        /// selection of another menu clears it.
        /// </summary>
        public bool IsMaintenanceMenuContentShown
        {
            get { return _isMaintenanceMenuContentShown; }

            set
            {
                if (_isMaintenanceMenuContentShown == value)
                    return;

                _isMaintenanceMenuContentShown = value;
                OnPropertyChanged("IsMaintenanceMenuContentShown");
            }
        }

        /// <summary>
        /// Same pattern for the log-off panel. It is not cleared when the fly-in hides.
        /// </summary>
        public bool IsLogOffMenuContentShown
        {
            get { return _isLogOffMenuContentShown; }

            set
            {
                if (_isLogOffMenuContentShown == value)
                    return;

                _isLogOffMenuContentShown = value;
                OnPropertyChanged("IsLogOffMenuContentShown");
            }
        }

        #endregion

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properies cannot be static.")]
        public bool IsResetPasswordAvailable
        {
            // Evaluated on each read: true only when user management is off, String.Empty does not
            // pass BlockSettings.ValidateBlockPassword, and the application is Unblocked. It
            // dereferences _daVinciApplication, so reading it outside the context, when the field
            // is null, throws.
            get { return !SystemSettings.Security.UserManagementEnabled && !BlockSettings.ValidateBlockPassword(String.Empty) && _daVinciApplication.BlockState == BlockState.Unblocked; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properies cannot be static.")]
        public bool IsDeactivateGwpAvailable
        {
            // Evaluated on each read: the current permissions must allow Operation.CreateBackup
            // and the quality-management settings must have GwpApprovedModeEnabled. It
            // dereferences _permissionService, which is set only while in context.
            get { return _permissionService.IsPermitted(Operation.CreateBackup) && SystemSettings.QualityManagement.GwpApprovedModeEnabled; }
        }

        #region Main content properties

        /// <summary>
        /// This and the following visibility properties are written only by UpdateButtonState.
        /// Because each setter compares first, a full recomputation raises notifications only for
        /// the buttons whose visibility actually changed.
        /// </summary>
        public bool IsAuditTrailButtonVisible
        {
            get { return _isAuditTrailButtonVisible; }
            private set
            {
                if (_isAuditTrailButtonVisible == value)
                    return;

                _isAuditTrailButtonVisible = value;
                OnPropertyChanged("IsAuditTrailButtonVisible");
            }
        }

        /// <summary>
        /// Visible only with user management on and outside service mode.
        /// IsUserSettingsButtonEnabled is derived from it, so it must be assigned first in
        /// UpdateButtonState.
        /// </summary>
        public bool IsUserSettingsButtonVisible
        {
            get { return _isUserSettingsButtonVisible; }
            set
            {
                if (_isUserSettingsButtonVisible == value)
                    return;

                _isUserSettingsButtonVisible = value;
                OnPropertyChanged("IsUserSettingsButtonVisible");
            }
        }

        /// <summary>
        /// Equals IsUserSettingsButtonVisible and not blocked. Example: user management on, no
        /// service mode, BlockState not Unblocked gives visible true and enabled false.
        /// </summary>
        public bool IsUserSettingsButtonEnabled
        {
            get { return _isUserSettingsButtonEnabled; }
            set
            {
                if (_isUserSettingsButtonEnabled == value)
                    return;

                _isUserSettingsButtonEnabled = value;
                OnPropertyChanged("IsUserSettingsButtonEnabled");
            }
        }

        /// <summary>
        /// Hidden in service mode and while OperationState is Testing.
        /// </summary>
        public bool IsSettingsButtonVisible
        {
            get { return _isSettingsButtonVisible; }
            set
            {
                if (_isSettingsButtonVisible == value)
                    return;

                _isSettingsButtonVisible = value;
                OnPropertyChanged("IsSettingsButtonVisible");
            }
        }

        

        /// <summary>
        /// Visible only when user management is on, a GUI user is stored in _activeUser and service
        /// mode is off.
        /// </summary>
        public bool IsLogOffButtonVisible
        {
            get { return _isLogOffButtonVisible; }
            private set
            {
                if (_isLogOffButtonVisible == value)
                    return;

                _isLogOffButtonVisible = value;
                OnPropertyChanged("IsLogOffButtonVisible");
            }
        }

        /// <summary>
        /// With user management off, the block button stays visible even while blocked;
        /// HandleBlockCommand then clears GuiUser instead of opening the manual block dialog.
        /// </summary>
        public bool IsBlockButtonVisible
        {
            get { return _isBlockButtonVisible; }
            private set
            {
                if (_isBlockButtonVisible == value)
                    return;

                _isBlockButtonVisible = value;
                OnPropertyChanged("IsBlockButtonVisible");
            }
        }

        /// <summary>
        /// Requires the Operate permission, settings not already blocked, no service mode, and a
        /// BlockSettingsState other than Disabled.
        /// </summary>
        public bool IsBlockSettingsButtonVisible
        {
            get { return _isBlockSettingsButtonVisible; }
            private set
            {
                if (_isBlockSettingsButtonVisible == value)
                    return;

                _isBlockSettingsButtonVisible = value;
                OnPropertyChanged("IsBlockSettingsButtonVisible");
            }
        }

        /// <summary>
        /// Shown only while blocked; the ExecuteService permission is enough, so a user without
        /// Operate can still reach the unblock dialog.
        /// </summary>
        public bool IsUnblockButtonVisible
        {
            get { return _isUnblockButtonVisible; }
            private set
            {
                if (_isUnblockButtonVisible == value)
                    return;

                _isUnblockButtonVisible = value;
                OnPropertyChanged("IsUnblockButtonVisible");
            }
        }

        /// <summary>
        /// The counterpart of the block-settings button: it needs Blocked settings, and either
        /// Operate or ExecuteService permission.
        /// </summary>
        public bool IsUnblockSettingsButtonVisible
        {
            get { return _isUnblockSettingsButtonVisible; }
            private set
            {
                if (_isUnblockSettingsButtonVisible == value)
                    return;

                _isUnblockSettingsButtonVisible = value;
                OnPropertyChanged("IsUnblockSettingsButtonVisible");
            }
        }

        /// <summary>
        /// Also feeds the LogOffMenuState chain in UpdateButtonState, where it is checked before
        /// user management.
        /// </summary>
        public bool IsSwitchToLabXButtonVisible
        {
            get { return _isSwitchToLabXButtonVisible; }
            private set
            {
                if (_isSwitchToLabXButtonVisible == value)
                    return;

                _isSwitchToLabXButtonVisible = value;
                OnPropertyChanged("IsSwitchToLabXButtonVisible");
            }
        }

        /// <summary>
        /// Mirrors _alibiMemory.IsEnabled after each UpdateButtonState;
        /// OnAlibiMemoryPropertyChanged triggers that recomputation when IsEnabled changes.
        /// </summary>
        public bool IsAlibiMemoryButtonVisible
        {
            get { return _isAlibiMemoryButtonVisible; }
            set
            {
                if (_isAlibiMemoryButtonVisible == value)
                    return;

                _isAlibiMemoryButtonVisible = value;
                OnPropertyChanged("IsAlibiMemoryButtonVisible");
            }
        }

        #endregion

        #region Maintenance content properties

        /// <summary>
        /// True exactly when the ExecuteService permission is granted; one of the four inputs of
        /// IsMaintenanceMenuVisible.
        /// </summary>
        public bool IsServiceMenuVisible
        {
            get { return _isServiceMenuVisible; }
            private set
            {
                if (_isServiceMenuVisible == value)
                    return;

                _isServiceMenuVisible = value;
                OnPropertyChanged("IsServiceMenuVisible");
            }
        }

        /// <summary>
        /// Any one of the ConfigureSystem, CreateBackup, RestoreBackup or ExportLogs permissions
        /// makes the import/export button visible.
        /// </summary>
        public bool IsImportExportButtonVisible
        {
            get { return _isImportExportButtonVisible; }
            private set
            {
                if (_isImportExportButtonVisible == value)
                    return;

                _isImportExportButtonVisible = value;
                OnPropertyChanged("IsImportExportButtonVisible");
            }
        }

        /// <summary>
        /// Needs the ConfigureSystem permission and _licenseGuiService.AreLicensesConfigurable.
        /// </summary>
        public bool IsLicensingButtonVisible
        {
            get { return _isLicensingButtonVisible; }
            private set
            {
                if (_isLicensingButtonVisible == value)
                    return;

                _isLicensingButtonVisible = value;
                OnPropertyChanged("IsLicensingButtonVisible");
            }
        }

        /// <summary>
        /// Needs the ConfigureSystem permission and is hidden when TypeDataSettings.IsXsrTerminal
        /// is true.
        /// </summary>
        public bool IsFormatRfidButtonVisible
        {
            get { return _isFormatRfidButtonVisible; }
            private set
            {
                if (_isFormatRfidButtonVisible == value)
                    return;

                _isFormatRfidButtonVisible = value;
                OnPropertyChanged("IsFormatRfidButtonVisible");
            }
        }

        /// <summary>
        /// Exactly the ConfigureSystem permission.
        /// </summary>
        public bool AreConfigureSystemButtonsVisible
        {
            get { return _areConfigureSystemButtonsVisible; }
            private set
            {
                if (_areConfigureSystemButtonsVisible == value)
                    return;

                _areConfigureSystemButtonsVisible = value;
                OnPropertyChanged("AreConfigureSystemButtonsVisible");
            }
        }

        #endregion

        /// <summary>
        /// Flags whether service mode switch is enabled.
        /// </summary>
        public bool IsServiceModeEnabled { get; private set; }

        #endregion


        #region Commands

        /// <summary>
        /// All command properties are assigned once in the constructor; the private setters keep
        /// bound views from replacing them.
        /// </summary>
        public ICommand LevelingAidCommand { get; private set; }

        public ICommand HistoryMenuCommand { get; private set; }

        public ICommand AdjustmentHistoryCommand { get; private set; }

        public ICommand TestHistoryCommand { get; private set; }

        public ICommand AlibiMemoryHistoryCommand { get; private set; }

        public ICommand ServiceHistoryCommand { get; private set; }

        public ICommand AuditTrailCommand { get; private set; }

        public ICommand BalanceInfoCommand { get; private set; }

        public ICommand ResetPasswordCommand { get; private set; }

        public ICommand DeactivateGwpCommand { get; private set; }

        public ICommand UserSettingsCommand { get; private set; }

        public ICommand SettingsCommand { get; private set; }

        public ICommand MaintenanceMenuCommand { get; private set; }

        public ICommand ImportExportCommand { get; private set; }

        public ICommand LicensingCommand { get; private set; }

        public ICommand FormatRfidCommand { get; private set; }

        public ICommand SoftwareUpdateCommand { get; private set; }

        public ICommand ResetBalanceCommand { get; private set; }

        public ICommand ServiceCommand { get; private set; }

        public ICommand LogOffMenuCommand { get; private set; }

        public ICommand LogOffCommand { get; private set; }

        public ICommand BlockCommand { get; private set; }

        public ICommand UnblockCommand { get; private set; }

        public ICommand BlockSettingsCommand { get; private set; }

        public ICommand UnblockSettingsCommand { get; private set; }

        public ICommand SwitchToLabXCommand { get; private set; }

        public ICommand CloseFlyInCommand { get; private set; }

        public ICommand CloseLevel2Command { get; private set; }

        public ICommand ShowDeveloperToolsCommand { get; private set; }

        public ICommand DeactivateServiceModeCommand { get; private set; }

        #endregion

        #region Navigation methods

        /// <summary>
        /// Called when entering a context.
        /// </summary>
        /// <param name="navigationTicket">
        /// The NavigationTicket leading to LeaveContext being called.
        /// </param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Order matters: the base runs first, the services are resolved before anything
            // touches them, and _isInContext is set before any handler is attached. Without that
            // flag the direct OnGuiUserChanged call below, and any event raised during
            // subscription, would return early.
            base.OnEnterContext(navigationTicket);
            RetrieveResources();
            _isInContext = true;

            // registered operation state changes
            _daVinciApplication.OperationStateChanged += OnApplicationStateChanged;
            _daVinciApplication.BlockStateChanged += OnApplicationStateChanged;
            _daVinciApplication.GuiUserChanged += OnGuiUserChanged;
            _applicationGuiStateProvider.PropertyChanged += OnGuiStateProviderPropertyChanged;
            // Called directly to take over the current GuiUser and attach its listeners. On a
            // first entry with GuiUser null, _activeUser is also null, so ReferenceEquals returns
            // early and no recomputation happens here.
            OnGuiUserChanged(_daVinciApplication, EventArgs.Empty);

            _serviceModeController.IsLarsConnectedChanged += OnIsLarsConnectedChanged;

            _alibiMemory.PropertyChanged += OnAlibiMemoryPropertyChanged;

            _permissionService.CurrentPermissionsChanged += OnPermissionServiceCurrentPermissionsChanged;
            // Needed in addition to the OnGuiUserChanged call because that call can return early
            // without recomputing, as in the no-user case above.
            UpdateButtonState();

            // The view is shown only after the button state is computed, so its bindings start
            // from the recomputed values.
            ShowView(ViewKeys.LeftFlyInContent, navigationTicket);

            // Only settings changes named UserManagementEnabled and BlockSettingsState reach
            // UpdateButtonState; the handler filters the rest.
            SystemSettings.Security.PropertyChanged += OnSecuritySettingsChanged;

            HistorySettings.General.PropertyChanged += OnHistoryGeneralSettingsChanged;

            // Matched by the three unsubscriptions at the top of ReleaseResources.
            SystemSettings.Communication.PropertyChanged += OnCommunicationSettingsChanged;

            // initially set viewstate according to flyInMenu
            UpdateFlyIn();
        }

        /// <summary>
        /// Resolves every service field from ServiceLocator.Default on each entry, overwriting
        /// whatever was there. IFirmwareUpdateService and IAuthenticationService are not kept in
        /// fields; they are resolved where they are used.
        /// </summary>
        private void RetrieveResources()
        {
            _accessRfidTagGuiService = ServiceLocator.Default.GetInstance<IAccessRfidTagGuiService>();
            _alibiMemory = ServiceLocator.Default.GetInstance<IAlibiMemoryService>();
            _applicationGuiStateProvider = ServiceLocator.Default.GetInstance<IApplicationGuiStateProvider>();
            _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _importExportGuiService = ServiceLocator.Default.GetInstance<IImportExportGuiService>();
            _levelingAidGuiService = ServiceLocator.Default.GetInstance<ILevelingAidGuiService>();
            _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            _operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
            _passwordService = ServiceLocator.Default.GetInstance<IPasswordService>();
            _permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
            _qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
            _serviceGuiService = ServiceLocator.Default.GetInstance<IServiceGuiService>();
            _serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            _systemSettingsGuiService = ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>();
            _userManagementGuiService = ServiceLocator.Default.GetInstance<IUserManagementGuiService>();
            _licenseGuiService = ServiceLocator.Default.GetInstance<ILicenseGuiService>();
            _busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
        }

        /// <summary>
        /// Called when leaving a context.
        /// </summary>
        /// <param name="navigationTicket">
        /// The NavigationTicket leading to LeaveContext being called.
        /// </param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Cleared first so handlers raised during the rest of teardown return early. ViewState
            // = Hidden also pushes FlyInState.Hidden to FlyInGuiService when one is set, before
            // ReleaseResources detaches everything.
            _isInContext = false;

            ViewState = HiddenState;
            // Resets the log-off panel variant so the next entry starts from None until
            // UpdateButtonState chooses again.
            LogOffMenuState = LogOffNoneState;

            ReleaseResources();
        }

        #endregion

        #region Command handlers

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        public string InitialFlyInState
        {
            // Always Hidden, so bindings that read it start the fly-in closed regardless of the
            // current ViewState.
            get { return HiddenState; }
        }

        /// <summary>
        /// Any BlockState other than Unblocked only shows an information box. Otherwise the fly-in
        /// closes, the current operation is cancelled, and on the GUI thread GuiUser becomes
        /// DefaultAuthenticatedUser.LabXUser before OperationState is set to NotConnected.
        /// </summary>
        private void HandleSwitchToLabXCommand()
        {
            if (_daVinciApplication.BlockState != BlockState.Unblocked)
            {
                this.ShowExtraSmallMessageBoxStandalone(Base.Localization.LocalizationHelper.Translate("{SwitchToLabXNotPossibleTitle}")
                    , MessageBoxIcon.Information
                    , primaryWorkaction: null
                    , workactions: new[] {Workaction.Close}
                    , content: Base.Localization.LocalizationHelper.Translate("{SwitchToLabXNotPossibleMessage}")
                    , resultCallback: null);
            }
            else
            {
                CloseFlyIn();

                // The work runs in the callback handed to Cancel and is re-posted through
                // GuiWorker.DoTask. Many handlers below use this shape, and
                // CancelOperationAndExecute wraps it.
                _operationControllerGuiService.Cancel(() =>
                    {
                        GuiWorker.DoTask(() =>
                            {
                                _daVinciApplication.GuiUser = DefaultAuthenticatedUser.LabXUser;
                                _daVinciApplication.OperationState = OperationState.NotConnected;
                            });
                    }, false);
            }
        }

        private void HandleLevelingAidCommand()
        {
            // Collapses the level-2 panel and clears the selection before the leveling aid opens.
            // No operation is cancelled on this path.
            ColapseLevel2AndResetSelection();

            _levelingAidGuiService.ShowLevelingAid();
        }

        private void HandleHistoryMenuCommand()
        {
            // Toggles the history submenu. UpdateSelection expands on the first tap, collapses on
            // a second tap on the same menu, and switches when another menu is open.
            UpdateSelection(MenuSelection.History);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleTestHistoryCommand()
        {
            // Returns with no feedback whenever the Overlay scope already has an active context,
            // so a second overlay is not navigated on top.
            if (!String.IsNullOrEmpty(NavigationRoot.GetActiveContextKey(ScopeKeys.Overlay)))
                return;

            // While a test is running the history is not opened; a small box explains instead.
            if (_daVinciApplication.OperationState == OperationState.Testing)
            {
                this.ShowExtraSmallMessageBoxStandalone(Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxTitleOperationNotPossible}")
                    , MessageBoxIcon.Information
                    , primaryWorkaction: null
                    , workactions: new[] {Workaction.Close}
                    , content: Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxMessageOperationNotPossible}")
                    , resultCallback: null);
            }
            else
            {
                ShowHistory(ContextKeys.TestHistory);
            }
        }

        /// <summary>
        /// Same guards as the test history, but it navigates directly inside the cancel callback,
        /// without the busy indicator that ShowHistory adds.
        /// </summary>
        private void HandleAlibiMemoryHistoryCommand()
        {
            if (!String.IsNullOrEmpty(NavigationRoot.GetActiveContextKey(ScopeKeys.Overlay)))
                return;

            if (_daVinciApplication.OperationState == OperationState.Testing)
            {
                this.ShowExtraSmallMessageBoxStandalone(Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxTitleOperationNotPossible}")
                    , MessageBoxIcon.Information
                    , primaryWorkaction: null
                    , workactions: new[] {Workaction.Close}
                    , content: Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxMessageOperationNotPossible}")
                    , resultCallback: null);
            }
            else
            {
                _operationControllerGuiService.Cancel(() =>
                {
                    GuiWorker.DoTask(() =>
                    {
                        var ticket = new NavigationTicket(TransitionKeys.SlideInLeft,
                                                          NavigationTriggerStrategy.Immediately);
                        NavigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.AlibiMemoryHistory, ticket);
                    });
                }, false);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleServiceHistoryCommand()
        {
            // Only the Overlay guard applies here; unlike the adjustment, test and alibi
            // histories, it has no Testing check.
            if (!String.IsNullOrEmpty(NavigationRoot.GetActiveContextKey(ScopeKeys.Overlay)))
                return;

            ShowHistory(ContextKeys.ServiceHistory);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleAuditTrailCommand()
        {
            // Same shape as the service history: the Overlay guard, then ShowHistory with the
            // audit trail context key.
            if (!String.IsNullOrEmpty(NavigationRoot.GetActiveContextKey(ScopeKeys.Overlay)))
                return;

            ShowHistory(ContextKeys.AuditTrail);
        }

        private void HandleBalanceInfoCommand()
        {
            // Collapses first, then cancels and navigates to the balance-info overlay. There is no
            // Overlay guard, so it navigates even when another overlay is active.
            ColapseLevel2AndResetSelection();

            _operationControllerGuiService.Cancel(() =>
            {
                GuiWorker.DoTask(() =>
                {
                    var ticket = new NavigationTicket(TransitionKeys.SlideInLeft, NavigationTriggerStrategy.Immediately);
                    NavigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.BalanceInfo, ticket);
                });
            }, false);
        }

        private void HandleUserSettingsCommand()
        {
            ColapseLevel2AndResetSelection();

            // No GUI user means no personal settings to open; the collapse above has already
            // happened either way.
            if(_activeUser == null)
            {
                this.ShowExtraSmallMessageBoxStandalone(
                    Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxTitleOperationNotPossible}"),
                    MessageBoxIcon.Information,
                    primaryWorkaction: null,
                    workactions: new[] {Workaction.Close},
                    content: Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxMessageOperationNotPossible}"),
                    resultCallback: null);
            }
            else
            {
                _userManagementGuiService.RequestStartShowSettingsOperation();
            }
        }

        private void HandleSettingsCommand()
        {
            // Collapses the panel and requests the settings operation from the system settings GUI
            // service, without cancelling an operation here.
            ColapseLevel2AndResetSelection();
            _systemSettingsGuiService.RequestStartShowSettingsOperation();
        }

        private void HandleMaintenanceMenuCommand()
        {
            // Toggles the maintenance submenu through UpdateSelection, which also drives the
            // IsResetPasswordAvailable and IsDeactivateGwpAvailable notifications through
            // IsMaintenanceMenuSelected.
            UpdateSelection(MenuSelection.Maintenance);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleImportExportCommand()
        {
            // CancelOperationAndExecute closes the fly-in on the GUI thread before invoking this
            // action, which then opens the import/export wizard.
            CancelOperationAndExecute(() =>
            {
                CloseFlyIn();
                _importExportGuiService.ShowImportExportWizard();
            });
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleLicensingCommand()
        {
            // Same shape as import/export: after cancellation the fly-in closes and the license
            // registration is shown.
            CancelOperationAndExecute(() =>
            {
                CloseFlyIn();
                _licenseGuiService.ShowLicenseRegistration();
            });
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleFormatRfidCommand()
        {
            // Runs the RFID formatting after cancellation; the fly-in is closed by
            // CancelOperationAndExecute.
            CancelOperationAndExecute(() => _accessRfidTagGuiService.FormatRfidTagFromMenu());
        }
        
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleSoftwareUpdateCommand()
        {
            // Resolved at click time and captured by the closure, so the firmware update UI gets
            // the instance current when the button was pressed. The fly-in is not closed here.
            IFirmwareUpdateService firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();

            _operationControllerGuiService.Cancel(() =>
            {
                GuiWorker.DoTask(() => DaVinciGui.ShowFirmwareUpdateUserInterface(NavigationRoot, firmwareUpdateService));
            }, false);
        }

        private void HandleResetBalanceCommand()
        {
            CancelOperationAndExecute(() =>
            {
                // Navigates to the dialog first, then looks up that context's view model. The
                // as-cast means a view model of another type leaves the dialog navigated but its
                // view not shown.
                NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupBalanceReset);
                var viewModel = NavigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.PopupBalanceReset) as PopupBalanceResetViewModel;

                if (viewModel != null)
                {
                    viewModel.ShowView(ViewKeys.PopupBalanceReset, null);
                }
            });
        }

        /// <summary>
        /// Two-step confirmation: this large box must be answered with DestructiveAccept before
        /// ConfirmAgainAndDeactivateGwp asks again. Cancel or any other result ends the flow with
        /// GWP approved mode unchanged.
        /// </summary>
        private void HandleDeactivateGwpCommand()
        {
            CloseFlyIn();
            _operationControllerGuiService.Cancel(() =>
            {
                GuiWorker.DoTask(() => _messageBoxGuiService.ShowLargeIconMessageBox(
                   Base.Localization.LocalizationHelper.Translate("{PopupSystemSettingsDeactivateGwpTitle}"),
                   "gwp_configuration_titlebar_re",
                   "message_warning_large_contentpanel_re",
                   Workaction.DestructiveAccept,
                   Workaction.Cancel, new List<TextArea>(new[]
                   {
                       new TextArea(new TextElement(
                                        Base.Localization.LocalizationHelper.Translate(
                                            "{PopupSystemSettingsDeactivateGwpMessage}"),
                                        3,
                                        TextStyle.Emphasize))
                   }), workaction =>
                   {
                       if (workaction != Workaction.DestructiveAccept)
                           return;

                       ConfirmAgainAndDeactivateGwp();

                   }));
            }, false);
        }

        /// <summary>
        /// Second confirmation. Only DestructiveAccept writes GwpApprovedModeEnabled = false to the
        /// quality state service; any other result leaves it as is.
        /// </summary>
        private void ConfirmAgainAndDeactivateGwp()
        {
            _messageBoxGuiService.ShowSmallMessageBox(Base.Localization.LocalizationHelper.Translate("{PopupSystemSettingsDeactivateGwpTitle}"),
                                                        "gwp_configuration_titlebar_re",
                                                        Workaction.DestructiveAccept,
                                                        Workaction.Cancel,
                                                        new List<TextArea>(new[]
                                                        {
                                                            new TextArea(new TextElement(Base.Localization.LocalizationHelper.Translate("{ServiceMenuConfigureGwpQuestionDeactivate}"),
                                                                                         3,
                                                                                         TextStyle.Destructive))
                                                        }),
                                                        workaction =>
                                                        {
                                                            if (workaction != Workaction.DestructiveAccept)
                                                                return;

                                                            _qualityStateService.GwpApprovedModeEnabled = false;
                                                        });
        }

        private void HandleServiceCommand()
        {
            // Cancels the current operation, closes the fly-in, then asks the service GUI service
            // for the service menu context.
            CancelOperationAndExecute(() => _serviceGuiService.GoToContext(ServiceContext.Menu));
        }

        private void HandleLogOffMenuCommand()
        {
            // Toggles the log-off submenu; which of its buttons appear depends on LogOffMenuState.
            UpdateSelection(MenuSelection.LogOff);
        }

        private void HandleLogOffCommand()
        {
            // The closures use this local, so they still hold the busy indicator service if
            // ReleaseResources nulls the field before they run.
            var busyIndicatorServiceLocal = _busyIndicatorService;
            CloseFlyIn();
            _operationControllerGuiService.Cancel(() =>
                {
                    GuiWorker.DoTask(() =>
                        {
                            // The id returned by Show is what Hide needs. Clearing GuiUser is
                            // posted as a further task, so the indicator is raised in one task and
                            // the user is cleared in the next.
                            var busyIndicatorId = busyIndicatorServiceLocal.Show(false);

                            GuiWorker.DoTask(() =>
                                {
                                    _daVinciApplication.GuiUser = null;
                                    busyIndicatorServiceLocal.Hide(busyIndicatorId);
                                });
                        });
                }, false);
        }

        /// <summary>
        /// The block state is read inside the callback, not at click time. Unblocked opens the
        /// manual-block dialog; any other state clears GuiUser instead.
        /// </summary>
        private void HandleBlockCommand()
        {
            CloseFlyIn();

            _operationControllerGuiService.Cancel(() =>
                {
                    GuiWorker.DoTask(() =>
                        {
                            if (_daVinciApplication.BlockState == BlockState.Unblocked)
                            {
                                NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupManualBlock, NavigationTicket.EmptyTicket);
                            }
                            else
                            {
                                _daVinciApplication.GuiUser = null;
                            }
                        });
                }, false);
        }

        /// <summary>
        /// Closes the fly-in, cancels the operation and opens the unblock dialog; the password
        /// check happens in that dialog, not here.
        /// </summary>
        private void HandleUnblockCommand()
        {
            CloseFlyIn();

            _operationControllerGuiService.Cancel(() =>
            {
                GuiWorker.DoTask(() =>
                    {
                        NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupUnblock, NavigationTicket.EmptyTicket);
                    });
            }, false);
        }

        private void HandleBlockSettingsCommand()
        {
            // The fly-in stays open while this box is shown. Only Accept closes it and tells the
            // permission service to block settings.
            _messageBoxGuiService.ShowLargeIconMessageBox(
                Base.Localization.LocalizationHelper.Translate("{BlockSettingsPopupTitle}"),
                "block_settings_titlebar_re",
                "message_warning_large_contentpanel_re",
                Workaction.Accept,
                Workaction.Cancel, new List<TextArea> { new TextArea(new TextElement(Base.Localization.LocalizationHelper.Translate("{BlockSettingsPopupMessage}"),
                                                                                     2,
                                                                                     TextStyle.Emphasize)) },
                wa =>
                    {
                        if (wa == Workaction.Accept)
                        {
                            CloseFlyIn();
                            _permissionService.BlockSettings();
                        }
                    }
                );
        }

        private void HandleUnblockSettingsCommand()
        {
            // When String.Empty passes ValidateBlockPassword, settings are unblocked at once with
            // no dialog; otherwise the user must enter a value.
            if (BlockSettings.ValidateBlockPassword(String.Empty))
            {
                CloseFlyIn();
                _permissionService.UnblockSettings();
            }
            else
            {
                // The dialog accepts a value that passes either ValidateBlockPassword or
                // ValidatePasswordResetCode. Only Accept closes the fly-in and unblocks settings;
                // any other workaction leaves them blocked.
                _passwordService.ShowEnterPasswordDialog(title: Base.Localization.LocalizationHelper.Translate("{UnblockSettingsPasswordPopupTitle}"),
                                                            label: Base.Localization.LocalizationHelper.Translate("{UnblockSettingsPasswordPopupLabel}"),
                                                            passwordVerification: hashedPassword => new PasswordVerificationResult(BlockSettings.ValidateBlockPassword(hashedPassword) || BlockSettings.ValidatePasswordResetCode(hashedPassword)),
                                                            resultCallback: (workaction, password) =>
                                        {
                                            if (workaction == Workaction.Accept)
                                            {
                                                CloseFlyIn();
                                                _permissionService.UnblockSettings();
                                            }

                                        }, isCancelEnabled: true);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void HandleAdjustmentHistoryCommand()
        {
            // Same guards as the test history: an active overlay blocks silently, and a running
            // test shows a message.
            if (!String.IsNullOrEmpty(NavigationRoot.GetActiveContextKey(ScopeKeys.Overlay)))
                return;

            if (_daVinciApplication.OperationState == OperationState.Testing)
            {
                this.ShowExtraSmallMessageBoxStandalone(Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxTitleOperationNotPossible}")
                    , MessageBoxIcon.Information
                    , primaryWorkaction: null
                    , workactions: new[] { Workaction.Close }
                    , content: Base.Localization.LocalizationHelper.Translate("{GlobalMessageBoxMessageOperationNotPossible}")
                    , resultCallback: null);
            }
            else
            {
                ShowHistory(ContextKeys.AdjustmentHistory);
            }
        }

        /// <summary>
        /// Shared by the adjustment, test, service and audit-trail histories. After cancellation,
        /// ShowAndApplyInitialDelay supplies a busy-indicator id, and the navigation's completion
        /// callback hides the indicator with that id.
        /// </summary>
        private void ShowHistory(string contextKey)
        {
            // Captured locally for the same reason as in HandleLogOffCommand: the closures outlive
            // this call and may run after the field is cleared.
            var busyIndicatorServiceLocal = _busyIndicatorService;
            _operationControllerGuiService.Cancel(() =>
            {
                GuiWorker.DoTask(() =>
                {
                    busyIndicatorServiceLocal.ShowAndApplyInitialDelay(busyIndicatorId =>
                    {
                        var ticket = new NavigationTicket(TransitionKeys.SlideInLeft, NavigationTriggerStrategy.Immediately);
                        NavigationRoot.NavigateToContext(ScopeKeys.Overlay, contextKey, ticket, () =>
                        {
                            busyIndicatorServiceLocal.Hide(busyIndicatorId);
                        });
                    });
                });
            }, false);
        }

        private void HandleCloseFlyInCommand()
        {
            // Sets LeftFlyInState to Hidden; ViewState follows through UpdateFlyIn if the service
            // raises the change.
            CloseFlyIn();
        }

        private void HandleCloseLevel2Command()
        {
            // Returns from the level-2 panel to the shown fly-in and clears the menu selection.
            ColapseLevel2AndResetSelection();
        }

        private void HandleResetPasswordCommand()
        {
            // Navigates without cancelling the operation or closing the fly-in, then shows the
            // message box on the dialog's view model when the cast to
            // RequestResetPasswordViewModel succeeds.
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.RequestResetPassword);
            var viewModel = NavigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.RequestResetPassword) as RequestResetPasswordViewModel;

            if (viewModel != null)
            {
                viewModel.ShowMessageBox(string.Empty, true);
            }
        }

        private void HandleShowDeveloperToolsCommand()
        {
            // The overlay opens only when DeveloperToolsHelper allows developer tools; otherwise
            // the command does nothing.
            if (IsDeveloperMenuAllowed())
            {
                NavigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.DeveloperTools, new NavigationTicket(TransitionKeys.SlideInLeft, NavigationTriggerStrategy.Immediately));
            }
        }

        private void HandleDeactivateServiceModeCommand()
        {
            // Cancels the operation, closes the fly-in, then asks the service GUI service for the
            // deactivate-service-mode context.
            CancelOperationAndExecute(() => _serviceGuiService.GoToContext(ServiceContext.DeactivateServiceMode));
        }

        private static bool IsDeveloperMenuAllowed()
        {
            // Static and stateless, so the check is repeated on every click and reflects the
            // helper's current answer.
            return DeveloperToolsHelper.AreDeveloperToolsAllowed();
        }

        #endregion

        #region Private Methods

        private void ColapseLevel2AndResetSelection()
        {
            // Expanded becomes ShownFromExpanded; every other state, including Hidden, becomes
            // Shown. Calling this while hidden therefore also shows the fly-in, since the setter
            // pushes FlyInState.Shown.
            ViewState = ViewState == ExpandedState ? ShownFromExpandedState : ShownState;

            // Assigned after the view state, so UpdateMenuSelectionProperties is queued after the
            // fly-in has already been told to move.
            SelectedMenu = MenuSelection.None;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void UpdateButtonState()
        {
            // All inputs are read once into locals, so the assignments below use one consistent
            // snapshot. Every service field used here must be non-null, which holds only between
            // RetrieveResources and ReleaseResources.
            OperationState operationState = _daVinciApplication.OperationState;
            BlockState blockState = _daVinciApplication.BlockState;
            bool isInServiceMode = _serviceModeController.IsServiceActive;

            bool isUserManagementEnabled = SystemSettings.Security.UserManagementEnabled;
            bool isOperatingAllowed = _permissionService.IsPermitted(Operation.Operate);
            bool isEdcrAllowed = _permissionService.IsPermitted(Operation.ExecuteService);
            bool isInBlockedState = blockState != BlockState.Unblocked;
            bool isAuditTrailEnabled = HistorySettings.General.AuditTrailEnabled;
            bool areSettingsBlocked = SystemSettings.Security.BlockSettingsState == BlockSettingsState.Blocked;
            bool isBlockSettingsAllowed = SystemSettings.Security.BlockSettingsState != BlockSettingsState.Disabled;
            var contentState = _applicationGuiStateProvider.StandaloneContentState;

            IsAuditTrailButtonVisible = _permissionService.IsPermitted(Operation.ReadHistory) && isAuditTrailEnabled;
            IsLogOffButtonVisible = isUserManagementEnabled && (_activeUser != null) && !isInServiceMode;
            // Example: Operate permitted, no service mode, BlockState not Unblocked. With user
            // management on, the button hides; with it off, !isUserManagementEnabled keeps it
            // visible.
            IsBlockButtonVisible = isOperatingAllowed && (!isInBlockedState || !isUserManagementEnabled) && !isInServiceMode;
            IsUnblockButtonVisible = (isOperatingAllowed || isEdcrAllowed) && isInBlockedState && !isInServiceMode;
            IsBlockSettingsButtonVisible = isOperatingAllowed && !areSettingsBlocked && !isInServiceMode && isBlockSettingsAllowed;
            IsUnblockSettingsButtonVisible = (isOperatingAllowed || isEdcrAllowed) && areSettingsBlocked && !isInServiceMode && isBlockSettingsAllowed;
            // Needs the communication setting's LabX mode, user management off, no service mode,
            // and a standalone content state other than Error.
            IsSwitchToLabXButtonVisible = SystemSettings.Communication.LabXModeEnabled && !isUserManagementEnabled && !isInServiceMode && (contentState != StandaloneContentState.Error);
            AreConfigureSystemButtonsVisible = _permissionService.IsPermitted(Operation.ConfigureSystem);

            IsSettingsButtonVisible = !isInServiceMode && (operationState != OperationState.Testing);
            IsUserSettingsButtonVisible = isUserManagementEnabled && !isInServiceMode;
            // Uses the property just assigned above, so these two lines must keep their order.
            IsUserSettingsButtonEnabled = IsUserSettingsButtonVisible && !isInBlockedState;
            IsServiceMenuVisible = _permissionService.IsPermitted(Operation.ExecuteService);

            IsImportExportButtonVisible = _permissionService.IsPermitted(Operation.ConfigureSystem)
                                          || _permissionService.IsPermitted(Operation.CreateBackup)
                                          || _permissionService.IsPermitted(Operation.RestoreBackup)
                                          || _permissionService.IsPermitted(Operation.ExportLogs);

            IsLicensingButtonVisible = _permissionService.IsPermitted(Operation.ConfigureSystem) && _licenseGuiService.AreLicensesConfigurable;
            IsFormatRfidButtonVisible = _permissionService.IsPermitted(Operation.ConfigureSystem) && !TypeDataSettings.IsXsrTerminal;
            // Reads four properties assigned earlier in this method, so it must stay below them.
            IsMaintenanceMenuVisible = IsServiceMenuVisible || AreConfigureSystemButtonsVisible || IsImportExportButtonVisible || IsLicensingButtonVisible;
            IsAlibiMemoryButtonVisible = _alibiMemory.IsEnabled;
            // Comes from OperationState.Service, not from the service mode controller's
            // IsServiceActive used for isInServiceMode above.
            IsServiceModeEnabled = operationState == OperationState.Service;

            // Checked in order: service mode wins and gives None. Example: Operate permitted, no
            // service mode, LabX button hidden and user management off gives Block; the same with
            // user management on gives LeaveBlock. The LabX and user-management branches produce
            // the same result.
            if (isInServiceMode)
            {
                LogOffMenuState = LogOffNoneState;
            }
            else if (IsSwitchToLabXButtonVisible)
            {
                LogOffMenuState = isOperatingAllowed ? LogOffLeaveBlockState : LogOffLeaveState;
            }
            else if (isUserManagementEnabled)
            {
                LogOffMenuState = isOperatingAllowed ? LogOffLeaveBlockState : LogOffLeaveState;
            }
            else
            {
                LogOffMenuState = isOperatingAllowed ? LogOffBlockState : LogOffNoneState;
            }
        }

        /// <summary>
        /// Example with History selected: tapping History again collapses; tapping Maintenance
        /// switches the selection and keeps ViewState Expanded; with nothing selected, tapping
        /// History selects it and sets ViewState to Expanded.
        /// </summary>
        private void UpdateSelection(MenuSelection menuToSelect)
        {
            // If no menu is selected, store the selection and expand
            if (SelectedMenu == MenuSelection.None)
            {
                SelectedMenu = menuToSelect;
                ViewState = ExpandedState;
            }
            // If the menu is already selected, collapse
            else if (SelectedMenu == menuToSelect)
            {
                ColapseLevel2AndResetSelection();
            }
            // If this selection result that the menu has to slide from left to right, the 'selected' property is not changed
            else
            {
                SelectedMenu = menuToSelect;
            }
        }

        private void UpdateMenuSelectionProperties()
        {
            // Runs from the task SelectedMenu hands to GuiWorker, so it reads SelectedMenu as it
            // is when the task runs.
            IsHistoryMenuSelected = SelectedMenu == MenuSelection.History;
            IsMaintenanceMenuSelected = SelectedMenu == MenuSelection.Maintenance;
            IsLogOffMenuSelected = SelectedMenu == MenuSelection.LogOff;

            // On None the content flags are left as they are, so the last panel's content remains
            // flagged while the collapse happens.
            if (SelectedMenu == MenuSelection.None)
                return;

            IsHistoryMenuContentShown = IsHistoryMenuSelected;
            IsMaintenanceMenuContentShown = IsMaintenanceMenuSelected;
            IsLogOffMenuContentShown = IsLogOffMenuSelected;
        }

        /// <summary>
        /// Called when a property was changed on FlyInGuiService.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="args"> The args. </param>
        protected override void FlyInGuiServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A null or empty property name means all properties changed, so it is treated like a
            // LeftFlyInState change; any other named property is ignored.
            if (!string.IsNullOrEmpty(args.PropertyName) && !args.PropertyName.Equals("LeftFlyInState"))
                return;

            if (_disposed)
                return;

            if (!GuiWorker.CheckAccess())
            {
                // Re-posts the same call to the GUI thread, where the name and disposal checks run
                // again before UpdateFlyIn.
                GuiWorker.DoTask(() => FlyInGuiServiceOnPropertyChanged(sender, args));
                return;
            }

            UpdateFlyIn();
        }

        /// <summary>
        /// Updates the state of the fly in.
        /// </summary>
        protected override void UpdateFlyIn()
        {
            // Maps the service state back into ViewState. Example: ViewState Expanded and the
            // service reports Shown gives ShownFromExpanded, whose setter pushes Shown again
            // (already the service value) and resets TranslateXStop3 to NaN.
            if (FlyInGuiService == null)
                return;

            switch (FlyInGuiService.LeftFlyInState)
            {
                case FlyInState.Hidden:

                    // Keeps an existing Hidden or HiddenFromExpanded as it is, and picks the
                    // FromExpanded variant only when coming straight from Expanded.
                    if (ViewState != HiddenState && ViewState != HiddenFromExpandedState)
                    {
                        ViewState = ViewState == ExpandedState ? HiddenFromExpandedState : HiddenState;
                    }

                    // Hidden and Shown both clear the selection; the Intermediate, Intermediate2
                    // and Expanded cases leave it.
                    SelectedMenu = MenuSelection.None;
                    break;
                case FlyInState.Intermediate:
                    ViewState = IntermediateState;
                    break;
                case FlyInState.Shown:
                    
                    if (ViewState != ShownFromExpandedState && ViewState != ShownState)
                    {
                        ViewState = ViewState == ExpandedState ? ShownFromExpandedState : ShownState;
                    }

                    SelectedMenu = MenuSelection.None;
                    break;
                case FlyInState.Intermediate2:
                    ViewState = Intermediate2State;
                    break;
                case FlyInState.Expanded:
                    ViewState = ExpandedState;
                    break;
                default:
                    // Only the five FlyInState values handled above are accepted; any other value
                    // throws.
                    throw new InvalidOperationException("Unexpected left fly-in target state: " + FlyInGuiService.LeftFlyInState);
            }
        }

        private void CloseFlyIn()
        {
            // Writes the service directly without a null check, so it relies on FlyInGuiService
            // being set while commands run.
            FlyInGuiService.LeftFlyInState = FlyInState.Hidden;
        }

        private void CancelOperationAndExecute(Action actionToExecute)
        {
            // The shared cancel-then-run shape: after the operation controller's callback, the GUI
            // thread closes the fly-in and then runs the given action, in that order.
            _operationControllerGuiService.Cancel(() =>
                                                      {
                                                          GuiWorker.DoTask(() =>
                                                          {
                                                              CloseFlyIn();
                                                              actionToExecute.Invoke();
                                                          });
                                                      }, false);
        }

        private void OnCommunicationSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named LabXMode passes, and only while in context and not disposed.
            if (!e.PropertyName.Equals("LabXMode") || _disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnCommunicationSettingsChanged(sender, e));
                return;
            }

            UpdateButtonState();
        }

        private void OnSecuritySettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // && binds tighter than ||, so this reads: neither UserManagementEnabled nor
            // BlockSettingsState changed, or disposed, or out of context. Either of the two names
            // passes when the instance is live.
            if (!e.PropertyName.Equals("UserManagementEnabled") && !e.PropertyName.Equals("BlockSettingsState") || _disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnSecuritySettingsChanged(sender, e));
                return;
            }

            UpdateButtonState();
        }

        private void OnHistoryGeneralSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only AuditTrailEnabled is relevant; it feeds IsAuditTrailButtonVisible.
            if (!e.PropertyName.Equals("AuditTrailEnabled") || _disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnHistoryGeneralSettingsChanged(sender, e));
                return;
            }

            UpdateButtonState();
        }

        private void OnApplicationStateChanged(object sender, EventArgs eventArgs)
        {
            // this function might be called by an event of LarsHwManager which should run in the LaosHwManager task
            if (_disposed || !_isInContext)
                return;

            // The re-posted call passes through the same guards again on the GUI thread, where the
            // instance may have left context meanwhile.
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnApplicationStateChanged(sender, eventArgs));
                return;
            }

            UpdateButtonState();
        }

        private void OnGuiUserChanged(object sender, EventArgs args)
        {
            // this function might be called by an event of LarsHwManager which should run in the LaosHwManager task
            if (_disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnGuiUserChanged(sender, args));
                return;
            }

            // Read on the GUI thread after marshalling, so the user compared is the current one,
            // not one captured with the event.
            var activeUser = _daVinciApplication.GuiUser;

            // The same instance reported again returns here, which keeps the handlers from being
            // attached twice.
            if (ReferenceEquals(activeUser, _activeUser))
                return;

            // The old user's handlers are removed before the field is overwritten; after the
            // assignment there would be no reference left to detach them from.
            if (_activeUser != null)
            {
                _activeUser.PropertyChanged -= OnUserPropertyChanged;
                DetachGroupListeners(_activeUser);
            }

            _activeUser = activeUser;

            if (_activeUser != null)
            {
                _activeUser.PropertyChanged += OnUserPropertyChanged;
                AttachGroupListeners(_activeUser);
            }

            UpdateButtonState();
        }

        private void OnGuiStateProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !_isInContext)
                return;

            // Only StandaloneContentState matters here; it feeds IsSwitchToLabXButtonVisible, and
            // through it LogOffMenuState.
            if (e.PropertyName.Equals("StandaloneContentState"))
            {
                UpdateButtonState();
            }
        }

        private void OnUserPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // this function might be called by an event of LarsHwManager which should run in the LaosHwManager task
            if (_disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnUserPropertyChanged(sender, args));
                return;
            }

            // A Groups change re-subscribes the group handlers on the sender before recomputing,
            // so the user's current groups are watched. IsActive only recomputes; any other
            // property is ignored.
            if(args.PropertyName == "Groups")
            {
                DetachGroupListeners(sender as IUser);
                AttachGroupListeners(sender as IUser);
            }
            else if (args.PropertyName != "IsActive")
            {
                return;
            }

            UpdateButtonState();
        }

        private void OnGroupPropertyChagned(object sender, PropertyChangedEventArgs args)
        {
            // this function might be called by an event of LarsHwManager which should run in the LaosHwManager task
            if (_disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnGroupPropertyChagned(sender, args));
                return;
            }

            // Only a Permissions change recomputes; other group properties are ignored.
            if(args.PropertyName == "Permissions")
            {
                UpdateButtonState();
            }
        }

        private void OnIsLarsConnectedChanged(object sender, IsLarsConnectedChangedEventArgs eventArgs)
        {
            // this function might be called by an event of LarsHwManager which should run in the LaosHwManager task
            if (_disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnIsLarsConnectedChanged(sender, eventArgs));
                return;
            }

            // Service-mode connectivity affects isInServiceMode, which hides many buttons and
            // forces LogOffMenuState to None.
            UpdateButtonState();
        }

        private void OnAlibiMemoryPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A null or empty name, or IsEnabled, passes; the check also requires the instance to
            // be live and in context before any marshalling.
            if ((string.IsNullOrEmpty(args.PropertyName) || args.PropertyName.Equals("IsEnabled")) && !_disposed && _isInContext)
            {
                if (!GuiWorker.CheckAccess())
                {
                    GuiWorker.DoTask(() => OnAlibiMemoryPropertyChanged(sender, args));
                    return;
                }
                UpdateButtonState();
            }
        }

        private void OnPermissionServiceCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            // this function might be called by an event of LarsHwManager which should run in the LaosHwManager task
            if (_disposed || !_isInContext)
                return;

            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnPermissionServiceCurrentPermissionsChanged(sender, eventArgs));
                return;
            }

            // A permission change can alter almost every visibility, so the whole state is
            // recomputed.
            UpdateButtonState();
        }

        private void AttachGroupListeners(IUser user)
        {
            // A null user is skipped through the ?. operator; otherwise each group in user.Groups
            // gets OnGroupPropertyChagned.
            user?.Groups.DoForEach(g => g.PropertyChanged += OnGroupPropertyChagned);
        }

        private void DetachGroupListeners(IUser user)
        {
            if (user == null) return;

            // Removing a handler that was never added has no effect on standard events, so this is
            // harmless for groups that were not attached.
            user.Groups.DoForEach(g => g.PropertyChanged -= OnGroupPropertyChagned);

            IAuthenticationService authenticationService;

            // TryGetInstance lets this pass when no IAuthenticationService is registered. When one
            // is found, the handler is also removed from every group it lists, not just those the
            // user currently holds.
            if (ServiceLocator.Default.TryGetInstance(out authenticationService))
            {
                authenticationService.Groups.DoForEach(g => g.PropertyChanged -= OnGroupPropertyChagned);
            }
        }

        #endregion

        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            // _disposed is set before releasing, so handlers raised on other threads during
            // cleanup return early. A second Dispose(true) skips ReleaseResources, and the base
            // Dispose runs in every case.
            if (disposing)
            {
                if (!_disposed)
                {
                    _disposed = true;

                    ReleaseResources();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from both OnLeaveContext and Dispose. The null checks let a second call skip the
        /// fields that were already cleared, while the settings unsubscriptions simply run again.
        /// </summary>
        protected override void ReleaseResources()
        {
            base.ReleaseResources();

            SystemSettings.Communication.PropertyChanged -= OnCommunicationSettingsChanged;
            SystemSettings.Security.PropertyChanged -= OnSecuritySettingsChanged;
            HistorySettings.General.PropertyChanged -= OnHistoryGeneralSettingsChanged;

            // Services without subscriptions are simply dropped; those with events are detached
            // first inside their null checks.
            _accessRfidTagGuiService = null;

            if (_alibiMemory != null)
            {
                _alibiMemory.PropertyChanged -= OnAlibiMemoryPropertyChanged;
                _alibiMemory = null;
            }

            if (_applicationGuiStateProvider != null)
            {
                _applicationGuiStateProvider.PropertyChanged -= OnGuiStateProviderPropertyChanged;
                _applicationGuiStateProvider = null;
            }

            // All three application events are detached before the field is nulled; afterwards any
            // late event would also be stopped by _isInContext or _disposed.
            if (_daVinciApplication != null)
            {
                _daVinciApplication.OperationStateChanged -= OnApplicationStateChanged;
                _daVinciApplication.BlockStateChanged -= OnApplicationStateChanged;
                _daVinciApplication.GuiUserChanged -= OnGuiUserChanged;
                _daVinciApplication = null;
            }

            _importExportGuiService = null;
            _levelingAidGuiService = null;
            _messageBoxGuiService = null;
            _passwordService = null;

            if (_permissionService != null)
            {
                _permissionService.CurrentPermissionsChanged -= OnPermissionServiceCurrentPermissionsChanged;
                _permissionService = null;
            }

            _operationControllerGuiService = null;
            _qualityStateService = null;
            _serviceGuiService = null;

            if (_serviceModeController != null)
            {
                _serviceModeController.IsLarsConnectedChanged -= OnIsLarsConnectedChanged;
                _serviceModeController = null;
            }

            _systemSettingsGuiService = null;
            _userManagementGuiService = null;

            // Detaches the stored user's property and group handlers. The guards in
            // OnUserPropertyChanged and OnGroupPropertyChagned also stop them if any remain
            // attached.
            if (_activeUser != null)
            {
                _activeUser.PropertyChanged -= OnUserPropertyChanged;
                DetachGroupListeners(_activeUser);
            }

            _busyIndicatorService = null;
        }

        #endregion

        /// <summary>
        /// Which level-2 panel is open. None is the first member and the default value, so a new
        /// instance starts with nothing selected.
        /// </summary>
        private enum MenuSelection
        {
            None,
            History,
            Maintenance,
            LogOff
        }
    }
}
