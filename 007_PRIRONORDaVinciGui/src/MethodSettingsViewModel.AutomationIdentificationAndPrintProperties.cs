/*
 * Exposes one method's editable settings to the settings screen: automatic zero and tare, tare
 * after result, automatic result trigger, result identifiers, protocol and labels, and statistics.
 * Each automatic-feature section depends on an optional configuration provider; when that provider
 * is null, its properties read as false or empty and its setters do nothing. Most reads and writes
 * of the providers and of Method happen under Lock, through Lock.DoSafe or a LockScope. Setters
 * replace a configuration by calling one of its Change methods and assigning the result back to
 * the provider. SelectMethodToEdit must run while Method is still null; it assigns Method, then
 * builds the nested view models.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
namespace PRIRONOR.DaVinci.Gui
{
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        #region MethodSettingsAutomaticAdjustments section

        /// <summary>
        /// True only when the balance is not legal for trade and a provider exists that reports
        /// zero/tare as configurable. On a legal-for-trade balance it is false whatever the
        /// provider says. _isLftBalance is set in SelectMethodToEdit.
        /// </summary>
        public bool IsAutomaticZeroDefinable
        {
            get
            {
                var value = !_isLftBalance &&
                            _automaticZeroTareConfigurationProvider != null &&
                            _automaticZeroTareConfigurationProvider.IsAutomaticZeroTareConfigurable;
                return value;
            }
        }

        public bool AutomaticZero
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null) return false;

                // The provider was null-checked outside the lock, so only the configuration read
                // is guarded.
                return Lock.DoSafe(() => _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZero);
            }
            set
            {
                if (_automaticZeroTareConfigurationProvider == null) return;

                Lock.DoSafe(() =>
                {
                    // The setter changes the feature only through its threshold: true stores the
                    // provider's default threshold and false stores null. The getter then reads
                    // AutomaticZero from the configuration written here.
                    var threshold = value ? _automaticZeroTareConfigurationProvider.DefaultAutomaticTareThreshold : null;
                    var newConfig = _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeAutomaticZeroThreshold(threshold);
                    // The configuration returned by ChangeAutomaticZeroThreshold is stored back on
                    // the provider, so later reads of AutomaticZero see it.
                    _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration = newConfig;
                });
            }
        }

        // No setter as changing the wrapper would never be reflected to the model.
        public WeightInputViewModel AutomaticZeroThresholdViewModel { get; private set; }

        #endregion

        #region MethodSettingsAutomaticTaskCompletion section

        public bool IsAutomaticTaskCompletionConfigurable
        {
            // A null provider gives false before its configuration is touched. Otherwise the
            // configuration itself must report the feature as configurable.
            get { return _automaticTaskCompletionConfigurationProvider != null &&
                         _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.IsAutomaticTaskCompletionConfigurable; }
        }

        #endregion
        
        #region MethodSettingsAutomaticTareAfterResult section

        public bool IsAutomaticTareAfterResultConfigurable
        {
            get { return _automaticTareAfterResultConfigurationProvider != null &&
                         _automaticTareAfterResultConfigurationProvider.IsAutomaticTareAfterResultConfigurable; }
        }

        public bool IsAutomaticTareAfterResultEnabled
        {
            get
            {
                bool automaticTareAfterResult;

                // The provider is null-checked and its configuration read inside the same lock, so
                // both reflect one moment.
                using (new LockScope(Lock))
                {
                    automaticTareAfterResult = _automaticTareAfterResultConfigurationProvider != null &&
                                               _automaticTareAfterResultConfigurationProvider.AutomaticTareAfterResultConfiguration.IsAutomaticTareAfterResultEnabled;
                }

                return automaticTareAfterResult;
            }
            set
            {
                using (new LockScope(Lock))
                {
                    // The early return skips writing a configuration that would not change.
                    // Reading IsAutomaticTareAfterResultEnabled here opens a second LockScope on
                    // Lock while this one is still held.
                    if(_automaticTareAfterResultConfigurationProvider == null ||
                        IsAutomaticTareAfterResultEnabled == value)
                    {
                        return;
                    }
                    // The new configuration from ChangeAutomaticTareAfterResult replaces the
                    // provider's configuration, so the getter sees the new value.
                    _automaticTareAfterResultConfigurationProvider.AutomaticTareAfterResultConfiguration =
                        _automaticTareAfterResultConfigurationProvider.AutomaticTareAfterResultConfiguration.ChangeAutomaticTareAfterResult(value);
                }
            }
        }

        #endregion

        #region MethodSettingsBalanceTareValueSection

        /// <summary>
        /// Unlike IsAutomaticZeroDefinable, this does not exclude legal-for-trade balances. It only
        /// needs a provider that reports zero/tare as configurable.
        /// </summary>
        public bool IsTareDefinable
        {
            get
            {
                var value = _automaticZeroTareConfigurationProvider != null &&
                            _automaticZeroTareConfigurationProvider.IsAutomaticZeroTareConfigurable;
                return value;
            }
        }

        // Setter needed to support binding twoway.
        public WeightInputViewModel AutomaticTareThresholdViewModel { get; set; }

        // No setter as changing the wrapper would never be reflected to the model.
        public WeightInputViewModel PreTareWeightViewModel { get; private set; }

        #endregion

        #region MethodSettingsAutomaticResult section

        public bool IsAutomaticResultDefinable
        {
            // The section is offered whenever an automatic result provider exists, with no further
            // capability check.
            get { return _automaticResultTriggerConfigurationProvider != null; }
        }

        public bool IsAutomaticResultEnabled
        {
            get
            {
                bool automaticResult;

                using (new LockScope(Lock))
                {
                    // Any trigger other than None counts as enabled, so TaskTrigger and
                    // WithSampleTare also read as true.
                    automaticResult = _automaticResultTriggerConfigurationProvider != null &&
                                      _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger != AutomaticResultTrigger.None;
                }

                return automaticResult;
            }
            set
            {
                using (new LockScope(Lock))
                {
                    // When the enabled state already matches, nothing is written. So setting true
                    // while the trigger is WithSampleTare or TaskTrigger keeps that trigger rather
                    // than switching it.
                    if(_automaticResultTriggerConfigurationProvider == null ||
                        IsAutomaticResultEnabled == value)
                    {
                        return;
                    }

                    // Turning on always selects WeightTriggerWithoutSampleTare, and turning off
                    // selects None. For example, None set to true becomes
                    // WeightTriggerWithoutSampleTare, and that trigger set to false becomes None.
                    _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration =
                        _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.ChangeAutomaticResultTrigger(
                            value ? AutomaticResultTrigger.WeightTriggerWithoutSampleTare : AutomaticResultTrigger.None);
                }
            }
        }

        public bool IsAutomaticResultChangeable
        {
            // Editable unless a feeder configuration view model exists with feeder support
            // enabled. A missing feeder view model leaves it editable.
            get { return MethodAutomaticFeederConfigurationViewModel == null ||
                        !MethodAutomaticFeederConfigurationViewModel.IsFeederSupportEnabled; }
        }

        public bool IsWeightTriggerMandatory
        {
            get
            {
                // The provider is checked before taking the lock; only the trigger comparison is
                // locked.
                if(_automaticResultTriggerConfigurationProvider == null)
                {
                    return false;
                }

                bool mandatory;

                using (new LockScope(Lock))
                {
                    // Only the two weight-based triggers make the weight trigger mandatory; None
                    // and TaskTrigger do not.
                    mandatory = _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithSampleTare ||
                                _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WeightTriggerWithoutSampleTare;
                }

                return mandatory;
            }
        }

        // No setter as changing the wrapper would never be reflected to the model.
        public WeightInputViewModel AutomaticResultThresholdViewModel { get; private set; }

        public string AutomaticResultTriggerName
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if(_automaticResultTriggerConfigurationProvider == null)
                    {
                        return string.Empty;
                    }

                    string name;
                    // None and TaskTrigger are shown by their own translation. Every other
                    // trigger, including WithSampleTare, shows the shared "without sample tare"
                    // text.
                    if (_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.None ||
                        _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.TaskTrigger)
                    {
                        name = MethodsValueTranslator.Translate(_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger);
                    }
                    else
                    {
                        name = LocalizationHelper.Translate("{GlobalMethodAutomaticResultTriggerWithoutSampleTare}");
                    }

                    return name;
                }
            }
        }

        public string WeightTriggerName
        {
            get
            {
                if(_automaticResultTriggerConfigurationProvider == null)
                {
                    return string.Empty;
                }

                var translated = string.Empty;
                // This complements AutomaticResultTriggerName: only the weight-based triggers get
                // a name, and all others give an empty string. It reads the configuration without
                // taking Lock.
                if(_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WeightTriggerWithoutSampleTare ||
                   _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithSampleTare)
                {
                    translated = MethodsValueTranslator.Translate(_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger);
                }

                return translated;
            }
        }
        #endregion

        #region MethodSettingsBalanceTare section

        public string TareModeName
        {
            get
            {
                if(_automaticZeroTareConfigurationProvider == null)
                {
                    return string.Empty;
                }

                // The current tare mode is looked up in _tareModes, and the matching entry's key
                // is translated for display.
                var currentMode = _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode;
                // Single throws InvalidOperationException if no entry or more than one entry in
                // _tareModes has the current mode as its value.
                var selectedTareMode = _tareModes.Single(mode => mode.Value == currentMode);

                return LocalizationHelper.Translate(selectedTareMode.Key);
            }
        }

        public ICommand BarcodeScannerDataDestinationCommand { get; private set; }

        public ICommand AutomaticResultTriggerCommand { get; private set; }

        public ICommand WeightTriggerCommand { get; private set; }

        public ICommand TareModeCommand { get; private set; }
        #endregion

        #region MethodSettingsResultId Section

        public string ResultIdCount
        {
            // The count is shown in invariant culture. The private setter parses the text back to
            // a byte with NumberHelper.ParseByte and stores it on Method.
            get { return Lock.DoSafe(() => Method.ResultIdCount.ToString(CultureInfo.InvariantCulture)); }
            private set { Lock.DoSafe(() => Method.ResultIdCount = NumberHelper.ParseByte(value).Value); }
        }

        public bool HasResultId1
        {
            // Slot N is active while the count is at least N. For example, a count of 2 shows ids
            // 1 and 2 and hides id 3.
            get { return Lock.DoSafe(() => Method.ResultIdCount >= 1); }
        }

        public bool HasResultId2
        {
            get { return Lock.DoSafe(() => Method.ResultIdCount >= 2); }
        }

        public bool HasResultId3
        {
            get { return Lock.DoSafe(() => Method.ResultIdCount >= 3); }
        }

        public bool HasResultId1Option
        {
            // True only when the slot is active and its mode is BarcodeScannerOption. The two
            // checks take the lock separately.
            get { return HasResultId1 && Lock.DoSafe(() => Method.ResultIdMode1 == IdentifierSuffix.BarcodeScannerOption); }
        }

        public bool HasResultId2Option
        {
            get { return HasResultId2 && Lock.DoSafe(() => Method.ResultIdMode2 == IdentifierSuffix.BarcodeScannerOption); }
        }

        public bool HasResultId3Option
        {
            get { return HasResultId3 && Lock.DoSafe(() => Method.ResultIdMode3 == IdentifierSuffix.BarcodeScannerOption); }
        }

        public string ResultIdMode1
        {
            // The mode is read under the lock; the translation into display text happens after the
            // lock is released.
            get { return MethodsValueTranslator.Translate(Lock.DoSafe(() => Method.ResultIdMode1)); }
        }

        public string ResultIdMode2
        {
            get { return MethodsValueTranslator.Translate(Lock.DoSafe(() => Method.ResultIdMode2)); }
        }

        public string ResultIdMode3
        {
            get { return MethodsValueTranslator.Translate(Lock.DoSafe(() => Method.ResultIdMode3)); }
        }

        public string ResultIdName1
        {
            get { return Lock.DoSafe(() => LocalizationHelper.Translate(Method.ResultIdName1)); }
            set
            {
                // A non-empty message from ValidateIdentifierName rejects the input. The value is
                // not stored, and PropertyChanged is raised asynchronously so the bound view
                // re-reads the stored name and drops the invalid text.
                if(!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierName(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("ResultIdName1");
                    return;
                }
                // The new value is compared with the translated getter value. When they are equal,
                // the stored raw name is written back unchanged, so a localization key kept in
                // Method is not replaced by its own translation.
                Lock.DoSafe(() => Method.ResultIdName1 = ResultIdName1 != value ? value : Method.ResultIdName1);
            }
        }

        public string ResultIdName2
        {
            get { return Lock.DoSafe(() => LocalizationHelper.Translate(Method.ResultIdName2)); }
            set
            {
                if(!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierName(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("ResultIdName2");
                    return;
                }
                // Same validation and keep-the-raw-name rule as ResultIdName1, applied to slot 2.
                Lock.DoSafe(() => Method.ResultIdName2 = ResultIdName2 != value ? value : Method.ResultIdName2);
            }
        }

        public string ResultIdName3
        {
            get { return Lock.DoSafe(() => LocalizationHelper.Translate(Method.ResultIdName3)); }
            set
            {
                if(!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierName(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("ResultIdName3");
                    return;
                }

                // Same validation and keep-the-raw-name rule as ResultIdName1, applied to slot 3.
                Lock.DoSafe(() => Method.ResultIdName3 = ResultIdName3 != value ? value : Method.ResultIdName3);
            }
        }

        public string ResultIdDefault1
        {
            get { return Lock.DoSafe(() => LocalizationHelper.Translate(Method.ResultIdDefault1)); }
            set
            {
                // Defaults are checked with ValidateIdentifierValue rather than name validation. A
                // rejected value is dropped and the view is told to re-read.
                if(!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("ResultIdDefault1");
                    return;
                }
                // As with the names, equal text against the translated default keeps the raw
                // stored default.
                Lock.DoSafe(() => Method.ResultIdDefault1 = ResultIdDefault1 != value ? value : Method.ResultIdDefault1);
            }
        }

        public string ResultIdDefault2
        {
            get { return Lock.DoSafe(() => LocalizationHelper.Translate(Method.ResultIdDefault2)); }
            set
            {
                if(!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("ResultIdDefault2");
                    return;
                }
                // Same value validation and keep-the-raw-default rule as ResultIdDefault1, for
                // slot 2.
                Lock.DoSafe(() => Method.ResultIdDefault2 = ResultIdDefault2 != value ? value : Method.ResultIdDefault2);
            }
        }

        public string ResultIdDefault3
        {
            get { return Lock.DoSafe(() => LocalizationHelper.Translate(Method.ResultIdDefault3)); }
            set
            {
                if(!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("ResultIdDefault3");
                    return;
                }

                // Same value validation and keep-the-raw-default rule as ResultIdDefault1, for
                // slot 3.
                Lock.DoSafe(() => Method.ResultIdDefault3 = ResultIdDefault3 != value ? value : Method.ResultIdDefault3);
            }
        }

        public string ResultId1Option
        {
            get
            {
                // Only the mode read is locked. The option text comes from
                // SpecificConfigurationViewModel, and only for BarcodeScannerOption; other modes
                // give an empty string.
                var idType = Lock.DoSafe(() => Method.ResultIdMode1);

                if (idType == IdentifierSuffix.BarcodeScannerOption)
                {
                    return SpecificConfigurationViewModel.ResultId1Option;
                }

                return string.Empty;
            }
        }

        public string ResultId2Option
        {
            get
            {
                // Same rule as ResultId1Option, using slot 2's mode and option.
                var idType = Lock.DoSafe(() => Method.ResultIdMode2);

                if(idType == IdentifierSuffix.BarcodeScannerOption)
                {
                    return SpecificConfigurationViewModel.ResultId2Option;
                }
                
                return string.Empty;
            }
        }

        public string ResultId3Option
        {
            get
            {
                // Same rule as ResultId1Option, using slot 3's mode and option.
                var idType = Lock.DoSafe(() => Method.ResultIdMode3);

                if(idType == IdentifierSuffix.BarcodeScannerOption)
                {
                    return SpecificConfigurationViewModel.ResultId3Option;
                }

                return string.Empty;
            }
        }

        public string ResultIdDefaultLabel1
        {
            get
            {
                // The label of the default field depends on the slot's mode. BarcodeScannerOption
                // uses the tag-field label, ManualInput uses the manual label, and both generated
                // modes use the automatic label.
                var idType = Lock.DoSafe(() => Method.ResultIdMode1);

                switch(idType)
                {
                    case IdentifierSuffix.BarcodeScannerOption:
                        return IdDefaultLabelFromRfidTag;
                    case IdentifierSuffix.ManualInput:
                        return IdDefaultLabelManual;
                    case IdentifierSuffix.ManualAutogenerated:
                    case IdentifierSuffix.ManualIncremented:
                        return IdDefaultLabelAutomatic;
                    default:
                        // Any mode not listed throws, so a new IdentifierSuffix value needs a case
                        // here and in the two matching properties below.
                        throw new InvalidOperationException("Unknown result id mode: " + idType);
                }
            }
        }

        public string ResultIdDefaultLabel2
        {
            get
            {
                // Same mode-to-label mapping as ResultIdDefaultLabel1, for slot 2.
                var idType = Lock.DoSafe(() => Method.ResultIdMode2);

                switch(idType)
                {
                    case IdentifierSuffix.BarcodeScannerOption:
                        return IdDefaultLabelFromRfidTag;
                    case IdentifierSuffix.ManualInput:
                        return IdDefaultLabelManual;
                    case IdentifierSuffix.ManualAutogenerated:
                    case IdentifierSuffix.ManualIncremented:
                        return IdDefaultLabelAutomatic;
                    default:
                        throw new InvalidOperationException("Unknown result id mode: " + idType);
                }
            }
        }

        public string ResultIdDefaultLabel3
        {
            get
            {
                // Same mode-to-label mapping as ResultIdDefaultLabel1, for slot 3.
                var idType = Lock.DoSafe(() => Method.ResultIdMode3);

                switch(idType)
                {
                    case IdentifierSuffix.BarcodeScannerOption:
                        return IdDefaultLabelFromRfidTag;
                    case IdentifierSuffix.ManualInput:
                        return IdDefaultLabelManual;
                    case IdentifierSuffix.ManualAutogenerated:
                    case IdentifierSuffix.ManualIncremented:
                        return IdDefaultLabelAutomatic;
                    default:
                        throw new InvalidOperationException("Unknown result id mode: " + idType);
                }
            }
        }

        public bool AreResultIdsDefinable
        {
            // The result id section is offered only when the method allows at least one result id.
            get { return Lock.DoSafe(() => Method.MaxResultIdCount>0); }
        }

        public ICommand ResultIdCountCommand { get; private set; }
        public ICommand ResultIdMode1Command { get; private set; }
        public ICommand ResultIdMode2Command { get; private set; }
        public ICommand ResultIdMode3Command { get; private set; }

        public ICommand ResultId1OptionCommand { get; private set; }
        public ICommand ResultId2OptionCommand { get; private set; }
        public ICommand ResultId3OptionCommand { get; private set; }
        #endregion

        #region Generic

        private static string IdDefaultLabelManual
        {
            // These labels are looked up through LocalizationHelper on every read rather than
            // cached.
            get { return LocalizationHelper.Translate("{MethodSettingsIdDefaultLabelManual}"); }
        }

        private static string IdDefaultLabelAutomatic
        {
            get { return LocalizationHelper.Translate("{MethodSettingsIdDefaultLabelAutomatic}"); }
        }

        private static string IdDefaultLabelFromRfidTag
        {
            get { return LocalizationHelper.Translate("{MethodSettingsRfidTagFieldLabel}"); }
        }

        #endregion

        #region MethodSettingsProtocol

        public bool IsOnlyDataExportAvailable
        {
            get
            {
                // Method is read here without taking Lock.
                bool itemLabelMethod = Method is IItemLabelProvider;
                bool taskLabelMethod = Method is ITaskLabelProvider;

                // True unless the method provides both item and task labels. For example, a method
                // that provides only item labels gives true; one that provides both gives false.
                return !itemLabelMethod || !taskLabelMethod;
            }
        }

        public string LabelCuttingModeName
        {
            get
            {
                // Only the mode read is locked; the translation happens after the lock is
                // released.
                var labelCuttingMode = Lock.DoSafe(() => Method.LabelCuttingMode);

                return MethodsValueTranslator.Translate(labelCuttingMode);
            }
        }

        public MethodSettingsProtocolAndExportViewModel ProtocolAndExportViewModel { get; private set; }

        public MethodSettingsLabelViewModel LabelViewModel { get; private set; }

        #endregion  

        #region Commands

        public ICommand ShowProtocolAndExportCommand { get; private set; }

        public ICommand ShowTaskLabelCommand { get; private set; }

        public ICommand ShowItemLabelCommand { get; private set; }

        public ICommand LabelCuttingModeCommand { get; private set; } 

        #endregion

        #region CustomUnit Keyboard Commands

        public ICommand CustomUnitNameKeyboardHiddenCommand { get; private set; }

        public ICommand CustomUnitNameKeyboardOnShowCommand { get; private set; }

        #endregion

        public MethodSettingsStatisticsViewModel StatisticsViewModel
        {
            get { return _statisticsViewModel; }
            private set
            {
                // Assigning the same instance returns early, so a view model that is still in use
                // is not disposed.
                if (_statisticsViewModel == value)
                    return;

                if (_statisticsViewModel != null)
                {
                    // The previous statistics view model is disposed before it is replaced. The
                    // view model therefore owns the instance assigned here.
                    _statisticsViewModel.Dispose();
                }
                _statisticsViewModel = value;
                // No change notification is raised once this view model has been disposed.
                if (!IsDisposed)
                {
                    OnPropertyChanged("StatisticsViewModel");
                }
            }
        }

        #region CancelEditMethod section

        public override void OnCancelEdit()
        {
            // Calls the virtual method for ViewModelBase -> OnCancelEdit()
            base.OnCancelEdit();

            // Runs after the base cancel logic, so any validation message still on screen is
            // hidden as well.
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        #endregion

        public void SelectMethodToEdit(IWeighingMethod method)
        {
            // Editing a second method needs Method to be null first; otherwise this throws and
            // nothing changes.
            if (Method != null)
            {
                throw new InvalidOperationException("It's not possible to select a method to edit while already editing an other one");
            }

            // Both flags are reset for the new edit session. _isLftBalance is read from the load
            // cell settings and feeds IsAutomaticZeroDefinable.
            _cancelEditMethodRequired = false;
            _isLftBalance = ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTrade;

            using(new LockScope(Lock))
            {
                // The method name is translated and kept before any edit starts, while Method
                // still refers to the previous state.
                _oldMethodName = LocalizationHelper.Translate(method.MethodName);
                // A locked method needs the locked-change permission. Without it, or when the
                // method is already in Editing status, no new edit is started and the given method
                // is used as it is.
                var notPermittedToEdit = method.Locked && !_permissionService.IsPermitted(Operation.LockedMethodChangeDefinition);
                _startEditMethodRequired = method.Status != MethodStatus.Editing && !notPermittedToEdit;
                // When an edit is required, Method becomes the object returned by StartEdit, cast
                // with "as", rather than the method that was passed in.
                Method =  _startEditMethodRequired
                    ? ServiceLocator.Default.GetInstance<IWeighingMethodService>().StartEdit(method) as IWeighingMethod
                    : method;

                // The unit converter is built from the selected method's custom unit before the
                // update and create steps, which then run with Method already set and still inside
                // the lock.
                _weightUnitStringConverter = new DefaultWeightUnitStringConverter(Method.CurrentCustomUnitDefinition);

                UpdateMethodTypeSpecificParts();
                UpdateResultIdModes();
                UpdateTitleText();
                UpdateIsEnabledIsLocked();
                UpdateMethodLockingProperties();
                UdpateDefinableUnits();
                CreateItemTemplateEditorViewModel();
                CreateAntistaticViewModelIfConfigurable();
                CreateAutomaticTaskCompletionViewModelIfConfigurable();
                CreateSampleSeriesViewModel();
                CreateProtocolAndExportViewModel();
                CreateStatisticsViewModel();
                CreateLabelViewModel();
                CreateTaskIdSectionViewModel();
                CreateAutomaticFeederConfigurationViewModel();
            }


            if (_isInContext)
            {
                // A null property name is raised so that bindings re-read every property. This
                // happens only while the view model is in context.
                OnPropertyChanged(null);
            }
        }
    }
}
