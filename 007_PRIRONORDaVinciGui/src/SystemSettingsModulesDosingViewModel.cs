/*
 * Presents the dosing module page of the system settings, which covers the pressure hold duration
 * for pump devices, the sample changer take-out side and the dosing head print label. The label is
 * edited on sub-pages. Entering the context copies the stored values from the dosing settings into
 * private fields, and the bound properties edit those fields. ApplyChanges then writes each value
 * back inside its own transaction and adds an audit trail entry only for values that differ from
 * what is stored. The label view model is created when its sub-page is first opened and is
 * disposed whenever it is replaced or set to null, which is how discarding, releasing and backing
 * out drop label edits.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// Holds working copies of the dosing settings in private fields, so edits stay local until
    /// ApplyChanges or are overwritten by DiscardChanges.
    /// </summary>
    public class SystemSettingsModulesDosingViewModel : SystemSettingsContextViewModelBase
    {
        private readonly ISampleChangerService _sampleChangerService;

        private readonly IModulesDosingSettings _modulesDosingSettings;

        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;

        private readonly ILoadcellSettings _loadcellSettings;

        private readonly ISelectionService _selectionService;

        private readonly PRIRONOR.DaVinci.Devices.Peripherals.IPeripheralManager _peripheralManager;

        private readonly PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.IAuditTrailService _auditTrailService;
        /// <summary>
        /// Maps the translated display text of each take-out side to its enum value; the keys are
        /// what the selection list shows and what the TakeOutSide property exchanges.
        /// </summary>
        private readonly Dictionary<string, TakeOutSide> _availableTakeOutSides;

        /// <summary>
        /// Shared by every instance; the static constructor registers the bindable properties on it
        /// before any instance is built.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsModulesDosingViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<SystemSettingsModulesDosingViewModel>();

        /// <summary>
        /// Drives navigation between the content view and the label, fields and barcode sub-pages,
        /// and tracks whether a label edit is in progress.
        /// </summary>
        private readonly PrintLabelEditNavigationHandler<DosingHeadLabelFieldId> _printLabelEditNavigationHandler;

        private PrintLabelViewModel<DosingHeadLabelFieldId> _dosingHeadPrintLabelViewModel;

        private string _subPageTitle;

        private bool _isPumpDevicesVisible;

        private int _pressureHoldDuration;

        private TakeOutSide _takeOutSide;

        private bool _isSampleChangerVisible;

        static SystemSettingsModulesDosingViewModel()
        {
            // The base mappings are registered first, then this page's own properties, so bindings
            // can read each one by the name given here.
            SystemSettingsContextViewModelBase.MapSystemSettingsProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("DosingHeadPrintLabelViewModel", vm => vm.DosingHeadPrintLabelViewModel);
            TypeDescriptor.MapProperty("IsDosingHeadPrintLabelVisible", vm => vm.IsDosingHeadPrintLabelVisible);
            TypeDescriptor.MapProperty("SubPageTitle", vm => vm.SubPageTitle);
            TypeDescriptor.MapProperty("IsSampleChangerVisible", vm => vm.IsSampleChangerVisible);
            TypeDescriptor.MapProperty("TakeOutSide", vm => vm.TakeOutSide);
            TypeDescriptor.MapProperty("ShowDosingHeadLabelSettingsCommand", vm => vm.ShowDosingHeadLabelSettingsCommand);
            TypeDescriptor.MapProperty("SubPageBackCommand", vm => vm.SubPageBackCommand);
            TypeDescriptor.MapProperty("SubPageConfirmCommand", vm => vm.SubPageConfirmCommand);
            TypeDescriptor.MapProperty("SetTakeOutSideCommand", vm => vm.SetTakeOutSideCommand);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public SystemSettingsModulesDosingViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService, IDosingHeadConfigurationService dosingHeadConfigurationService, ILoadcellSettings loadcellSettings, ISelectionService selectionService, PRIRONOR.DaVinci.Devices.Peripherals.IPeripheralManager peripheralManager, PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.IAuditTrailService auditTrailService, IModulesDosingSettings modulesDosingSettings, ISampleChangerService sampleChangerService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            // Each dependency is checked as it is stored, so a missing service fails construction
            // at once instead of at first use.
            this._dosingHeadConfigurationService = dosingHeadConfigurationService.ThrowIfNull("dosingHeadConfigurationService");
            _printLabelEditNavigationHandler = new PrintLabelEditNavigationHandler<DosingHeadLabelFieldId>(this, ViewKeys.SystemSettingsModulesDosingContent, ViewKeys.DosingHeadSettingsLabel, ViewKeys.DosingHeadSettingsLabelFields, ViewKeys.DosingHeadSettingsLabelBarcode, ViewKeys.SystemSettingsModulesDosingHeadLabelSettingsBoundary);
            // Keeps SubPageTitle in step with whichever label sub-page the handler shows;
            // UpdateSubPageTitle leaves the title unchanged for views it does not handle.
            _printLabelEditNavigationHandler.ShownViewChanged += (sender, args) => UpdateSubPageTitle(_printLabelEditNavigationHandler.ShownView);
            this._loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            this._selectionService = selectionService.ThrowIfNull("selectionService");
            this._peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
            this._auditTrailService = auditTrailService.ThrowIfNull("auditTrailService");
            this._modulesDosingSettings = modulesDosingSettings.ThrowIfNull("modulesDosingSettings");
            this._sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");
            // Built once per instance from the translated enum names, so the list reflects the
            // language active at construction.
            this._availableTakeOutSides = new Dictionary<string, TakeOutSide>();
            // Mono lists a value with two names twice; each side is offered once.
            foreach (object takeOutSideValue in EnumHelper.GetValues(typeof(TakeOutSide)).Cast<object>().Distinct())
            {
                this._availableTakeOutSides.Add(ValueTranslator.TranslateEnum(takeOutSideValue), (TakeOutSide)takeOutSideValue);
            }
            ShowDosingHeadLabelSettingsCommand = new RelayCommand(HandleShowDosingHeadLabelSettingsCommand);
            SubPageBackCommand = new RelayCommand(HandleSubPageBackCommand);
            SubPageConfirmCommand = new RelayCommand(HandleSubPageConfirmCommand);
            SetTakeOutSideCommand = new RelayCommand(HandleSetTakeOutSideCommand);
            // The validator is registered under the text box name, while the PressureHoldDuration
            // setter also runs a validation of its own and ignores any input that fails it.
            RegisterValidator("PressureHoldDurationTextBox", GuiValidationHelper.ValidatePressureHoldDuration);
        }

        #region Properties
        #region <system settings>
        public bool IsEnabled { get; private set; }

        public bool IsLocked { get; private set; }
        #endregion

        public ICommand SetTakeOutSideCommand { get; private set; }

        public bool IsDosingHeadPrintLabelVisible
        {
            // Computed on each read from the feature flag and the mode, with no backing field, so
            // it needs no notification of its own.
            get { return FeatureFlags.IsDosingAvailable && IsStandaloneMode; }
        }

        public string SubPageTitle
        {
            get
            {
                return _subPageTitle;
            }
            private set
            {
                if (value == _subPageTitle)
                {
                    return;
                }
                _subPageTitle = value;
                OnPropertyChanged("SubPageTitle");
            }
        }

        public bool IsPumpDevicesVisible
        {
            get { return _isPumpDevicesVisible; }
            private set
            {
                _isPumpDevicesVisible = value;
                OnPropertyChanged("IsPumpDevicesVisible");
            }
        }

        private bool IsPumpConfigured
        {
            // True as soon as any configured peripheral implements IPump. It is read on each
            // access, and its only use is when the context is entered.
            get { return _peripheralManager.Peripherals.OfType<PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump.IPump>().Any(); }
        }

        public string PressureHoldDuration
        {
            get
            {
                return NumberHelper.ToString(_pressureHoldDuration);
            }
            set
            {
                // A non-empty message from the validation means the text is rejected, and the
                // stored value and the change state stay as they were.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidatePressureHoldDuration(value)))
                {
                    return;
                }
                var parsedPressureHoldDuration = NumberHelper.ParseInt(value);
                // An unparsable or unchanged value is ignored. For example, with 30 stored, "30"
                // changes nothing, while "45" stores 45 and reports a setting change.
                if (!parsedPressureHoldDuration.HasValue || parsedPressureHoldDuration == _pressureHoldDuration)
                {
                    return;
                }
                _pressureHoldDuration = parsedPressureHoldDuration.Value;
                OnSettingChanged("PressureHoldDuration");
            }
        }

        public bool IsSampleChangerVisible
        {
            get { return _isSampleChangerVisible; }
            private set
            {
                _isSampleChangerVisible = value;
                OnSettingChanged("IsSampleChangerVisible");
            }
        }

        public string TakeOutSide
        {
            // The enum is shown as its translated name, which is also the key in
            // _availableTakeOutSides and the preselection in the selection list.
            get { return ValueTranslator.TranslateEnum((TakeOutSide)this._takeOutSide); }
            private set
            {
                // Compares the display text, so choosing the side that is already set returns
                // early without reporting a change.
                if (value == ValueTranslator.TranslateEnum((TakeOutSide)this._takeOutSide))
                {
                    return;
                }
                // The text is matched against the translated names of Back and Side, the two
                // values handled here; any other text leaves _takeOutSide as it was.
                if (value.Equals(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger.TakeOutSide.Back)))
                {
                    this._takeOutSide = PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger.TakeOutSide.Back;
                }
                else if (value.Equals(ValueTranslator.TranslateEnum(PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger.TakeOutSide.Side)))
                {
                    this._takeOutSide = PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger.TakeOutSide.Side;
                }
                OnSettingChanged("TakeOutSide");
            }
        }

        private void ApplyPressureHoldDuration(int newPressureHoldDuration)
        {
            // The comparison, the write and the audit entry all run in one SaveWithinTransaction
            // call, so they are grouped in a single transaction.
            SaveWithinTransaction(() =>
            {
                var auditTrailParameters = new List<AuditTrailParameter>();
                // Only a value that differs from the stored setting is written. For example,
                // stored 30 and new 45 gives one parameter recording 30 and 45, and then one
                // entry.
                if (_modulesDosingSettings.PressureHoldDuration != newPressureHoldDuration)
                {
                    auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(ModulesDosingSettingsMap.PressureHoldDuration.PropertyName, _modulesDosingSettings.PressureHoldDuration, newPressureHoldDuration));
                    _modulesDosingSettings.PressureHoldDuration = newPressureHoldDuration;
                }

                // An unchanged value leaves the list empty, so applying without edits adds no
                // audit entry.
                if (auditTrailParameters.Count > 0)
                {
                    var auditTrailEntry = new AuditTrailEntry("{ModuleSettingsPumpDevicesSettingsChangedAuditTrailAction}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, auditTrailParameters);
                    _auditTrailService.AddEntry(auditTrailEntry);
                }
            });
        }

        private void ApplyTakeOutSide(TakeOutSide takeOutSide)
        {
            // Follows the same pattern as ApplyPressureHoldDuration but in its own transaction and
            // under its own audit action, so each setting is logged separately.
            SaveWithinTransaction(() =>
            {
                var auditTrailParameters = new List<AuditTrailParameter>();
                // The setting is written and audited only when the chosen side differs from the
                // stored one.
                if (_modulesDosingSettings.TakeOutSide != takeOutSide)
                {
                    auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(ModulesDosingSettingsMap.TakeOutSide.PropertyName, _modulesDosingSettings.TakeOutSide, takeOutSide));
                    _modulesDosingSettings.TakeOutSide = takeOutSide;
                }

                if (auditTrailParameters.Count > 0)
                {
                    var auditTrailEntry = new AuditTrailEntry("{ModuleSettingsSampleChangerSettingsChangedAuditTrailAction}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Modified, auditTrailParameters);
                    _auditTrailService.AddEntry(auditTrailEntry);
                }
            });
        }
        #endregion

        #region Commands
        public RelayCommand ShowDosingHeadLabelSettingsCommand { get; private set; }

        public RelayCommand SubPageBackCommand { get; private set; }

        public RelayCommand SubPageConfirmCommand { get; private set; }

        public PrintLabelViewModel<DosingHeadLabelFieldId> DosingHeadPrintLabelViewModel
        {
            get { return _dosingHeadPrintLabelViewModel; }
            private set
            {
                if (_dosingHeadPrintLabelViewModel == value)
                {
                    return;
                }
                // The replaced view model is disposed before the field changes, so at most one
                // label view model is alive at a time.
                if (_dosingHeadPrintLabelViewModel != null)
                {
                    _dosingHeadPrintLabelViewModel.Dispose();
                }
                _dosingHeadPrintLabelViewModel = value;
                if (_dosingHeadPrintLabelViewModel != null)
                {
                    // A new view model always starts from the stored label configuration, so a
                    // fresh one has none of the edits made to a previous instance.
                    var dosingHeadPrintLabelConfiguration = _dosingHeadConfigurationService.ReadHeadPrintLabelConfiguration();
                    // Enabled and locked follow the same CannotConfigureSystem check, so a locked
                    // system shows the label read-only.
                    _dosingHeadPrintLabelViewModel.IsEnabled = !CannotConfigureSystem;
                    _dosingHeadPrintLabelViewModel.IsLocked = CannotConfigureSystem;
                    // Automatic labels are switched off before Initialize runs, so initialization
                    // sees that setting.
                    _dosingHeadPrintLabelViewModel.IsAutomaticLabelSupported = false;
                    _dosingHeadPrintLabelViewModel.Initialize(dosingHeadPrintLabelConfiguration, _loadcellSettings.IsLegalForTrade);
                }
                OnPropertyChanged("DosingHeadPrintLabelViewModel");
            }
        }
        #endregion

        #region Context events
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            // Pump settings are shown only when dosing is available and at least one pump
            // peripheral is configured.
            IsPumpDevicesVisible = FeatureFlags.IsDosingAvailable && IsPumpConfigured;
            IsSampleChangerVisible = FeatureFlags.IsDosingAvailable && IsStandaloneMode && _sampleChangerService.IsSampleChangerAvailable;
            // The page is locked when the system cannot be configured or the user lacks the
            // settings permission, and IsEnabled is always its inverse.
            IsLocked = CannotConfigureSystem || !HasLabXUserSettingsPermissions;
            IsEnabled = !IsLocked;
            // Reloads the working copies from the stored settings, so values left unapplied after
            // an earlier visit are dropped.
            ReloadPumpConfiguration();
            ReloadSampleChangerConfiguration();
            ShowView(ViewKeys.SystemSettingsModulesDosingContent, navigationTicket);
            // Cleared last, after the visibility updates and reloads, so entering the page starts
            // with no pending changes.
            HasChanges = false;
        }

        protected override bool HasChanges
        {
            // Label edits count as changes even though they live only in the label view model and
            // never pass through OnSettingChanged.
            get { return base.HasChanges || HasDosingHeadPrintLabelViewModelChanges; }
        }

        protected override void ApplyChanges()
        {
            // The label configuration is saved only if the view model exists and reports a change;
            // a label sub-page that was never opened saves nothing.
            if (HasDosingHeadPrintLabelViewModelChanges)
            {
                _dosingHeadConfigurationService.SaveHeadPrintLabelConfiguration(DosingHeadPrintLabelViewModel.LabelConfiguration);
            }
            // Both settings are passed on every apply; the comparisons inside the two methods skip
            // the ones that are unchanged.
            ApplyPressureHoldDuration(_pressureHoldDuration);
            ApplyTakeOutSide(_takeOutSide);
        }

        protected override void DiscardChanges()
        {
            // Setting the property to null disposes the label view model and throws its edits
            // away; reopening the sub-page reads the stored configuration again.
            DosingHeadPrintLabelViewModel = null;
            // The reloads overwrite the working fields directly and bypass the setters, so
            // restoring the stored values is not reported as an edit.
            ReloadPumpConfiguration();
            ReloadSampleChangerConfiguration();
        }

        protected override void ReleaseResources()
        {
            // Disposes the label view model, if there is one, through the property setter.
            DosingHeadPrintLabelViewModel = null;
        }
        #endregion

        #region Command handlers
        private void HandleShowDosingHeadLabelSettingsCommand()
        {
            // Reuses an existing view model so label edits survive moving between the label,
            // fields and barcode sub-pages until they are applied or discarded.
            if (DosingHeadPrintLabelViewModel == null)
            {
                // The two callbacks let the label view open the fields and barcode sub-pages
                // through the shared navigation handler.
                DosingHeadPrintLabelViewModel = new PrintLabelViewModel<DosingHeadLabelFieldId>(_selectionService,
                    () => _printLabelEditNavigationHandler.StartFieldsSettingsEdit(),
                    () => _printLabelEditNavigationHandler.StartBarcodeSettingsEdit());
            }
            _printLabelEditNavigationHandler.StartPrintLabelEdit(DosingHeadPrintLabelViewModel);
        }

        private void HandleSubPageConfirmCommand()
        {
            // Confirm and back are only handed to the navigation handler while a label edit is in
            // progress; otherwise the commands do nothing.
            if (_printLabelEditNavigationHandler.IsEditInProgress)
            {
                _printLabelEditNavigationHandler.HandleConfirmCommand();
            }
        }

        private void HandleSubPageBackCommand()
        {
            if (_printLabelEditNavigationHandler.IsEditInProgress)
            {
                // The callback lets the handler drop the label view model, and so dispose it and
                // lose its edits, when backing out ends the edit.
                _printLabelEditNavigationHandler.HandleBackCommand(() => DosingHeadPrintLabelViewModel = null);
            }
        }
        #endregion

        private bool HasDosingHeadPrintLabelViewModelChanges
        {
            // Null means the label sub-page was never opened since the last discard or release, so
            // there is nothing to save.
            get { return DosingHeadPrintLabelViewModel != null && DosingHeadPrintLabelViewModel.HasChanged; }
        }

        private void UpdateSubPageTitle(string viewToShow)
        {
            // Each label sub-page gets the host title followed by its own name, joined by a dash.
            if (ViewKeys.DosingHeadSettingsLabel == viewToShow)
            {
                SubPageTitle = StringHelper.Format(
                    "{0} - {1}",
                    LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                    LocalizationHelper.Translate("{SystemSettingsModulesDosingViewContentDosingHeadLabel}"));
            }
            else if (ViewKeys.DosingHeadSettingsLabelFields == viewToShow)
            {
                SubPageTitle = StringHelper.Format(
                    "{0} - {1}",
                    LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                    LocalizationHelper.Translate("{PrintLabelViewFields}"));
            }
            else if (ViewKeys.DosingHeadSettingsLabelBarcode == viewToShow)
            {
                SubPageTitle = StringHelper.Format(
                    "{0} - {1}",
                    LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                    LocalizationHelper.Translate("{PrintLabelViewBarcode}"));
            }
        }

        public override void OnCancelEdit()
        {
            // After the base cancel, any validation message still shown, such as one for the
            // pressure hold duration text box, is hidden.
            base.OnCancelEdit();

            GuiValidationHelper.HideValidationMessageIfShown();
        }

        private void ReloadPumpConfiguration()
        {
            // The field is assigned directly instead of through the PressureHoldDuration setter,
            // which skips validation and OnSettingChanged.
            _pressureHoldDuration = _modulesDosingSettings.PressureHoldDuration;
            // Passes null instead of one property name because the reload can change what several
            // bindings show.
            OnPropertyChanged(null);
        }

        private void ReloadSampleChangerConfiguration()
        {
            // Assigns the stored enum straight to the field and bypasses the string-based
            // TakeOutSide setter and its change report.
            this._takeOutSide = this._modulesDosingSettings.TakeOutSide;
            OnPropertyChanged(null);
        }

        private void HandleSetTakeOutSideCommand()
        {
            // Offers the translated side names with the current one preselected; the callback
            // writes the chosen text back through the TakeOutSide setter, which maps it to the
            // enum and reports the change.
            this._selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsModulesDosingViewContentTakeOutSide}"), this._availableTakeOutSides.Keys, TakeOutSide, (selected, isInputAccepted) => TakeOutSide = selected);
        }
    }
}
