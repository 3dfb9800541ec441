/*
 * Binds one weighing method's settings to the settings screen: the constructor takes and
 * null-checks the services, creates the relay commands and registers per-textbox validators that
 * read the current method state each time they run. The private Method property is the point every
 * read and write goes through. Assigning it moves the PropertyChanged subscription to the new
 * method and caches the method's optional capability interfaces. Tab flags share one pattern: a
 * setter does nothing for an unchanged value and otherwise passes a store-and-notify action plus a
 * view key to ChangeTabSelection. Method-backed properties read and write under Lock.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using DaVinciView = PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// ViewModel for setting the details of a method.
    /// </summary>
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        /// <summary>
        /// Builds the view model. TypeDescriptor, context and navigationRoot go to the base class,
        /// and every other dependency is kept in a field. No method is assigned here, so Method
        /// stays null until it is set later, and the bindings that read it depend on that.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Handles all methods...")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public MethodSettingsViewModel(
            IContext context,
            INavigationRoot navigationRoot,
            IPermissionService permissionService,
            ISelectionService selectionService,
            DaVinciView.ILocalizationManager localizationManager,
            ILocalization localization,
            IMessageBoxGuiService messageBoxGuiService,
            IToleranceProfileService toleranceProfileService,
            IWeightUnitOrderComparerFactory weightUnitOrderComparerFactory,
            ILoadcellSettings loadcellSettings,
            IMethodChangePreventionValidator methodChangePreventionValidator,
            IKeyboardService keyboardService,
            IWorker guiWorker,
            IAlibiMemoryService alibiMemoryService,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Sets the item template editor to its initial state before any command or validator
            // exists that could read it.
            _itemTemplateEditorState = ItemTemplateEditorInitialState;

            // ThrowIfNull gives back its argument, so each line checks one dependency and stores
            // it in the same step. A null service stops construction with an exception, before any
            // command or validator is set up.
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");
            _localizationManager = ParameterHelper.ThrowIfNull(localizationManager, "localizationManager");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _weightUnitOrderComparerFactory = ParameterHelper.ThrowIfNull(weightUnitOrderComparerFactory, "weightUnitOrderComparerFactory");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _methodChangePreventionValidator = ParameterHelper.ThrowIfNull(methodChangePreventionValidator, "methodChangePreventionValidator");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _keyboardService = ParameterHelper.ThrowIfNull(keyboardService, "keyboardService");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "worker");
            _alibiMemoryService = ParameterHelper.ThrowIfNull(alibiMemoryService, "alibiMemoryService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");

            // Each command only wraps its Handle method. No can-execute delegate is given, so
            // whether an action may run is left to the handler.
            CancelCommand = new RelayCommand(HandleCancelCommand);
            CancelSubPageCommand = new RelayCommand(HandleCancelSubPageCommand);
            EditTemplatesCommand = new RelayCommand(HandleEditTemplatesCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            ConfirmSubPageCommand = new RelayCommand(HandleConfirmSubPageCommand);
            InfoUnitCommand = new RelayCommand(HandleInfoUnitCommand);
            CustomUnitFormulaCommand = new RelayCommand(HandleCustomUnitFormulaCommand);
            ToleranceProfileCommand = new RelayCommand(HandleToleranceProfileCommand);
            CaptureModeCommand = new RelayCommand(HandleCaptureModeCommand);
            BarcodeScannerDataDestinationCommand = new RelayCommand(HandleBarcodeScannerDataDestinationCommand);
            AutomaticResultTriggerCommand = new RelayCommand(HandleAutomaticResultTriggerCommand);
            WeightTriggerCommand = new RelayCommand(HandleWeightTriggerCommand);
            TareModeCommand = new RelayCommand(HandleTareModeCommand);
            ResultIdCountCommand = new RelayCommand(HandleResultIdCountCommand);
            ResultIdMode1Command = new RelayCommand(HandleResultIdMode1Command);
            ResultIdMode2Command = new RelayCommand(HandleResultIdMode2Command);
            ResultIdMode3Command = new RelayCommand(HandleResultIdMode3Command);
            ResultId1OptionCommand = new RelayCommand(HandleResultId1OptionCommand);
            ResultId2OptionCommand = new RelayCommand(HandleResultId2OptionCommand);
            ResultId3OptionCommand = new RelayCommand(HandleResultId3OptionCommand);
            ShowProtocolAndExportCommand = new RelayCommand(HandleShowProtocolAndExportCommand);
            ShowTaskLabelCommand = new RelayCommand(HandleShowTaskLabelCommand);
            ShowItemLabelCommand = new RelayCommand(HandleShowItemLabelCommand);
            LabelCuttingModeCommand = new RelayCommand(HandleLabelCuttingModeCommand);
            CustomUnitNameKeyboardOnShowCommand = new RelayCommand(HandleCustomUnitNameKeyboardOnShowCommand);
            CustomUnitNameKeyboardHiddenCommand = new RelayCommand(HandleCustomUnitNameKeyboardHiddenCommand);

            // Validators are keyed by the text box name used in the view. Each lambda captures
            // this, so values such as _oldMethodName, CurrentCustomUnitDefinition and Method are
            // read when validation runs, not now. The intermediate flag is passed through
            // unchanged, so the helper can tell a partial entry from a final one.
            RegisterValidator("MethodNameTextBox", (text, intermediate) => GuiValidationHelper.ValidateMethodName(text, _oldMethodName, intermediate));
            RegisterValidator("CommentTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, 128, intermediate));
            RegisterValidator("CustomUnitNameTextBox", GuiValidationHelper.ValidateCustomUnitName);
            // The factor is checked against the formula of the custom unit currently shown, so
            // changing the formula can change whether the same factor text is valid.
            RegisterValidator("CustomUnitFactorTextBox", (text, intermediate) => GuiValidationHelper.ValidateCustomUnitFactor(CurrentCustomUnitDefinition.Formula, text, intermediate));
            // Readability is checked against both the current formula and the current factor,
            // which is parsed with ParseDecimalNormalized and used through .Value. This validator
            // therefore relies on the factor text already being a parseable decimal.
            RegisterValidator("CustomUnitReadabilityTextBox", (text, intermediate) => GuiValidationHelper.ValidateCustomUnitReadability(CurrentCustomUnitDefinition.Formula, NumberHelper.ParseDecimalNormalized(CurrentCustomUnitDefinition.Factor).Value, text, intermediate));
            RegisterValidator("NumberOfItemsToFeedTextBox", GuiValidationHelper.ValidateAutomaticFeederNumberOfItemsToFeed);
            RegisterValidator("PlausibilityLimitsTextBox", GuiValidationHelper.ValidateAutomaticFeederPlausibilityLimits);
            RegisterValidator("NumberOfItemsToFeedManuallyTextBox", GuiValidationHelper.ValidateNumberOfItemsToFeedManually);
            // Capture delay is a required whole number from 0 to 60. An empty entry fails because
            // the value is mandatory.
            RegisterValidator("CaptureDelayTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, 0, 60, intermediate));
            // Capture duration is a required whole number from 3 to 120. For example, "2" fails
            // the lower bound and "121" fails the upper bound.
            RegisterValidator("CaptureDurationTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, 3, 120, intermediate));
            // Each threshold is validated in the weight unit its own nested view model currently
            // uses, so one number can pass in one unit and fail in another.
            RegisterValidator("AutomaticZeroThresholdTextBox", (text, intermediate) => GuiValidationHelper.ValidateThreshold(text, AutomaticZeroThresholdViewModel.WeightUnit, intermediate));
            RegisterValidator("AutomaticTareThresholdTextBox", (text, intermediate) => GuiValidationHelper.ValidateThreshold(text, AutomaticTareThresholdViewModel.WeightUnit, intermediate));
            RegisterValidator("AutomaticResultThresholdTextBox", (text, intermediate) => GuiValidationHelper.ValidateThreshold(text, AutomaticResultThresholdViewModel.WeightUnit, intermediate));
            RegisterValidator("PreTareValueTextBox", (text, intermediate) => GuiValidationHelper.ValidatePreTareWeight(text, PreTareWeightViewModel.WeightUnit, intermediate));
            RegisterValidator("TaskIdName1TextBox", GuiValidationHelper.ValidateIdentifierName);
            RegisterValidator("TaskIdDefault1TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("TaskIdName2TextBox", GuiValidationHelper.ValidateIdentifierName);
            RegisterValidator("TaskIdDefault2TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("TaskIdName3TextBox", GuiValidationHelper.ValidateIdentifierName);
            RegisterValidator("TaskIdDefault3TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("ResultIdName1TextBox", GuiValidationHelper.ValidateIdentifierName);
            RegisterValidator("ResultIdDefault1TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("ResultIdName2TextBox", GuiValidationHelper.ValidateIdentifierName);
            RegisterValidator("ResultIdDefault2TextBox", GuiValidationHelper.ValidateIdentifierValue);
            RegisterValidator("ResultIdName3TextBox", GuiValidationHelper.ValidateIdentifierName);
            RegisterValidator("ResultIdDefault3TextBox", GuiValidationHelper.ValidateIdentifierValue);
            // Casts Method to ISimpleFormulationMethod, so this validator can only run while a
            // simple formulation method is loaded. With any other method type the cast throws an
            // InvalidCastException.
            RegisterValidator("FlaskVolumeTextBox", (flaskVolume, intermediate) => GuiValidationHelper.ValidateFlaskVolume((ISimpleFormulationMethod)Method, flaskVolume, intermediate));
            // Has the same simple formulation precondition, and also needs
            // SpecificConfigurationViewModel to be a MethodSettingsSimpleFormulationViewModel,
            // because the weight unit comes from its reference weight view model.
            RegisterValidator("ReferenceWeightTextBox", (referenceWeight, intermediate) => GuiValidationHelper.ValidateReferenceWeight((ISimpleFormulationMethod)Method, referenceWeight, ((MethodSettingsSimpleFormulationViewModel)SpecificConfigurationViewModel).ReferenceWeightViewModel.WeightUnit, intermediate));
            // Expiry days must be a required whole number from 1 to 9999, so 0 and 10000 both
            // fail.
            RegisterValidator("ExpriyDaysTextBox", (expiryDays, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(expiryDays, 1, 9999, intermediate));
            RegisterValidator("NumberOfMeasurementsTextBox", GuiValidationHelper.ValidateNumberOfMeasurements);
            RegisterValidator("ApproximateIntervalBetweenWeightsTextBox", GuiValidationHelper.ValidateApproximateIntervalBetweenWeights);
            RegisterValidator("DensityTextBox", GuiValidationHelper.ValidateTitrationDensity);
            RegisterValidator("FactorTextBox", GuiValidationHelper.ValidateTitrationFactor);
            RegisterValidator("AntistaticStaticDetectDetectionThresholdTextBox", GuiValidationHelper.ValidateAntistaticStaticDetectDetectionThreshold);
            RegisterValidator("NumberOfSamplesTextBox", GuiValidationHelper.ValidateDosingNumberOfSamples);
            RegisterValidator("StockSolutionConcentrationUnitTextBox", (unit, intermediate) => GuiValidationHelper.ValidateStockSolutionConcentrationUnit(unit, intermediate));
            RegisterValidator("StockSolutionConcentrationTextBox", (concentration, intermediate) => GuiValidationHelper.ValidateStockSolutionConcentration(concentration, intermediate));
            RegisterValidator("ExpiryDaysTextBox", (expiryDays, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(expiryDays, 1, 9999, intermediate));
            // Each batch evaluation name is limited to 22 characters. The comment field allows
            // 128.
            RegisterValidator("Batch1StatisticalEvaluationName", (batchName, intermediate) => GuiValidationHelper.ValidateTextLength(batchName, 22, intermediate));
            RegisterValidator("Batch2StatisticalEvaluationName", (batchName, intermediate) => GuiValidationHelper.ValidateTextLength(batchName, 22, intermediate));
        }

        #region IContentViewModel properties

        /// <inheritdoc />
        public string TitleText { get; private set; }

        /// <inheritdoc />
        public bool IsEnabled { get; private set; }

        /// <inheritdoc />
        public bool IsToleranceProfileEnabled { get; private set; }

        /// <inheritdoc />
        public bool IsLocked { get; private set; }

        #endregion

        #region IContentViewModel implementation

        /// <inheritdoc />
        public bool HasChanged
        {
            // Reports unsaved edits if any of four sources reports a change: the method itself,
            // the item template editor, protocol and export, or labels.
            get
            {
                // The whole check runs under Lock, so the method's flag and the nested flags are
                // read together with writes made through the same lock.
                using (new LockScope(Lock))
                {
                    return Method.HasChanged || _itemTemplateEditorViewModel.HasChanged || ProtocolAndExportViewModel.HasChanged || LabelViewModel.HasChanged;
                }
            }
        }

        /// <inheritdoc />
        public ICommand CancelCommand { get; private set; }

        /// <inheritdoc />
        public ICommand ConfirmCommand { get; private set; }

        #endregion

        /// <summary>
        /// Single entry point for the method being edited. The setter keeps the event subscription
        /// and the cached capability views consistent with whatever method is currently assigned.
        /// </summary>
        private IWeighingMethod Method
        {
            get
            {
                return _method;
            }
            set
            {
                // Assigning the same instance again returns here, so the handler is not subscribed
                // twice and the cached views are not rebuilt.
                if (_method == value)
                    return;

                // Detaches from the outgoing method first, so its later property changes no longer
                // reach OnMethodPropertyChanged after it has been replaced.
                if (_method != null)
                {
                    ((INotifyPropertyChanged)_method).PropertyChanged -= OnMethodPropertyChanged;
                    // Clears the capability views listed here, so they cannot keep pointing at the
                    // outgoing method if the new value is null.
                    _generalWeighingMethod = null;
                    _toleranceProfileConfigurationProvider = null;
                    _smartTracConfigurator = null;
                    _antistaticConfigurationProvider = null;
                    _automaticTaskCompletionConfigurationProvider = null;
                    _automaticResultTriggerConfigurationProvider = null;
                    _automaticZeroTareConfigurationProvider = null;
                    _automaticTareAfterResultConfigurationProvider = null;
                    _captureModeConfigurationProvider = null;
                }

                // Stored before the new subscription, so a handler that reads _method already sees
                // the new method.
                _method = value;

                if (_method != null)
                {
                    ((INotifyPropertyChanged)_method).PropertyChanged += OnMethodPropertyChanged;
                    // Each as cast gives null when the method type lacks that capability. Code
                    // that uses these fields treats null as "this method type has no such
                    // setting." For example, a method that does not implement
                    // ISmartTracConfigurator leaves _smartTracConfigurator null.
                    _generalWeighingMethod = value as IGeneralWeighingMethod;
                    _toleranceProfileConfigurationProvider = value as IToleranceProfileConfigurationProvider;
                    _smartTracConfigurator = value as ISmartTracConfigurator;
                    _antistaticConfigurationProvider = value as IAntistaticConfigurationProvider;
                    _automaticTaskCompletionConfigurationProvider = value as IAutomaticTaskCompletionConfigurationProvider;
                    _automaticResultTriggerConfigurationProvider = value as IAutomaticResultTriggerConfigurationProvider;
                    _automaticZeroTareConfigurationProvider = value as IAutomaticZeroTareConfigurationProvider;
                    _automaticTareAfterResultConfigurationProvider = value as IAutomaticTareAfterResultConfigurationProvider;
                    _captureModeConfigurationProvider = value as ICaptureModeConfigurationProvider;
                    _taskStatisticsConfigurationProvider = value as ITaskStatisticsConfigurationProvider;
                    _batchStatisticsConfigurationProvider = value as IBatchStatisticsConfigurationProvider;
                    // The unit converter is built once for each assigned method, from the custom
                    // unit definition the method has at this moment.
                    _weightUnitStringConverter = new DefaultWeightUnitStringConverter(_method.CurrentCustomUnitDefinition);
                }
            }
        }

        #region UI tabs and visibility of subviews

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="MethodSettingsBaseConfiguration"/> detail page is available.
        /// </summary>
        public bool IsBaseConfigurationSelected
        {
            get
            {
                return _isBaseConfigurationSelected;
            }
            set
            {
                // An unchanged value returns early, so ChangeTabSelection is only called for a
                // real change.
                if (_isBaseConfigurationSelected == value)
                    return;

                // ChangeTabSelection receives the requested value, an action that stores the flag
                // and raises its notification, and the view key for this tab. The flag changes
                // only if and when ChangeTabSelection runs the action.
                ChangeTabSelection(value, a => { _isBaseConfigurationSelected = value; OnPropertyChanged("IsBaseConfigurationSelected"); }, ViewKeys.MethodSettingsBaseConfiguration);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="MethodSettingsAdvancedFormulasOrSpecificationViewModel"/> detail page is available.
        /// </summary>
        public bool IsSpecificConfigurationSelected
        {
            get
            {
                // The specific configuration tab has one flag per method type and no setter of its
                // own. It counts as selected when any of the six flags is set, for example the
                // titration flag alone.
                return _isSpecificConfigurationSelectedForSimpleFormulation ||
                       _isSpecificConfigurationSelectedForIntervalWeighing ||
                       _isSpecificConfigurationSelectedForTitration ||
                       _isSpecificConfigurationSelectedForDensityDetermination ||
                       _isSpecificConfigurationSelectedForAutomatedDosing ||
                       _isSpecificConfigurationSelectedForSolution;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the arrow buttons to change the dosing position are visible.
        /// </summary>
        public bool AreDosingPositionButtonsVisible
        {
            get
            {
                // At most one of these casts succeeds, depending on which nested view model is
                // currently assigned. Any other type leaves both null.
                var automatedDosingViewModel = SpecificConfigurationViewModel as MethodSettingsAutomatedDosingViewModel;
                var solutionViewModel = SpecificConfigurationViewModel as MethodSettingsSolutionViewModel;
                // Position buttons need an automated dosing or solution view model whose dosing
                // position can be configured.
                var positionConfigurable = (automatedDosingViewModel != null && automatedDosingViewModel.DosingPositionViewModel.IsDosingPositionConfigurable) ||
                                           (solutionViewModel != null && solutionViewModel.DosingPositionViewModel.IsDosingPositionConfigurable);
                // Configurability alone is not enough, because the specific tab must also be
                // selected. For example, an automated dosing model with a configurable position
                // but the base tab selected returns false.
                return IsSpecificConfigurationSelected && positionConfigurable;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="MethodSettingsItemDefaultValueViewModel"/> detail page is available.
        /// </summary>
        public bool IsItemDefaultConfigurationSelected
        {
            get
            {
                return _isItemDefaultConfigurationSelected;
            }
            set
            {
                if (_isItemDefaultConfigurationSelected == value)
                    return;

                ChangeTabSelection(value, a => { _isItemDefaultConfigurationSelected = value; OnPropertyChanged("IsItemDefaultConfigurationSelected"); }, ViewKeys.MethodSettingsItemDefaultConfiguration);
            }
        }

        /// <summary>
        /// Uses the same pattern as the other tabs, but passes null as the view key to
        /// ChangeTabSelection instead of a ViewKeys entry.
        /// </summary>
        public bool IsItemTemplateEditorSelected
        {
            get
            {
                return _isItemTemplateEditorSelected;
            }
            set
            {
                if (_isItemTemplateEditorSelected == value)
                    return;

                // A null view key is passed here while every other tab passes its own key, so
                // ChangeTabSelection receives no view for this tab.
                ChangeTabSelection(value, a => { _isItemTemplateEditorSelected = value; OnPropertyChanged("IsItemTemplateEditorSelected"); }, null);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="MethodSettingsValidationConfiguration"/> detail page is available.
        /// </summary>
        public bool IsWeighingConfigurationSelected
        {
            get
            {
                return _isWeighingConfigurationSelected;
            }
            set
            {
                if (_isWeighingConfigurationSelected == value)
                    return;

                ChangeTabSelection(value, a => { _isWeighingConfigurationSelected = value; OnPropertyChanged("IsWeighingConfigurationSelected"); }, ViewKeys.MethodSettingsWeighingConfiguration);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="MethodSettingsAutomationConfiguration"/> detail page is available.
        /// </summary>
        public bool IsAutomationConfigurationSelected
        {
            get
            {
                return _isAutomationConfigurationSelected;
            }
            set
            {
                if (_isAutomationConfigurationSelected == value)
                    return;

                ChangeTabSelection(value, a => { _isAutomationConfigurationSelected = value; OnPropertyChanged("IsAutomationConfigurationSelected"); }, ViewKeys.MethodSettingsAutomationConfiguration);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the identification pane of the method settings is available.
        /// </summary>
        public bool IsIdentificationSelected
        {
            get
            {
                return _isIdentificationSelected;
            }
            set
            {
                if (_isIdentificationSelected == value)
                    return;

                ChangeTabSelection(value, a => { _isIdentificationSelected = value; OnPropertyChanged("IsIdentificationSelected"); }, ViewKeys.MethodSettingsIdentification);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol and export pane of the method settings is available.
        /// </summary>
        public bool IsPrintExportSelected
        {
            get
            {
                return _isPrintExportSelected;
            }
            set
            {
                if (_isPrintExportSelected == value)
                    return;

                ChangeTabSelection(value, a => { _isPrintExportSelected = value; OnPropertyChanged("IsPrintExportSelected"); }, ViewKeys.MethodSettingsPrintExport);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a sub view of this screen is displayed.
        /// </summary>
        public bool IsSubViewShown
        {
            get
            {
                return _isSubViewShown;
            }
            private set
            {
                // Skips the notification when the visibility does not change.
                if (_isSubViewShown == value)
                    return;

                _isSubViewShown = value;

                // Hiding a sub view clears the recorded sub view name to an empty string, so no
                // stale name survives. Showing one leaves the name as it is.
                if (!_isSubViewShown)
                    _shownSubView = string.Empty;

                OnPropertyChanged("IsSubViewShown");
            }
        }

        /// <summary>
        /// Gets the command to cancel the current sub view.
        /// </summary>
        public ICommand CancelSubPageCommand { get; private set; }

        /// <summary>
        /// Gets the command to confirm the changes made in the current sub view.
        /// </summary>
        public ICommand ConfirmSubPageCommand { get; private set; }

        #endregion

        #region Method setting properties

        /// <summary>
        /// Gets the name of the currently selected <see cref="MethodType"/>.
        /// </summary>
        public string MethodTypeName { get; private set; }

        /// <summary>
        /// Gets or sets the name of the method.
        /// </summary>
        public string MethodName
        {
            get
            {
                // Reads through Lock.DoSafe, so the name is read under the same lock that guards
                // writes to the method.
                return Lock.DoSafe(() => Method.MethodName);
            }

            set
            {
                // An invalid name is never written. ValidateMethodName returns a non-empty message
                // on failure, and the name is checked against _oldMethodName.
                if (!string.IsNullOrEmpty(MethodsValidation.ValidateMethodName(value, _oldMethodName)))
                {
                    // On rejection it schedules a MethodName change notification, so the binding
                    // reads back the name still stored in the method and the rejected text is
                    // replaced.
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("MethodName");

                    return;
                }

                // Only names that passed validation reach the method, and they are written under
                // Lock.
                Lock.DoSafe(() => Method.MethodName = value);
            }
        }

        /// <summary>
        /// Gets or sets the comment given to the method.
        /// </summary>
        public string Comment
        {
            get
            {
                return Lock.DoSafe(() => Method.Comment);
            }

            set
            {
                // Applies the same 128-character limit as the CommentTextBox validator. A
                // 129-character comment is rejected and the stored comment is notified again.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(value, 128)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("Comment");

                    return;
                }

                Lock.DoSafe(() => Method.Comment = value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the method is locked to prevent unintentional changes.
        /// </summary>
        public bool IsMethodLocked
        {
            get
            {
                return Lock.DoSafe(() => Method.Locked);
            }

            set
            {
                // The lock flag is written through the application dispatcher's BeginInvoke, so
                // the write is queued rather than done inline. A read made straight after setting
                // may still return the old value.
                DaVinciView.Application.Current.Dispatcher.BeginInvoke((Action)delegate
                {
                    Lock.DoSafe(() => Method.Locked = value);
                });
            }
        }

        #endregion
    }
}
