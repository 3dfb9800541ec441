/*
 * Backs a popup that explains the icons of the weighing indicator. On entering its context it
 * reads the current display weight, the GWP quality state, the operation state and the static
 * charge state into bindable flags and texts, announces all of them at once and shows the main
 * popup view, using the LabX variant when the application is in that state. Most indicator
 * commands hide the view that is showing and open a small message box. Closing that box with Back
 * shows the same view again; any other action runs the matching follow-up service and then leaves
 * the popup. The field `_currentNavigatableView` is the state these steps share, so a view must be
 * shown before a message box opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigatable view model for the weighing indicator popup. Its flags are filled only by
    /// `UpdateAll`, which runs once on each context entry. They do not track later changes while
    /// the popup stays open.
    /// </summary>
    public class PopupWeighingIndicatorViewModel : NavigatableViewModel
    {
        #region Static Members

        /// <summary>
        /// Shared descriptor that tells the base class which properties and commands exist. The
        /// static constructor fills it before any instance is built.
        /// </summary>
        private static readonly ITypeDescriptor<PopupWeighingIndicatorViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<PopupWeighingIndicatorViewModel>();

        // Primary actions within the message box
        private static readonly Workaction OutOfLevelWorkaction = new Workaction("{SystemMessagePrimaryActionOutOfLevel}", true, null, "start_workaction_prim_re");
        /// <summary>
        /// Each primary action is a single shared instance. `OnPrimaryAction` compares the action a
        /// closed box returns against these fields to decide which service to call, so a new
        /// primary action needs both a field here and a branch there.
        /// </summary>
        private static readonly Workaction DateNotSetOrLostWorkaction = new Workaction("{SystemMessagePrimaryActionDateNotSetOrLost}", true, null, "start_workaction_prim_re");
        private static readonly Workaction InternalAdjustmentDueWorkaction = new Workaction("{PopupAdjustmentNotificationWorkActionStartAdjustment}", true, null, "start_workaction_prim_re");
        /// <summary>
        /// Built with the same arguments as `InternalAdjustmentDueWorkaction`, but it is a separate
        /// field. `OnPrimaryAction` checks the due action first and this one second.
        /// </summary>
        private static readonly Workaction InternalAdjustmentNeverExecutedWorkaction = new Workaction("{PopupAdjustmentNotificationWorkActionStartAdjustment}", true, null, "start_workaction_prim_re");
        #endregion

        #region Private Members

        /// <summary>
        /// Key of the popup view last shown by `ShowMainView` or `HandleGwpInvalidCommand`.
        /// `ShowMessageBox` hides this view, and `OnMessageBoxClosed` shows it again after Back. It
        /// stays null until the first view is shown.
        /// </summary>
        private string _currentNavigatableView;
        
        /// <summary>
        /// Copied from the static charge service on each refresh. When it is not null, it adds an
        /// expected-error line to the charge-not-ok message box.
        /// </summary>
        private Weight _approximateWeighingErrorInMilligram;
        /// <summary>
        /// Reason for the last failed static charge detection, copied on each refresh. Null makes
        /// the detection-failed box fall through to its generic text.
        /// </summary>
        private StaticDetectionFailureReason? _staticDetectionFailureReason;

        #endregion

        #region Service
        private readonly IStaticChargeAvoidanceGuiService _staticChargeAvoidanceGuiService;
        private readonly ILocalization _localization;
        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]       
        static PopupWeighingIndicatorViewModel()
        {
            // Each string names the property that its lambda reads. If a property is renamed
            // without its string, the mapping and the property no longer match.
            TypeDescriptor.MapProperty("IsGwpEnabled", vm => vm.IsGwpEnabled);
            TypeDescriptor.MapProperty("IsGwpWeightPotentiallyValid", vm => vm.IsGwpWeightPotentiallyValid);
            TypeDescriptor.MapProperty("IsGwpBalanceInvalid", vm => vm.IsGwpBalanceInvalid);
            TypeDescriptor.MapProperty("IsGwpWeightInvalid", vm => vm.IsGwpWeightInvalid);
            TypeDescriptor.MapProperty("IsBelowMinWeigh", vm => vm.IsBelowMinWeigh);
            TypeDescriptor.MapProperty("IsOutOfLevel", vm => vm.IsOutOfLevel);
            TypeDescriptor.MapProperty("IsDateNotSetOrLost", vm => vm.IsDateNotSetOrLost);
            TypeDescriptor.MapProperty("IsOverload", vm => vm.IsOverload);
            TypeDescriptor.MapProperty("IsUnderload", vm => vm.IsUnderload);
            TypeDescriptor.MapProperty("IsInternalAdjustmentDue", vm => vm.IsInternalAdjustmentDue);
            TypeDescriptor.MapProperty("IsInternalAdjustmentNeverExecuted", vm => vm.IsInternalAdjustmentNeverExecuted);
            TypeDescriptor.MapProperty("IsDefaultCalibrationExpired", vm => vm.IsDefaultCalibrationExpired);
            TypeDescriptor.MapProperty("IsCalibrationExpired", vm => vm.IsCalibrationExpired);
            TypeDescriptor.MapProperty("IsToleranceProfileNotGwp", vm => vm.IsToleranceProfileNotGwp);
            TypeDescriptor.MapProperty("IsGwpTestNotExecuted", vm => vm.IsGwpTestNotExecuted);
            TypeDescriptor.MapProperty("IsGwpTestDue", vm => vm.IsGwpTestDue);
            TypeDescriptor.MapProperty("IsGwpTestFailed", vm => vm.IsGwpTestFailed);

            TypeDescriptor.MapProperty("IsCalculated", vm => vm.IsCalculated);
            TypeDescriptor.MapProperty("IsUnstable", vm => vm.IsUnstable);
            TypeDescriptor.MapProperty("IsTared", vm => vm.IsTared);
            TypeDescriptor.MapProperty("CalculatedDescription", vm => vm.CalculatedDescription);
            TypeDescriptor.MapProperty("TaredDescription", vm => vm.TaredDescription);

            TypeDescriptor.MapProperty("IsStaticChargeDetecting", vm => vm.IsStaticChargeDetecting);
            TypeDescriptor.MapProperty("IsStaticChargeOk", vm => vm.IsStaticChargeOk);
            TypeDescriptor.MapProperty("IsStaticChargeNotOk", vm => vm.IsStaticChargeNotOk);
            TypeDescriptor.MapProperty("HasStaticChargeDetectionFailed", vm => vm.HasStaticChargeDetectionFailed);
            TypeDescriptor.MapProperty("IsDischargingExternal", vm => vm.IsDischargingExternal);
            TypeDescriptor.MapProperty("IsDischargingInternal", vm => vm.IsDischargingInternal);

            TypeDescriptor.MapProperty("HasOtherIndicators", vm => vm.HasOtherIndicators);

            TypeDescriptor.MapProperty("GwpInvalidCommand", vm => vm.GwpInvalidCommand);
            TypeDescriptor.MapProperty("BelowMinWeighCommand", vm => vm.BelowMinWeighCommand);
            TypeDescriptor.MapProperty("OutOfLevelCommand", vm => vm.OutOfLevelCommand);
            TypeDescriptor.MapProperty("DateNotSetOrLostCommand", vm => vm.DateNotSetOrLostCommand);
            TypeDescriptor.MapProperty("OverloadCommand", vm => vm.OverloadCommand);
            TypeDescriptor.MapProperty("UnderloadCommand", vm => vm.UnderloadCommand);
            TypeDescriptor.MapProperty("InternalAdjustmentDueCommand", vm => vm.InternalAdjustmentDueCommand);
            TypeDescriptor.MapProperty("InternalAdjustmentNeverExecutedCommand", vm => vm.InternalAdjustmentNeverExecutedCommand);
            TypeDescriptor.MapProperty("DefaultCalibrationExpiredCommand", vm => vm.DefaultCalibrationExpiredCommand);
            TypeDescriptor.MapProperty("CalibrationExpiredCommand", vm => vm.CalibrationExpiredCommand);
            TypeDescriptor.MapProperty("CalibrationInvalidatedCommand", vm => vm.CalibrationInvalidatedCommand);
            TypeDescriptor.MapProperty("ToleranceProfileNotGwpCommand", vm => vm.ToleranceProfileNotGwpCommand);
            TypeDescriptor.MapProperty("GwpTestNotExecutedCommand", vm => vm.GwpTestNotExecutedCommand);
            TypeDescriptor.MapProperty("GwpTestDueCommand", vm => vm.GwpTestDueCommand);
            TypeDescriptor.MapProperty("GwpTestFailedCommand", vm => vm.GwpTestFailedCommand);
            TypeDescriptor.MapProperty("StaticChargeNotOkCommand", vm => vm.StaticChargeNotOkCommand);
            TypeDescriptor.MapProperty("StaticChargeDetectionFailedCommand", vm => vm.StaticChargeDetectionFailedCommand);
            
            TypeDescriptor.MapProperty("BackCommand", vm => vm.BackCommand);
            TypeDescriptor.MapProperty("CloseCommand", vm => vm.CloseCommand);
        }

        /// <summary>
        /// Both services are checked for null here. Each command is then bound to its private
        /// handler, so the bindings find ready commands as soon as the object exists.
        /// </summary>
        public PopupWeighingIndicatorViewModel(IContext context, INavigationRoot navigationRoot, IStaticChargeAvoidanceGuiService staticChargeAvoidanceGuiService, ILocalization localization)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _staticChargeAvoidanceGuiService = staticChargeAvoidanceGuiService.ThrowIfNull("staticChargeAvoidanceGuiService");
            _localization = localization.ThrowIfNull("localization");

            GwpInvalidCommand = new RelayCommand(HandleGwpInvalidCommand);
            BelowMinWeighCommand = new RelayCommand(HandleBelowMinWeighCommand);
            OutOfLevelCommand = new RelayCommand(HandleOutOfLevelCommand);
            DateNotSetOrLostCommand = new RelayCommand(HandleDateNotSetOrLostCommand);
            OverloadCommand = new RelayCommand(HandleOverloadCommand);
            UnderloadCommand = new RelayCommand(HandleUnderloadCommand);
            CalibrationInvalidatedCommand = new RelayCommand(HandleCalibrationInvalidatedCommand);
            InternalAdjustmentDueCommand = new RelayCommand(HandleInternalAdjustmentDueCommand);
            InternalAdjustmentNeverExecutedCommand = new RelayCommand(HandleInternalAdjustmentNeverExecutedCommand);
            DefaultCalibrationExpiredCommand = new RelayCommand(HandleDefaultCalibrationExpiredCommand);
            CalibrationExpiredCommand = new RelayCommand(HandleCalibrationExpiredCommand);
            ToleranceProfileNotGwpCommand = new RelayCommand(HandleToleranceProfileNotGwpCommand);
            GwpTestNotExecutedCommand = new RelayCommand(HandleGwpTestNotExecutedCommand);
            GwpTestDueCommand = new RelayCommand(HandleGwpTestDueCommand);
            GwpTestFailedCommand = new RelayCommand(HandleGwpTestFailedCommand);
            StaticChargeNotOkCommand = new RelayCommand(HandleStaticChargeNotOkCommand);
            StaticChargeDetectionFailedCommand = new RelayCommand(HandleStaticChargeDetectionFailedCommand);

            BackCommand = new RelayCommand(HandleBackCommand);
            CloseCommand = new RelayCommand(HandleCloseCommand);
        }

        #endregion

        #region Public Properties

        public ICommand GwpInvalidCommand { get; private set; }

        public ICommand BelowMinWeighCommand { get; private set; }

        public ICommand OutOfLevelCommand { get; private set; }

        public ICommand DateNotSetOrLostCommand { get; private set; }

        public ICommand OverloadCommand { get; private set; }

        public ICommand UnderloadCommand { get; private set; }

        public ICommand CalibrationInvalidatedCommand { get; private set; }

        public ICommand InternalAdjustmentDueCommand { get; private set; }

        public ICommand InternalAdjustmentNeverExecutedCommand { get; private set; }

        public ICommand DefaultCalibrationExpiredCommand { get; private set; }

        public ICommand CalibrationExpiredCommand { get; private set; }

        public ICommand ToleranceProfileNotGwpCommand { get; private set; }

        public ICommand GwpTestNotExecutedCommand { get; private set; }

        public ICommand GwpTestDueCommand { get; private set; }

        public ICommand GwpTestFailedCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public ICommand StaticChargeNotOkCommand { get; private set; }

        public ICommand StaticChargeDetectionFailedCommand { get; private set; }

        public bool IsGwpEnabled { get; private set; }

        public bool IsGwpWeightPotentiallyValid { get; private set; }

        public bool IsGwpBalanceInvalid { get; private set; }

        public bool IsGwpWeightInvalid { get; private set; }

        public bool IsStaticChargeDetecting { get; private set; }

        public bool IsStaticChargeNotOk { get; private set; }

        public bool IsStaticChargeOk { get; private set; }

        public bool HasStaticChargeDetectionFailed { get; private set; }

        public bool IsDischargingExternal { get; private set; }

        public bool IsDischargingInternal { get; private set; }

        public bool IsBelowMinWeigh { get; private set; }

        public bool IsOutOfLevel { get; private set; }

        public bool IsDateNotSetOrLost { get; private set; }

        public bool IsOverload { get; private set; }

        public bool IsUnderload { get; private set; }

        public bool IsInternalAdjustmentDue { get; private set; }

        public bool IsInternalAdjustmentNeverExecuted { get; private set; }

        public bool IsDefaultCalibrationExpired { get; private set; }

        public bool IsCalibrationExpired { get; private set; }

        public bool IsToleranceProfileNotGwp { get; private set; }

        public bool IsGwpTestNotExecuted { get; private set; }

        public bool IsGwpTestDue { get; private set; }

        public bool IsGwpTestFailed { get; private set; }

        public bool IsCalculated { get; private set; }

        public bool IsUnstable { get; private set; }

        public bool IsTared { get; private set; }

        public string CalculatedDescription { get; private set; }

        public string TaredDescription { get; private set; }

        /// <summary>
        /// Computed rather than stored, so it has no setter to raise a change. It is still
        /// refreshed because `UpdateAll` ends by announcing every property.
        /// </summary>
        public bool HasOtherIndicators { get { return (IsCalculated || IsUnstable || IsTared); } }

        /// <summary>
        /// Read in `UpdateAll` and used by every handler to choose between the LabX views and
        /// message boxes and the standard ones. It also decides whether a primary action is
        /// offered.
        /// </summary>
        public OperationState OperationState { get; private set; }
        #endregion


        /// <summary>
        /// The order matters: `UpdateAll` sets `OperationState` first, so `ShowMainView` can pick
        /// the right view key.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            UpdateAll();
            ShowMainView(navigationTicket);
        }

        /// <summary>
        /// Nothing is held between entries, because every value is read again on the next entry.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// Rebuilds every indicator flag and description from the load cell, the quality state
        /// service, the leveling monitor and the static charge service. When GWP approved mode is
        /// on, the violation details decide the flags. Otherwise the net weight status and the
        /// leveling monitor decide them. When the load cell has no display weight, the method
        /// returns at once: no flag changes, no change is raised, and `OperationState` keeps its
        /// earlier value.
        /// </summary>
        private void UpdateAll()
        {
            FullWeightSample netValue = ServiceLocator.Default.GetInstance<ILoadcell>().DisplayWeight;

            if (netValue == null)
            {
                return;
            }

            IQualityStateService qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();

            // May be null. In GWP mode, null means nothing is violated, and the weight is then
            // shown as potentially valid.
            GwpViolationDetails details = qualityStateService.GwpViolationDetails;

            OperationState = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState;

            IsGwpEnabled = qualityStateService.GwpApprovedModeEnabled;
            if (IsGwpEnabled)
            {
                if (details != null)
                {
                    IsGwpWeightPotentiallyValid = false;
                    IsGwpBalanceInvalid = details.BalanceStateViolated;
                    // A balance violation takes precedence over a weight violation. With both
                    // violated, `IsGwpBalanceInvalid` is true and `IsGwpWeightInvalid` is false,
                    // so only one of the two is shown.
                    IsGwpWeightInvalid = details.WeighingIndicatorStateViolated && !IsGwpBalanceInvalid;
                    IsBelowMinWeigh = details.IsBelowMinWeigh;
                    IsOutOfLevel = details.OutOfLevel;
                    IsDateNotSetOrLost = details.DateNotSetOrLost;
                    IsOverload = details.IsOverload;
                    IsUnderload = details.IsUnderload;
                    IsInternalAdjustmentDue = details.InternalAdjustmentDue;
                    IsInternalAdjustmentNeverExecuted = details.InternalAdjustmentNeverExecuted;
                    IsDefaultCalibrationExpired = details.DefaultCalibrationExpired;
                    IsCalibrationExpired = details.CalibrationExpired;
                    IsToleranceProfileNotGwp = details.ToleranceProfileNotGwp;
                    IsGwpTestNotExecuted = details.HasNotExecutedGwpTest;
                    IsGwpTestDue = details.HasDueGwpTest;
                    IsGwpTestFailed = details.HasFailedGwpTest;
                }
                else
                {
                    // No violation details in GWP mode means nothing is violated, so only the
                    // potentially-valid flag is set and both invalid flags are cleared.
                    IsGwpWeightPotentiallyValid = true;
                    IsGwpBalanceInvalid = false;
                    IsGwpWeightInvalid = false;
                }
            }
            else
            {
                // Outside GWP mode none of the three GWP state flags applies. The remaining flags
                // come from the net weight status and the leveling monitor instead of the
                // violation details.
                IsGwpWeightPotentiallyValid = false;
                IsGwpBalanceInvalid = false;
                IsGwpWeightInvalid = false;
                
                // The status is a single value, so at most one of below-min-weigh, overload and
                // underload can be true in this branch.
                IsBelowMinWeigh = (netValue.NetValue.Status == WeightStatus.BelowMinWeight);
                // The leveling monitor reports whether the balance is in level, so the flag is its
                // inverse.
                IsOutOfLevel = !ServiceLocator.Default.GetInstance<ILevelingMonitor>().BalanceInLevel;
                
                IsOverload = (netValue.NetValue.Status == WeightStatus.Overload);
                IsUnderload = (netValue.NetValue.Status == WeightStatus.Underload);                
            }

            // The static charge state is read in both the GWP and non-GWP branches.
            UpdateElectrostaticChargeProperties();

            IsUnstable = (!netValue.Properties.Stable);

            // Any tare status other than None counts as tared. A pretared value is therefore both
            // tared and calculated.
            IsTared = !(netValue.TareValue.Status == TareStatus.None);
            
            bool isPreTared = (netValue.TareValue.Status == TareStatus.Pretared);
            IsCalculated = isPreTared;
            if (IsCalculated)
            {
                // The text is set only while the value is calculated, and `IsCalculated` controls
                // whether it is shown.
                CalculatedDescription = _localization.Translate("{PopupWeighingIndicatorCalculated}");                
            }
            if (IsTared)
            {
                string value = netValue.TareValue.Value;
                string unit = WeightUnitStringMapper.GetStringValue(netValue.TareValue.Unit);
                // The tare value text and the mapped unit text are joined with one space. For
                // example, "12.3" with a unit that maps to "g" gives "12.3 g", which is passed as
                // the argument of the translated pattern.
                string valueAndUnit = value + " " + unit;
                // A pretared value uses the pretared pattern, and any other tared status uses the
                // plain tared pattern.
                TaredDescription = isPreTared ? _localization.Translate("{PopupWeighingIndicatorPretared_FixedText_LFT}", valueAndUnit) : _localization.Translate("{PopupWeighingIndicatorTared}", valueAndUnit);                
            }

            //Call for triggering bindings
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Turns the service's single environment state into the separate boolean flags that the
        /// view binds to. It also keeps the error estimate and the failure reason for the message
        /// boxes that are opened later.
        /// </summary>
        private void UpdateElectrostaticChargeProperties()
        {
            StaticChargeEnvironmentState staticChargeEnvironmentState = _staticChargeAvoidanceGuiService.StaticChargeEnvironmentState;

            // The state is one value, so at most one of detecting, ok, not ok and detection failed
            // is true.
            IsStaticChargeDetecting = (staticChargeEnvironmentState == StaticChargeEnvironmentState.Detecting);
            IsStaticChargeOk = (staticChargeEnvironmentState == StaticChargeEnvironmentState.Ok);
            IsStaticChargeNotOk = (staticChargeEnvironmentState == StaticChargeEnvironmentState.NotOk);
            HasStaticChargeDetectionFailed = (staticChargeEnvironmentState == StaticChargeEnvironmentState.DetectionFailed);
            // `Removing` sets both discharging flags. `RemovingOnlyExternal` and
            // `RemovingOnlyInternal` each set just one.
            IsDischargingExternal = (staticChargeEnvironmentState == StaticChargeEnvironmentState.RemovingOnlyExternal ||
                staticChargeEnvironmentState == StaticChargeEnvironmentState.Removing);
            IsDischargingInternal = (staticChargeEnvironmentState == StaticChargeEnvironmentState.Removing ||
                staticChargeEnvironmentState == StaticChargeEnvironmentState.RemovingOnlyInternal);

            _approximateWeighingErrorInMilligram = _staticChargeAvoidanceGuiService.ApproximateWeighingErrorInMilligram;
            _staticDetectionFailureReason = _staticChargeAvoidanceGuiService.StaticDetectionFailureReason;
        }

        #region Icon buttons

        /// <summary>
        /// Opens the GWP detail view and records it as the current view. A message box opened from
        /// there hides it, and Back brings it back.
        /// </summary>
        private void HandleGwpInvalidCommand()
        {
            string popupViewKey = OperationState == OperationState.LabX ? ViewKeys.LabXPopupWeighingIndicatorGwp : ViewKeys.PopupWeighingIndicatorGwp;
            ShowView(popupViewKey, new NavigationTicket());
            _currentNavigatableView = popupViewKey;
        }

        /// <summary>
        /// Shows a title and a description only. With a null primary action, the box offers just
        /// Back.
        /// </summary>
        private void HandleBelowMinWeighCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupWeighingIndicatorBelowMinWeigh}"), "value_min_weigh_titlebar_re", null, _localization.Translate("{PopupWeighingIndicatorDescriptionBelowMinWeigh}"));
        }

        private void HandleOutOfLevelCommand()
        {
            // In the LabX state the primary action is left out, so the box offers only Back.
            // Otherwise, choosing the action opens the leveling aid through `OnPrimaryAction`.
            ShowMessageBox(_localization.Translate("{SystemMessageTitleOutOfLevel}"), "system_critical_re_no", OperationState == OperationState.LabX ? null : OutOfLevelWorkaction, _localization.Translate("{SystemMessageDescriptionOutOfLevel}"));
        }

        private void HandleDateNotSetOrLostCommand()
        {
            // In the LabX state there is no primary action. Otherwise the action opens the balance
            // region area of the system settings.
            ShowMessageBox(_localization.Translate("{SystemMessageTitleDateNotSetOrLost}"), "system_critical_re_no", OperationState == OperationState.LabX ? null : DateNotSetOrLostWorkaction, _localization.Translate("{SystemMessageDescriptionDateNotSetOrLost}"));
        }

        private void HandleOverloadCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupWeighingIndicatorOverload}"), "system_critical_re_no", null, _localization.Translate("{PopupWeighingIndicatorDescriptionOverload}"));
        }

        private void HandleUnderloadCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupWeighingIndicatorUnderload}"), "system_critical_re_no", null, _localization.Translate("{PopupWeighingIndicatorDescriptionUnderload}"));
        }

        private void HandleCalibrationInvalidatedCommand()
        {
            ShowMessageBox(_localization.Translate("{SystemMessageTitleCalibration}"), "system_critical_re_no", null, _localization.Translate("{PopupWeighingIndicatorDescriptionCalibrationInvalidated}"));
        }

        private void HandleInternalAdjustmentDueCommand()
        {
            // The primary action, offered outside the LabX state, starts an adjustment from the
            // first adjustment system message that is found.
            ShowMessageBox(_localization.Translate("{PopupAdjustmentNotificationDueTitel}"), "system_warning_re_wa", OperationState == OperationState.LabX ? null : InternalAdjustmentDueWorkaction, _localization.Translate("{PopupWeighingIndicatorDescriptionInternalAdjustmentDue}"));
        }

        private void HandleInternalAdjustmentNeverExecutedCommand()
        {
            // The primary action, offered outside the LabX state, starts an adjustment with the
            // Security trigger.
            ShowMessageBox(_localization.Translate("{PopupInternalAdjustmentNeverExecutedTitel}"), "system_warning_re_wa", OperationState == OperationState.LabX ? null : InternalAdjustmentNeverExecutedWorkaction, _localization.Translate("{PopupWeighingIndicatorDescriptionInternalAdjustmentNeverExecuted}"));
        }

        private void HandleDefaultCalibrationExpiredCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupWeighingIndicatorDefaultCalibrationExpired}"), "system_warning_re_wa", null, _localization.Translate("{PopupWeighingIndicatorDescriptionDefaultCalibrationExpired}"));
        }

        private void HandleCalibrationExpiredCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupWeighingIndicatorCalibrationExpired}"), "system_warning_re_wa", null, _localization.Translate("{PopupWeighingIndicatorDescriptionCalibrationExpired}"));
        }

        private void HandleToleranceProfileNotGwpCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupWeighingIndicatorToleranceProfileNotGwp}"), "system_warning_re_wa", null, _localization.Translate("{PopupWeighingIndicatorDescriptionToleranceProfileNotGwp}"));
        }

        private void HandleGwpTestNotExecutedCommand()
        {
            ShowMessageBox(_localization.Translate("{PopupRoutineTestNotExecutedNotificationTitle}"), "system_warning_re_wa", null, _localization.Translate("{PopupRoutineTestNotExecutedNotificationDescription}"));
        }

        /// <summary>
        /// Looks up the first routine test system message that is both due and GWP locked. The
        /// popup is left before the message is handed to the system message GUI service, with false
        /// as the second argument.
        /// </summary>
        private void HandleGwpTestDueCommand()
        {
            ISystemMessageService systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            // `FirstOrDefault` returns null when no message matches, and that null is passed on
            // unchanged.
            RoutineTestSystemMessage message = systemMessageService.SystemMessages.OfType<RoutineTestSystemMessage>().FirstOrDefault(m => m.IsTestDue && m.IsGwpLockedTest);

            // Leave the content before showing systemMessage
            LeaveContext();
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().Show(message, false);
        }

        /// <summary>
        /// Works like `HandleGwpTestDueCommand`, but picks the first GWP-locked routine test
        /// message that has failed.
        /// </summary>
        private void HandleGwpTestFailedCommand()
        {
            ISystemMessageService systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            RoutineTestSystemMessage message = systemMessageService.SystemMessages.OfType<RoutineTestSystemMessage>().FirstOrDefault(m => m.IsFailedTest && m.IsGwpLockedTest);

            // Leave the content before showing systemMessage
            LeaveContext();
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().Show(message, false);
        }

        /// <summary>
        /// Builds one or two lines. When the stored error estimate is not null, an expected-error
        /// line comes first, and the neutralize hint is always added after it.
        /// </summary>
        private void HandleStaticChargeNotOkCommand()
        {
            List<string> contentLines = new List<string>();
            if (_approximateWeighingErrorInMilligram != null)
            {
                // The milligram weight is passed as the argument of the translated pattern, so the
                // pattern decides how it is formatted.
                string approxWeighingError = _localization.Translate("{GlobalMessageBoxMessageExpectedWeighingError}", _approximateWeighingErrorInMilligram);
                contentLines.Add(approxWeighingError);
            }
            contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageNeutralizeElectrostaticCharge}"));

            ShowMessageBox(_localization.Translate("{GlobalMessageBoxTitleElectrostaticChargeDetected}"), "system_critical_re_no", null, contentLines.ToArray());
        }

        /// <summary>
        /// Picks the title and the lines from the stored failure reason. Only
        /// `BalanceModelNotSupported` changes the title. A null reason, or any reason not listed
        /// here, gets the single generic line.
        /// </summary>
        private void HandleStaticChargeDetectionFailedCommand()
        {
            // Checks for null first, so reading `Value` cannot throw. The later comparisons on the
            // nullable value are simply false when it is null.
            bool parameterStaticChargeUnstable = (_staticDetectionFailureReason != null) && _staticDetectionFailureReason.Value == StaticDetectionFailureReason.UnstableWeighingResult;

            string title = _localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionError}");
            List<string> contentLines = new List<string>();

            if (parameterStaticChargeUnstable)
            {
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedUnstable}"));
            }
            else if (_staticDetectionFailureReason == StaticDetectionFailureReason.SourceVoltageError)
            {
                // A source voltage error gives three lines: the electrode prefix, the
                // lower-electrode line and the generic cannot-be-executed line.
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix}"));
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeLower}"));
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecuted}"));
            }
            else if (_staticDetectionFailureReason == StaticDetectionFailureReason.SinkVoltageError)
            {
                // A sink voltage error gives only two lines, with the upper-electrode text and no
                // generic line.
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix}"));
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeUpper}"));
            }
            else if (_staticDetectionFailureReason == StaticDetectionFailureReason.BalanceModelNotSupported)
            {
                title = _localization.Translate("{GlobalMessageBoxTitleElectrostaticDetectionNotWithSmartSample}");
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionNotSupportedWithSmartSample}"));
            }
            else if (_staticDetectionFailureReason == StaticDetectionFailureReason.InternalStateFailure)
            {
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedError}"));
            }
            else
            {
                contentLines.Add(_localization.Translate("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecuted}"));
            }

            if (contentLines.Any())
            {
                ShowMessageBox(title, "system_critical_re_no", null, contentLines.ToArray());
            }
        }


        #endregion

        #region Messagebox Commands

        /// <summary>
        /// Wraps each text in its own text area and hides the current popup view. It then opens the
        /// small standalone box, or the LabX box in the LabX state. Both boxes offer Back plus the
        /// optional primary action and report back to `OnMessageBoxClosed`.
        /// </summary>
        private void ShowMessageBox(string title, string icon, Workaction primaryAction, params string[] contentLines)
        {
            List<TextArea> presentedLines = new List<TextArea>();
            foreach (string content in contentLines)
            {
                // Each content string becomes one text area holding one normal-style element, so
                // the lines appear in the order they were passed.
                presentedLines.Add(new TextArea(new TextElement(content, 1, TextStyle.Normal)));
            }

            // Hiding the view first keeps the popup view from showing under the message box. The
            // same key is used later to show it again.
            HideView(_currentNavigatableView);    
            if (OperationState != OperationState.LabX)
            {
                this.ShowSmallMessageBoxStandalone(title, icon, primaryAction, Workaction.Back, presentedLines, OnMessageBoxClosed);
            }
            else
            {
                this.ShowSmallLabXMessageBox(title, icon, primaryAction, Workaction.Back, presentedLines, OnMessageBoxClosed);
            }

        }

        /// <summary>
        /// Back restores the view hidden by `ShowMessageBox`, using a new navigation ticket. Any
        /// other action first runs its follow-up service and then leaves the popup, so the popup is
        /// closed once that work has started.
        /// </summary>
        private void OnMessageBoxClosed(Workaction workaction)
        {
            if (workaction == Workaction.Back)
            {
                ShowView(_currentNavigatableView, new NavigationTicket());
            }
            else
            {
                OnPrimaryAction(workaction);
                LeaveContext();
            }
        }

        /// <summary>
        /// Matches the returned action against the four shared primary actions in order. Any other
        /// action throws, so a box must only offer actions that have a branch here.
        /// </summary>
        private static void OnPrimaryAction(Workaction workaction)
        {
            if (workaction == OutOfLevelWorkaction)
            {
                ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().ShowLevelingAid();
            }
            else if (workaction == DateNotSetOrLostWorkaction)
            {
                ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>().RequestShowArea(SystemSettingsArea.Balance, SystemSettingsSubArea.BalanceRegion);
            }
            else if (workaction == InternalAdjustmentDueWorkaction)
            {
                ISystemMessageService systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
                // Takes the first adjustment message in the list. When there is none, nothing
                // starts and the caller still leaves the context.
                AdjustmentSystemMessage message = systemMessageService.SystemMessages.FirstOrDefault(m => m is AdjustmentSystemMessage) as AdjustmentSystemMessage;
                if (message != null)
                {
                    ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().Start(message.Trigger);
                }
            }
            else if (workaction == InternalAdjustmentNeverExecutedWorkaction)
            {
                ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().Start(AdjustmentTrigger.Security);
            }
            else
            {
                // This is reached only if a message box returns an action other than Back that
                // none of the branches above knows.
                throw new InvalidOperationException("No primary action defined");
            }
        }

        #endregion

        #region Navigation Commands

        /// <summary>
        /// Returns from the GWP detail view to the main view with a new ticket, and the main view
        /// becomes the current view again.
        /// </summary>
        private void HandleBackCommand()
        {
            ShowMainView(new NavigationTicket());
        }

        /// <summary>
        /// Closes the popup without restoring any view.
        /// </summary>
        private void HandleCloseCommand()
        {
            LeaveContext();
        }

        /// <summary>
        /// Chooses the LabX or the standard main view from `OperationState`. It records the key
        /// after showing the view, so later message boxes hide and restore the main view.
        /// </summary>
        private void ShowMainView(NavigationTicket navigationTicket)
        {
            string popupViewKey = OperationState == OperationState.LabX ? ViewKeys.LabXPopupWeighingIndicatorMain : ViewKeys.PopupWeighingIndicatorMain;
            ShowView(popupViewKey, navigationTicket);
            _currentNavigatableView = popupViewKey;
        }
        #endregion
    }
}
