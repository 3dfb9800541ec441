/*
 * Opens and closes the method-settings context and keeps this screen's nested view models in step
 * with the selected method. On entry it requires a selected method and registers itself with the
 * capture-weight service as the custom-unit provider. It then builds translated lookup tables for
 * ID, tare and label-cutting modes, and creates and fills weight-input view models from the
 * optional zero/tare and result-trigger configuration providers. It shows the views and announces
 * that every property changed. When the framework closes the context, it checks SQC and solution
 * data before closing, then saves or discards the edit. The update helpers derive each nested view
 * model's enabled and locked state from permissions, method status and the method lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view model of the method settings.
    /// </summary>
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        #region ISettingsContext members

        /// <summary>
        /// Makes all preparations necessary to call the child views contextually. Is called by the framework.
        /// </summary>
        /// <param name="navigationTicket">
        /// Encapsulates all relevant information about this navigation.
        /// </param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Precondition: a method must be selected before the framework enters the context,
            // because the steps below read Method.Status and Method.AvailableResultIdModes.
            if (Method == null)
            {
                throw new InvalidOperationException("A method to edit has to be selected first.");
            }

            // Resolved only once and kept in the field, so later entries into the context reuse
            // the same service instance.
            if (_captureWeightGuiService == null)
            {
                _captureWeightGuiService = ServiceLocator.Default.GetInstance<ICaptureWeightGuiService>();
            }

            // Works because the class implements ICurrentCustomUnitProvider. _isInContext is set
            // here and cleared again in OnLeaveContext.
            _captureWeightGuiService.SetCurrentCustomUnitProvider(this);
            _isInContext = true;

            // ID Modes are UI constants, no binding needed.
            _idModes = new Dictionary<string, IdentifierSuffix>
            {
                { MethodsValueTranslator.Translate(IdentifierSuffix.Suffix0), IdentifierSuffix.Suffix0 },
                { MethodsValueTranslator.Translate(IdentifierSuffix.Suffix1), IdentifierSuffix.Suffix1 },
                { MethodsValueTranslator.Translate(IdentifierSuffix.Suffix2), IdentifierSuffix.Suffix2 },
                { MethodsValueTranslator.Translate(IdentifierSuffix.Suffix3), IdentifierSuffix.Suffix3 }
            };

            // Rebuilds the translated result ID list from the method's own available modes. This
            // is only safe because Method was checked for null above.
            UpdateResultIdModes();

            // The null-conditional skips the whole OrderBy/ToList chain when no zero/tare provider
            // exists, so ?? yields an empty list and _tareModes ends up empty. Modes are added in
            // ascending order of their integer value.
            IList<TareMode> availableTareModes = _automaticZeroTareConfigurationProvider?.AutomaticZeroTareConfiguration.AvailableTareModes
                .OrderBy(mode => (int)mode).ToList() ?? new List<TareMode>();

            _tareModes = new Dictionary<string, TareMode>();
            foreach (TareMode mode in availableTareModes)
            {
                // Keys are translated display texts, so Add throws if two tare modes translate to
                // the same string. The same rule holds for the collection initializers of the
                // other two tables.
                _tareModes.Add(MethodsValueTranslator.Translate(mode), mode);
            }

            // Unlike the tare modes, this table always holds the same three label-cutting modes,
            // whatever the method or providers offer.
            _labelCuttingModes = new Dictionary<string, LabelCuttingMode>
            {
                { MethodsValueTranslator.Translate(LabelCuttingMode.OnePerPage), LabelCuttingMode.OnePerPage },
                { MethodsValueTranslator.Translate(LabelCuttingMode.AllOnSinglePage), LabelCuttingMode.AllOnSinglePage },
                { MethodsValueTranslator.Translate(LabelCuttingMode.MultiplePerPage), LabelCuttingMode.MultiplePerPage }
            };

            // Method.Status is read under Lock, and the popup is shown while the lock is still
            // held.
            using (new LockScope(Lock))
            {
                // A historicized method only triggers the popup. Entry continues and the context
                // still opens.
                if (Method.Status == MethodStatus.Historicized)
                {
                    ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>().ShowMethodHistoricizedPopup();
                }
            }

            // Must run before UpdateAvailableThresholdUnits, which calls
            // RefreshSelectedWeightUnitIndex on the weight view models created here.
            InitializeWeightViewModels();
            UpdateAvailableThresholdUnits();

            ShowView(ViewKeys.MethodSettings, navigationTicket);
            ShowView(ViewKeys.MethodSettingsItemTemplateEditor, navigationTicket);

            // Clearing the backing field first means the following assignment through the property
            // always goes from false to true, whatever value an earlier visit left behind.
            _isBaseConfigurationSelected = false;
            IsBaseConfigurationSelected = true;
            ItemTemplateEditorState = ItemTemplateEditorInitialState;

            // A null property name is the INotifyPropertyChanged convention for "all properties
            // changed", so bindings re-read every value after the bulk setup above.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Each provider is optional, and its view models are created and filled only when it is
        /// present. Creation happens outside the lock, while copying the stored weights in happens
        /// inside one Lock scope. The commit callbacks also use Lock when they write.
        /// </summary>
        private void InitializeWeightViewModels()
        {
            if (_automaticZeroTareConfigurationProvider != null)
            {
                CreateAutomaticZeroTareViewModels();
            }

            if (_automaticResultTriggerConfigurationProvider != null)
            {
                CreateAutomaticResultTriggerViewModel();
            }

            using (new LockScope(Lock))
            {
                if (_automaticZeroTareConfigurationProvider != null)
                {
                    InitializeAutomaticZeroTareViewModels();
                }

                if (_automaticResultTriggerConfigurationProvider != null)
                {
                    InitializeAutomaticResultTriggerViewModel();
                }
            }
        }

        /// <summary>
        /// Each view model gets a validator and a commit callback. The validator counts input as
        /// valid when the validation message is null or empty. The callback replaces the provider's
        /// configuration with the one returned by the matching Change method.
        /// </summary>
        private void CreateAutomaticZeroTareViewModels()
        {
            // Pre-tare weight is validated from value and unit alone, while the three thresholds
            // below are also checked against CurrentCustomUnitDefinition.
            PreTareWeightViewModel = new WeightInputViewModel(
                (weightValue, weightUnit) => string.IsNullOrEmpty(MethodsValidation.ValidatePreTareWeight(weightValue, weightUnit)),
                weight =>
                {
                    // Reading the configuration and assigning the changed one back happen inside a
                    // single Lock scope.
                    using (new LockScope(Lock))
                    {
                        _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                            _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangePreTareWeight(weight);
                    }
                },
                _weightUnitStringConverter);

            // CurrentCustomUnitDefinition is read inside the lambda, so each validation uses the
            // custom unit current at that moment, not the one at creation.
            AutomaticTareThresholdViewModel = new WeightInputViewModel(
                (weightValue, weightUnit) => string.IsNullOrEmpty(MethodsValidation.ValidateThreshold(weightValue, weightUnit, CurrentCustomUnitDefinition)),
                weight =>
                {
                    using (new LockScope(Lock))
                    {
                        _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                            _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeAutomaticTareThreshold(weight);
                    }
                },
                _weightUnitStringConverter);

            // Same pattern as the tare threshold, but the commit writes through
            // ChangeAutomaticZeroThreshold.
            AutomaticZeroThresholdViewModel = new WeightInputViewModel(
                (weightValue, weightUnit) => string.IsNullOrEmpty(MethodsValidation.ValidateThreshold(weightValue, weightUnit, CurrentCustomUnitDefinition)),
                weight =>
                {
                    using (new LockScope(Lock))
                    {
                        _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                            _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeAutomaticZeroThreshold(weight);
                    }
                },
                _weightUnitStringConverter);
        }

        /// <summary>
        /// The result-trigger provider has a single weight field, the automatic result threshold,
        /// validated like the zero/tare thresholds.
        /// </summary>
        private void CreateAutomaticResultTriggerViewModel()
        {
            AutomaticResultThresholdViewModel = new WeightInputViewModel(
                (weightValue, weightUnit) => string.IsNullOrEmpty(MethodsValidation.ValidateThreshold(weightValue, weightUnit, CurrentCustomUnitDefinition)),
                weight =>
                {
                    using (new LockScope(Lock))
                    {
                        _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration =
                            _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.ChangeAutomaticResultThreshold(weight);
                    }
                },
                _weightUnitStringConverter);
        }

        /// <summary>
        /// Requires CreateAutomaticZeroTareViewModels to have run first, because it assigns into
        /// the view models that method creates.
        /// </summary>
        private void InitializeAutomaticZeroTareViewModels()
        {
            AutomaticTareThresholdViewModel.Weight = _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold;
            AutomaticZeroThresholdViewModel.Weight = _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold;
            PreTareWeightViewModel.Weight = _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.PreTareWeight;
        }

        /// <summary>
        /// Requires CreateAutomaticResultTriggerViewModel to have run first.
        /// </summary>
        private void InitializeAutomaticResultTriggerViewModel()
        {
            AutomaticResultThresholdViewModel.Weight = _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultThreshold;
        }

        /// <summary>
        /// Makes all cleaning up activities necessary before closing the context. Is called by the framework.
        /// </summary>
        /// <param name="navigationTicket">
        /// Encapsulates all relevant information about this navigation.
        /// </param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Cleared before any cleanup, so code that checks _isInContext sees the context as
            // left from here on.
            _isInContext = false;
            HideItemTemplateEditor();
            // The editor view model may not exist, so the list box name is reset only when it
            // does.
            if (ItemTemplateEditorViewModel != null)
            {
                ItemTemplateEditorViewModel.ListBoxName = null;
            }

            HideView(ViewKeys.MethodSettingsItemTemplateEditor, navigationTicket);
            // ReleaseResources runs last, after the item template editor view has been hidden.
            ReleaseResources();
        }

        /// <summary>
        /// Checks whether the context has all information that is necessary for closing the context.
        /// </summary>
        /// <returns>True if context can be closed without problems; false if something is missing and context has to be kept open.</returns>
        public bool OnValidityChecked()
        {
            // check SQC tolerances
            if (_method is ISqcWeighingMethod)
            {
                // First() throws if the method has no item templates. The as-cast yields null if
                // the first template is not an SQC template.
                var sqcItemTemplate = _method.ItemTemplates.First() as ISqcWeighingItemTemplate;
                var validationDialogCreator = new ValidationDialogCreator(_messageBoxGuiService, _localization);

                // The two flags come from the editor's selected list entry, so
                // ItemTemplateEditorViewModel and its SelectedListEntry must be set when this
                // runs.
                var missingRequiredFields =
                    MethodsValidation.ValidateMandatoryFieldsOfSqcWeighingItemTemplate(ItemTemplateEditorViewModel.SelectedListEntry.IsExcludePackagingEnabled,
                                                                                       ItemTemplateEditorViewModel.SelectedListEntry.IsSecondToleranceEnabled,
                                                                                       sqcItemTemplate);
                // The SQC checks run in a fixed order: missing fields, tolerance ranges, values in
                // range, then precision. The first group with findings shows its dialog and
                // returns false, so the context stays open.
                if (missingRequiredFields.Any())
                {
                    validationDialogCreator.ShowEmptyRequiredSqcFieldsDialog(missingRequiredFields, sqcItemTemplate);
                    return false;
                }

                // Unlike the mandatory-field check, this one only needs the second-tolerance flag,
                // not the exclude-packaging flag.
                var incorrectToleranceRangeFields = MethodsValidation.ValidateToleranceRangesOfSqcWeighingItemTemplate(ItemTemplateEditorViewModel.SelectedListEntry.IsSecondToleranceEnabled,
                                                                                                                       sqcItemTemplate);
                if (incorrectToleranceRangeFields.Any())
                {
                    validationDialogCreator.ShowIncorrectSqcToleranceRangeFieldsDialog(incorrectToleranceRangeFields);
                    return false;
                }

                var incorrectSqcTolerancesAndNominalWeights = MethodsValidation.ValidateSqcTolerancesAndNominalWeightValuesInRange(sqcItemTemplate);
                if (incorrectSqcTolerancesAndNominalWeights.Any())
                {
                    // Only this dialog also receives _loadcellSettings, alongside the offending
                    // fields and the template.
                    validationDialogCreator.ShowDataNotInRange(incorrectSqcTolerancesAndNominalWeights,
                                                               sqcItemTemplate, _loadcellSettings);
                    return false;
                }

                var tooHighPrecisionSqcTolerancesAndNominalWeights =
                    MethodsValidation.ValidateSqcTolerancesAndNominalWeightPrecisions(
                        sqcItemTemplate);
                if (tooHighPrecisionSqcTolerancesAndNominalWeights.Any())
                {
                    validationDialogCreator.ShowPrecisionTooHigh(tooHighPrecisionSqcTolerancesAndNominalWeights, sqcItemTemplate);
                    return false;
                }
            }

            // A solution method cannot leave the context without a liquid tolerance profile in its
            // liquid dosing configuration.
            if (_method is ISolutionMethod)
            {
                var solutionMethod = _method as ISolutionMethod;
                IToleranceProfile profile = solutionMethod.LiquidDosingToleranceProfileConfiguration.ToleranceProfile;
                if (profile == null)
                {
                    // Shows a warning with a single Close action and two text areas: the
                    // missing-profile message and the corrective action.
                    this.ShowSmallMessageBoxStandalone(
                        _localization.Translate("{LiquidToleranceProfileMissingMessageBoxTitle}"),
                        MessageBoxIcon.Warning,
                        null, new List<Workaction>
                              {
                                  Workaction.Close
                              }, new List<TextArea>
                                 {
                                     new TextArea(new TextElement(_localization.Translate("{LiquidToleranceProfileMissingMessageBoxMessage}"), 1, TextStyle.Normal)),
                                     new TextArea(new TextElement(_localization.Translate("{LiquidToleranceProfileMissingCorrectiveActionMessageBoxMessage}"), 1, TextStyle.Normal))
                                 });
                    return false;
                }
            }

            // Reached for every method type that is neither SQC nor solution, and for those that
            // passed their checks.
            return true;
        }

        /// <summary>
        /// Checks whether the view model has any changes.
        /// </summary>
        public bool OnAskedHasChanges()
        {
            return HasChanged;
        }

        /// <summary>
        /// Applies all changes made in this context.
        /// </summary>
        public void OnApplyChanges()
        {
            // The whole apply runs under Lock, so the sub-editors are committed and the save is
            // started in one locked sequence.
            using (new LockScope(Lock))
            {
                // An open item template editor is confirmed first, so its pending edits are in the
                // method before HasChanged is evaluated below.
                if (_itemTemplateEditorState.Equals(ItemTemplateEditorShownState))
                {
                    ConfirmItemTemplateEditor();
                }

                // Protocol/export and label edits are ended with true before the HasChanged check,
                // because they only modify the method.
                if (ProtocolAndExportViewModel.HasChanged)
                {
                    ProtocolAndExportViewModel.EndEditOnAllLevels(true);
                }

                if (LabelViewModel.HasChanged)
                {
                    LabelViewModel.EndEdit(true);
                }

                if (HasChanged)
                {
                    // Save changes for the selected method
                    IWeighingMethod method = Method;
                    // The save runs on the worker resolved by the name "BlockableBusinessWorker",
                    // with the busy indicator shown, inside ServiceLock.Instance.DoSafe. The
                    // lambda captures the local method, so it saves the method selected at this
                    // moment even if Method changes before the worker runs.
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction(
                        ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker"),
                        () => ServiceLock.Instance.DoSafe(new SafeAction(
                            () => ServiceLocator.Default.GetInstance<IWeighingMethodService>().SaveChanges(method))));
                    /* Changes of sub view models do not have to be saved separately
                     * because they only modify the method.
                     */
                }
                else
                {
                    // With nothing to save, _cancelEditMethodRequired takes the value of
                    // _startEditMethodRequired, the same step OnDiscardChanges ends with.
                    _cancelEditMethodRequired = _startEditMethodRequired;
                }
            }
        }

        /// <summary>
        /// Discards all changes made in this context.
        /// </summary>
        public void OnDiscardChanges()
        {
            // The editor is closed only if it is currently shown. The snapshot is dropped and the
            // editor hidden under Lock via DoSafe.
            if (_itemTemplateEditorState.Equals(ItemTemplateEditorShownState))
            {
                Lock.DoSafe(new SafeAction(() => DropSnapshotAndHideItemTemplateEditor(true)));
            }

            _cancelEditMethodRequired = _startEditMethodRequired;
        }

        private void UpdateTitleText()
        {
            // The method name is translated first and passed as the argument of the translated
            // title text.
            TitleText = LocalizationHelper.Translate("{MethodSettingsTitle}", LocalizationHelper.Translate(Method.MethodName));
        }

        /// <summary>
        /// The three availability flags are reset to true on every call, and only some cases turn
        /// them off. They reach the protocol view model only when CreateProtocolAndExportViewModel
        /// constructs it, so this must run before that.
        /// </summary>
        private void UpdateMethodTypeSpecificParts()
        {
            _isProtocolPrintingAvailable = true;
            _isProtocolExportAvailable = true;
            _isWeightTransferAvailable = true;

            SelectableMethodType selectableMethodType;
            // For general weighing, simple formulation, automated dosing and solution,
            // PredefinedItems chooses the predefined-items variant of the selectable type. An
            // unknown type throws with the type in the message.
            switch (Method.MethodType)
            {
                case MethodType.GeneralWeighing:
                    SpecificConfigurationViewModel = null;
                    selectableMethodType = Method.PredefinedItems ? SelectableMethodType.WeighingPredefinedItems : SelectableMethodType.Weighing;
                    break;

                case MethodType.SimpleFormulation:
                    SpecificConfigurationViewModel = new MethodSettingsSimpleFormulationViewModel(Method as ISimpleFormulationMethod,
                                                                                                  _messageBoxGuiService, _localization);
                    selectableMethodType = Method.PredefinedItems ? SelectableMethodType.SimpleFormulationPredefinedItems : SelectableMethodType.SimpleFormulation;
                    break;

                case MethodType.Sqc:
                    SpecificConfigurationViewModel = null;
                    selectableMethodType = SelectableMethodType.Sqc;
                    break;

                case MethodType.PieceCounting:
                    SpecificConfigurationViewModel = null;
                    selectableMethodType = SelectableMethodType.PieceCounting;
                    break;

                case MethodType.IntervalWeighing:
                    SpecificConfigurationViewModel = new MethodSettingsIntervalWeighingViewModel(Method as IIntervalWeighingMethod);
                    selectableMethodType = SelectableMethodType.IntervalWeighing;
                    // Interval weighing turns off both protocol printing and weight transfer.
                    // Density determination below turns off only weight transfer.
                    _isProtocolPrintingAvailable = false;
                    _isWeightTransferAvailable = false;
                    break;

                case MethodType.Titration:
                    // On an XSR terminal a titration method gets no specific configuration view
                    // model. Its selectable type is still Titration.
                    SpecificConfigurationViewModel = TypeDataSettings.IsXsrTerminal
                                                         ? null
                                                         : new MethodSettingsTitrationViewModel(Method as ITitrationMethod, _messageBoxGuiService, _localization);
                    selectableMethodType = SelectableMethodType.Titration;
                    break;

                case MethodType.DensityDetermination:
                    SpecificConfigurationViewModel = new MethodSettingsDensityDeterminationViewModel(Method as IDensityDeterminationMethod, false, null);
                    selectableMethodType = SelectableMethodType.DensityDetermination;
                    _isWeightTransferAvailable = false;
                    break;

                case MethodType.AutomatedDosing:
                    SpecificConfigurationViewModel = new MethodSettingsAutomatedDosingViewModel(NavigationRoot, Method as IAutomatedDosingMethod,
                                                                                                _toleranceProfileService, _messageBoxGuiService,
                                                                                                _selectionService, _localization);
                    selectableMethodType = Method.PredefinedItems ? SelectableMethodType.AutomatedDosingPredefinedItems : SelectableMethodType.AutomatedDosing;
                    break;

                case MethodType.Solution:
                    SpecificConfigurationViewModel = new MethodSettingsSolutionViewModel(NavigationRoot, Method as ISolutionMethod,
                                                                                         _weighingTaskApplicationFacade, _toleranceProfileService, _messageBoxGuiService,
                                                                                         _localization, _selectionService, false);
                    selectableMethodType = Method.PredefinedItems ? SelectableMethodType.SolutionPredefinedItems : SelectableMethodType.Solution;
                    break;
                case MethodType.AdHoc:
                    SpecificConfigurationViewModel = null;
                    selectableMethodType = SelectableMethodType.AdHoc;
                    break;
                default:
                    throw new InvalidOperationException("Unknown method type: " + Method.MethodType);
            }

            // The translated name comes from the selectable type, so for example a general
            // weighing method with predefined items shows the WeighingPredefinedItems text.
            MethodTypeName = MethodsValueTranslator.Translate(selectableMethodType);
        }

        /// <summary>
        /// Example: an Active, unlocked method with weighing permitted gives IsEnabled true and
        /// IsLocked false. A deactivated method gives IsEnabled false while IsLocked stays false,
        /// because only the method lock or a missing permission sets IsLocked. LftStartup
        /// additionally turns off the tolerance profile.
        /// </summary>
        private void UpdateIsEnabledIsLocked()
        {
            bool weighingPermitted = _permissionService.IsPermitted(Operation.Weighing);
            // The screen edits the copy StartEdit makes (Editing) of an active method: neither is deactivated.
            bool methodNotDeactivated = Method.Status == MethodStatus.Active || Method.Status == MethodStatus.Editing;
            IsEnabled = !IsMethodLocked && methodNotDeactivated && weighingPermitted;
            IsToleranceProfileEnabled = IsEnabled && !Method.LftStartup;
            IsLocked = IsMethodLocked || !weighingPermitted;

            // The nested updates read IsEnabled and IsLocked, so they must follow the assignments
            // above.
            UpdateItemTemplateEditorViewModel();
            UpdateProtocolAndExportViewModel();
            UpdateLabelViewModel();
            UpdateSpecificConfigurationViewModel();
            UpdateTaskIdSectionViewModel();
            UpdateAutomaticFeederConfigurationViewModel();
            UpdateStatisticsViewModel();
        }

        /// <summary>
        /// Locking needs both weighing permission and permission to change method locking. Example:
        /// a user with weighing permission only gets IsLockingEnabled false and IsLockingLocked
        /// true, whatever the method status.
        /// </summary>
        private void UpdateMethodLockingProperties()
        {
            bool permittedToAccessMethodDefinitions = _permissionService.IsPermitted(Operation.Weighing) && _permissionService.IsPermittedToChangeMethodLocking;
            bool methodNotDeactivated = Method.Status == MethodStatus.Active || Method.Status == MethodStatus.Editing;
            IsLockingEnabled = permittedToAccessMethodDefinitions && methodNotDeactivated;
            IsLockingLocked = !permittedToAccessMethodDefinitions;
        }

        private void UpdateResultIdModes()
        {
            // A new list replaces the old one on each call, rather than the old one being cleared.
            _resultIdModes = new List<string>();

            var availableResultIdModes = Method.AvailableResultIdModes.ToList();
            // Enums sort by their underlying integer value, so the translated texts follow enum
            // order, not alphabetical order.
            availableResultIdModes.Sort();

            foreach (IdentifierSuffix mode in availableResultIdModes)
            {
                string translatedMode = MethodsValueTranslator.Translate(mode);
                _resultIdModes.Add(translatedMode);
            }
        }

        /// <summary>
        /// Info units are definable when the method offers any. Custom units are definable only for
        /// a general weighing method, and only when the loadcell settings report a custom display
        /// unit as available.
        /// </summary>
        private void UdpateDefinableUnits()
        {
            IsInfoUnitDefinable = Method.AvailableInfoUnits.Any();
            if (_generalWeighingMethod == null)
            {
                IsCustomUnitDefinable = false;
            }
            else
            {
                ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                IsCustomUnitDefinable = loadcellSettings.IsCustomDisplayUnitAvailable;
            }
        }

        private void UpdateAvailableThresholdUnits()
        {
            if (AvailableThresholdUnits == null)
            {
                // Created only once. Later calls clear and refill the same collection instance
                // rather than replacing it.
                AvailableThresholdUnits = new ObservableCollection<GridSelectorItemViewModel>();
            }

            AvailableThresholdUnits.Clear(true);
            IEnumerable<WeightUnit> availableUnits = GetAvailableThresholdUnitsInSortedOrder();

            foreach (WeightUnit availableUnit in availableUnits)
            {
                AvailableThresholdUnits.Add(new GridSelectorItemViewModel
                {
                    ItemContent = WeightUnitStringMapper.GetStringValue(availableUnit),
                    IsEnabled = true
                });
            }

            // After the unit list is rebuilt, each existing weight view model refreshes its
            // selected unit index. The provider guards match the conditions under which those view
            // models were created.
            if (_automaticZeroTareConfigurationProvider != null)
            {
                PreTareWeightViewModel.RefreshSelectedWeightUnitIndex();
                AutomaticTareThresholdViewModel.RefreshSelectedWeightUnitIndex();
                AutomaticZeroThresholdViewModel.RefreshSelectedWeightUnitIndex();
            }

            if (_automaticResultTriggerConfigurationProvider != null)
            {
                AutomaticResultThresholdViewModel.RefreshSelectedWeightUnitIndex();
            }
        }

        private IEnumerable<WeightUnit> GetAvailableThresholdUnitsInSortedOrder()
        {
            // ToList copies the method's units, so sorting by enum value never reorders the
            // method's own collection.
            var availableWeightUnits = Method.AvailableThresholdUnits.ToList();
            availableWeightUnits.Sort();
            return availableWeightUnits;
        }

        private void CreateItemTemplateEditorViewModel()
        {
            // Unlike the other Create methods, this one builds a new editor on every call, without
            // checking for an existing one.
            ItemTemplateEditorViewModel = new ItemTemplateEditorViewModel(NavigationRoot, Method, false, _permissionService,
                                                                         _localizationManager, _localization, _weightUnitOrderComparerFactory,
                                                                         _methodChangePreventionValidator);
            UpdateItemTemplateEditorViewModel();
        }

        private void UpdateItemTemplateEditorViewModel()
        {
            if (ItemTemplateEditorViewModel == null)
            {
                return;
            }

            // With item templates, the editor ignores weighing permission and depends only on the
            // method lock and status. Example: for an active, unlocked method and a user without
            // weighing permission, the editor is enabled while the screen's IsEnabled is false.
            if (HasItemTemplates)
            {
                bool methodNotDeactivated = Method.Status == MethodStatus.Active || Method.Status == MethodStatus.Editing;
                ItemTemplateEditorViewModel.IsEnabled = !IsMethodLocked && methodNotDeactivated;
                ItemTemplateEditorViewModel.IsLocked = IsMethodLocked;
            }
            else
            {
                // Without item templates the editor mirrors the screen's own enabled and locked
                // state.
                ItemTemplateEditorViewModel.IsEnabled = IsEnabled;
                ItemTemplateEditorViewModel.IsLocked = IsLocked;
            }
        }

        private void CreateProtocolAndExportViewModel()
        {
            // Constructed only once, so the availability flags are used as they were at first
            // construction. Later changes from UpdateMethodTypeSpecificParts do not reach an
            // existing instance.
            if (ProtocolAndExportViewModel == null)
            {
                ProtocolAndExportViewModel = new MethodSettingsProtocolAndExportViewModel(ShowSubViewProtocolConfiguration,
                                                                                          ShowSubViewProtocolConfigurationBlock,
                                                                                          _isProtocolPrintingAvailable, _isProtocolExportAvailable,
                                                                                          _isWeightTransferAvailable, _guiWorker,
                                                                                          _alibiMemoryService, _messageBoxGuiService, _localization);
            }

            UpdateProtocolAndExportViewModel();
        }

        private void UpdateProtocolAndExportViewModel()
        {
            if (ProtocolAndExportViewModel == null)
            {
                return;
            }

            // Mirrors the screen's state, and does nothing until the view model exists.
            ProtocolAndExportViewModel.IsEnabled = IsEnabled;
            ProtocolAndExportViewModel.IsLocked = IsLocked;
        }

        private void CreateLabelViewModel()
        {
            if (LabelViewModel == null)
            {
                // Created only once. Each call still re-applies the enabled and locked state
                // through UpdateLabelViewModel.
                LabelViewModel = new MethodSettingsLabelViewModel(ShowSubViewFields, ShowSubViewBarcode);
            }

            UpdateLabelViewModel();
        }

        private void UpdateLabelViewModel()
        {
            if (LabelViewModel == null)
            {
                return;
            }

            // Mirrors the screen's enabled and locked state, like the protocol/export view model.
            LabelViewModel.IsEnabled = IsEnabled;
            LabelViewModel.IsLocked = IsLocked;
        }

        private void CreateTaskIdSectionViewModel()
        {
            if (MethodIdentificationTaskIdsViewModel == null)
            {
                MethodIdentificationTaskIdsViewModel = new MethodIdentificationTaskIdsViewModel(_selectionService, _method, _localization);
            }

            // Set to true on every call, including when the view model already existed.
            MethodIdentificationTaskIdsViewModel.AreTaskIdsDefinable = true;
            UpdateTaskIdSectionViewModel();
        }
    }

    #endregion
}
