namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Services;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
    using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Class to provide data for <see cref="MethodSettingsView"/> and the corresponding <see cref="MethodSettingsTitleView"/>.
    /// </summary>
    /// <seealso cref="NavigatableViewModel" />
    /// <seealso cref="ISettingsContext" />
    /// <seealso cref="ICurrentCustomUnitProvider" />
    /// <remarks>
    /// Complexity could not be resolved but refactored into as many sub-classes as reasonable.
    /// </remarks>
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        /// <summary>
        /// Gets a value indicating whether locking is enabled.
        /// </summary>
        public bool IsLockingEnabled { get; private set; }

        /// <summary>
        /// Gets a value indicating whether locking is locked.
        /// </summary>
        public bool IsLockingLocked { get; private set; }

        /// <summary>
        /// Gets or sets the current custom unit definition.<br />
        /// The functionality relates to the currently active.
        /// </summary>
        /// <value>
        /// The current custom unit definition.
        /// </value>
        public CustomUnitDefinition CurrentCustomUnitDefinition
        {
            get
            {
                // The getter only reads Method under Lock; the setter writes through
                // _generalWeighingMethod, so reads and writes go to different objects when the
                // method is not a general weighing.
                CustomUnitDefinition currentCustomUnitDefinition;
                using (new LockScope(Lock))
                {
                    currentCustomUnitDefinition = Method.CurrentCustomUnitDefinition;
                }

                return currentCustomUnitDefinition;
            }

            private set
            {
                // Custom units at method level exist only for general weighing; any other method
                // type makes this setter throw rather than silently ignore the value.
                if (this._generalWeighingMethod == null)
                {
                    throw new InvalidOperationException("Custom unit on method level can be only changed for general weighing");
                }

                Lock.DoSafe(() => this._generalWeighingMethod.CustomUnit = value);
            }
        }

        /// <summary>
        /// The view model for specific configuration type.
        /// </summary>
        public MethodSettingsSpecificConfigurationViewModel SpecificConfigurationViewModel
        {
            get
            {
                return this._specificConfigurationViewModel;
            }

            private set
            {
                // Reassigning the same instance must return here, because the step below would
                // otherwise dispose the view model that is still being shown.
                if (this._specificConfigurationViewModel == value)
                {
                    return;
                }

                // The previous specific view model is owned by this class and is disposed on
                // replacement, so callers must not keep or reuse it after assigning a new one.
                if (this._specificConfigurationViewModel != null)
                {
                    this._specificConfigurationViewModel.Dispose();
                }

                this._specificConfigurationViewModel = value;

                if (this._specificConfigurationViewModel != null)
                {
                    this.UpdateSpecificConfigurationViewModel();
                }

                // No change notifications are raised once this view model is disposed, so clearing
                // the property during disposal does not reach bindings that may already be gone.
                if (!this.IsDisposed)
                {
                    this.OnPropertyChanged(nameof(SpecificConfigurationViewModel));
                    this.OnPropertyChanged("HasSpecificConfiguration");
                }
            }
        }

        /// <summary>
        /// List of available units.
        /// </summary>
        public ObservableCollection<GridSelectorItemViewModel> AvailableReferenceWeightUnits
        {
            get
            {
                // This is null whenever the specific configuration is not a simple formulation, so
                // the binding gets null rather than an empty list.
                ObservableCollection<GridSelectorItemViewModel> availableReferenceWeightUnits = null;
                var simpleFormulationViewModel = this.SpecificConfigurationViewModel as MethodSettingsSimpleFormulationViewModel;
                if (simpleFormulationViewModel != null)
                {
                    availableReferenceWeightUnits = simpleFormulationViewModel.AvailableReferenceWeightUnits;
                }

                return availableReferenceWeightUnits;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specific configuration tab should be shown.
        /// </summary>
        public bool ShowSpecificConfigurationTab
        {
            get
            {
                return this.SpecificConfigurationViewModel != null && this.SpecificConfigurationViewModel.ShowSpecificConfigurationTab;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specific configuration tab should be shown for Simple Formulation method.
        /// </summary>
        public bool ShowSpecificConfigurationTabForSimpleFormulation
        {
            get
            {
                return this.ShowSpecificConfigurationTab && this.SpecificConfigurationViewModel is MethodSettingsSimpleFormulationViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specific configuration tab should be shown for interval weighing method.
        /// </summary>
        public bool ShowSpecificConfigurationTabForIntervalWeighing
        {
            get
            {
                return this.ShowSpecificConfigurationTab && this.SpecificConfigurationViewModel is MethodSettingsIntervalWeighingViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating specific configuration tab should be shown for titration method.
        /// Titration is not possible for xsr terminal.
        /// </summary>
        public bool ShowSpecificConfigurationTabForTitration
        {
            get
            {
                // Titration keeps its specific tab hidden on XSR terminals even when the specific
                // view model asks for it.
                return this.ShowSpecificConfigurationTab && this.SpecificConfigurationViewModel is MethodSettingsTitrationViewModel && !TypeDataSettings.IsXsrTerminal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specific configuration tab should be shown for density determination method.
        /// </summary>
        public bool ShowSpecificConfigurationTabForDensityDetermination
        {
            get
            {
                return this.ShowSpecificConfigurationTab && this.SpecificConfigurationViewModel is MethodSettingsDensityDeterminationViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specific configuration tab should be shown for automated dosing method.
        /// </summary>
        public bool ShowSpecificConfigurationTabForAutomatedDosing
        {
            get
            {
                return this.ShowSpecificConfigurationTab && this.SpecificConfigurationViewModel is MethodSettingsAutomatedDosingViewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specific configuration tab should be shown for solution method.
        /// </summary>
        public bool ShowSpecificConfigurationTabForSolution
        {
            get
            {
                return this.ShowSpecificConfigurationTab && this.SpecificConfigurationViewModel is MethodSettingsSolutionViewModel;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specific configuration (Simple Formulation) tab item is selected.
        /// </summary>
        public bool IsSpecificConfigurationSelectedForSimpleFormulation
        {
            get { return this._isSpecificConfigurationSelectedForSimpleFormulation; }
            set
            {
                this.SetPropertyAndChangeTabSelection(
                    value,
                    this._isSpecificConfigurationSelectedForSimpleFormulation == value,
                    () => { this._isSpecificConfigurationSelectedForSimpleFormulation = value; },
                    nameof(this.IsSpecificConfigurationSelectedForSimpleFormulation));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specific configuration (Interval Weighing) tab item is selected.
        /// </summary>
        public bool IsSpecificConfigurationSelectedForIntervalWeighing
        {
            get { return this._isSpecificConfigurationSelectedForIntervalWeighing; }
            set
            {
                this.SetPropertyAndChangeTabSelection(
                    value,
                    this._isSpecificConfigurationSelectedForIntervalWeighing == value,
                    () => { this._isSpecificConfigurationSelectedForIntervalWeighing = value; },
                    nameof(this.IsSpecificConfigurationSelectedForIntervalWeighing));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specific configuration tab item is selected.
        /// </summary>
        public bool IsSpecificConfigurationSelectedForTitration
        {
            get { return this._isSpecificConfigurationSelectedForTitration; }
            set
            {
                this.SetPropertyAndChangeTabSelection(
                    value,
                    this._isSpecificConfigurationSelectedForTitration == value,
                    () => { this._isSpecificConfigurationSelectedForTitration = value; },
                    nameof(this.IsSpecificConfigurationSelectedForTitration));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specific configuration tab item is selected.
        /// </summary>
        public bool IsSpecificConfigurationSelectedForDensityDetermination
        {
            get { return this._isSpecificConfigurationSelectedForDensityDetermination; }
            set
            {
                this.SetPropertyAndChangeTabSelection(
                    value,
                    this._isSpecificConfigurationSelectedForDensityDetermination == value,
                    () => { this._isSpecificConfigurationSelectedForDensityDetermination = value; },
                    nameof(this.IsSpecificConfigurationSelectedForDensityDetermination));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specific configuration tab item is selected.
        /// </summary>
        public bool IsSpecificConfigurationSelectedForAutomatedDosing
        {
            get { return this._isSpecificConfigurationSelectedForAutomatedDosing; }
            set
            {
                this.SetPropertyAndChangeTabSelection(
                    value,
                    this._isSpecificConfigurationSelectedForAutomatedDosing == value,
                    () => { this._isSpecificConfigurationSelectedForAutomatedDosing = value; },
                    nameof(this.IsSpecificConfigurationSelectedForAutomatedDosing));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specific configuration tab item is selected.
        /// </summary>
        public bool IsSpecificConfigurationSelectedForSolution
        {
            get { return this._isSpecificConfigurationSelectedForSolution; }
            set
            {
                this.SetPropertyAndChangeTabSelection(
                    value,
                    this._isSpecificConfigurationSelectedForSolution == value,
                    () => { this._isSpecificConfigurationSelectedForSolution = value; },
                    nameof(this.IsSpecificConfigurationSelectedForSolution));
            }
        }

        /// <summary>
        /// The caller passes hasNotChanged instead of this method comparing values, because each
        /// tab flag lives in its own backing field.
        /// </summary>
        private void SetPropertyAndChangeTabSelection(bool value, bool hasNotChanged, Action setPropertyAction, string propertyName)
        {
            if (hasNotChanged)
            {
                return;
            }

            // The view key is passed only while the specific tab is shown; otherwise null goes to
            // ChangeTabSelection, even if a specific view model exists.
            var specificConfigurationViewKey = this.ShowSpecificConfigurationTab ? this.SpecificConfigurationViewModel.ViewKey : null;
            this.ChangeTabSelection(
                value,
                (bool isSelected) =>
                {
                    // The flag is stored and notified only inside the callback, so if
                    // ChangeTabSelection does not invoke it, the selection stays unchanged.
                    setPropertyAction();
                    this.OnPropertyChanged(propertyName);
                    // Dosing position button visibility depends on which tab is selected, so it is
                    // refreshed on every tab change.
                    this.OnPropertyChanged("AreDosingPositionButtonsVisible");
                },
                specificConfigurationViewKey);
        }

        /// <summary>
        /// Gets a value indicating whether item templates are present.
        /// </summary>
        public bool HasItemTemplates
        {
            get
            {
                bool hasItemTempates;
                using (new LockScope(Lock))
                {
                    hasItemTempates = Method.PredefinedItems;
                }

                return hasItemTempates;
            }
        }

        /// <summary>
        /// Gets or sets the ViewModel for editing item templates.
        /// </summary>
        public ItemTemplateEditorViewModel ItemTemplateEditorViewModel
        {
            get
            {
                return this._itemTemplateEditorViewModel;
            }

            private set
            {
                // As with the specific view model, the same instance must not be disposed and then
                // reattached.
                if (this._itemTemplateEditorViewModel == value)
                {
                    return;
                }

                // Handlers are detached before Dispose so a disposed editor can no longer raise
                // events into this view model.
                if (this._itemTemplateEditorViewModel != null)
                {
                    this._itemTemplateEditorViewModel.PreviousOrCancelClicked -= this.OnItemTemplateEditorCancelClicked;
                    this._itemTemplateEditorViewModel.NextOrConfirmClicked -= this.OnItemTemplateEditorConfirmClicked;
                    this._itemTemplateEditorViewModel.ListEntrySelected -= this.OnItemTemplateEditorListEntrySelected;
                    this._itemTemplateEditorViewModel.Dispose();
                }

                this._itemTemplateEditorViewModel = value;

                if (this._itemTemplateEditorViewModel != null)
                {
                    this._itemTemplateEditorViewModel.PreviousOrCancelClicked += this.OnItemTemplateEditorCancelClicked;
                    this._itemTemplateEditorViewModel.NextOrConfirmClicked += this.OnItemTemplateEditorConfirmClicked;
                    this._itemTemplateEditorViewModel.ListEntrySelected += this.OnItemTemplateEditorListEntrySelected;
                    this._itemTemplateEditorViewModel.ListBoxName = "MethodSettingsItemTemplateEditorListBox";
                }

                if (!this.IsDisposed)
                {
                    this.OnPropertyChanged(nameof(this.ItemTemplateEditorViewModel));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item template editor view is active.<br />
        /// Either the item template editor or an item template.
        /// </summary>
        public string ItemTemplateEditorState
        {
            get
            {
                return this._itemTemplateEditorState;
            }

            private set
            {
                // Unlike the other setters, which only skip notification after disposal, this one
                // throws; state changes must not arrive after disposal.
                if (this._disposed)
                {
                    throw new ObjectDisposedException(this.GetType().Name);
                }

                if (this._itemTemplateEditorState == value)
                {
                    return;
                }

                this._itemTemplateEditorState = value;
                this.OnPropertyChanged(nameof(ItemTemplateEditorState));
            }
        }

        /// <summary>
        /// Gets the command to enter the ItemTemplateEditor
        /// </summary>
        public ICommand EditTemplatesCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether SmartTrac can be defined (Only for SBC).
        /// </summary>
        public bool IsSmartTracDefinable
        {
            get
            {
                return this._smartTracConfigurator != null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SmartTrac is enabled (Only for SBC).
        /// </summary>
        public bool IsSmartTracEnabled
        {
            get
            {
                return Lock.DoSafe(() => this.Method.IsSmartTracEnabled);
            }

            set
            {
                // The current value is checked first so that writing back an unchanged value never
                // triggers validation or dialogs. Without a SmartTrac configurator the setter does
                // nothing.
                if (this.IsSmartTracEnabled == value || this._smartTracConfigurator == null)
                {
                    return;
                }

                string validationErrorMessage;
                using (new LockScope(Lock))
                {
                    // If the method forbids changing SmartTrac at all, the user sees a warning and
                    // the stored value stays as it was.
                    validationErrorMessage = MethodsValidation.ValidateSmartTracSettingChangeable(this.Method);
                    if (!string.IsNullOrEmpty(validationErrorMessage))
                    {
                        this.ShowSmartTracSettingChangeNotAllowedWarning(validationErrorMessage);

                        // The notification is deferred to the dispatcher so the toggle that just
                        // changed its own state is reset after the current binding update
                        // finishes; raising it synchronously could be ignored by the control.
                        Application.Current.Dispatcher.BeginInvoke(
                            () =>
                        {
                            this.OnPropertyChanged(nameof(this.IsSmartTracEnabled));
                        });

                        return;
                    }

                    // Switching SmartTrac can discard targets and tolerances in use, so a
                    // non-empty message here means the user must confirm with the destructive
                    // answer before the change is applied.
                    validationErrorMessage = MethodsValidation.ValidateNoTargetAndTolerances(this.Method, value);
                    if (!string.IsNullOrEmpty(validationErrorMessage))
                    {
                        var title = LocalizationHelper.Translate("{MethodSettingsRemovingOfUsedTargetAndTolerancesTitle}");
                        var message = validationErrorMessage;

                        GlobalDialogs.WarnContinueChange(
                            title,
                            message,
                            (Workaction workaction) =>
                            {
                                if (workaction == Workaction.DestructiveYes)
                                {
                                    this._smartTracConfigurator.SetIsSmartTracEnabled(value);
                                }
                                else
                                {
                                    // Any answer other than DestructiveYes keeps the old setting
                                    // and re-notifies so the toggle shows the stored state again.
                                    Application.Current.Dispatcher.BeginInvoke(() => this.OnPropertyChanged(nameof(this.IsSmartTracEnabled)));
                                }
                            });
                    }
                    else
                    {
                        this._smartTracConfigurator.SetIsSmartTracEnabled(value);
                    }
                }
            }
        }

        private void ShowSmartTracSettingChangeNotAllowedWarning(string validationErrorMessage)
        {
            // Close is the only action offered; nothing is changed after this message.
            this._messageBoxGuiService.ShowSmallMessageBox(
                LocalizationHelper.Translate("{MethodSettingsChangeNotPossibleTitle}"),
                MessageBoxIcon.Warning,
                null,
                new List<Workaction> { Workaction.Close },
                new[] { new TextArea(new TextElement(validationErrorMessage, 1, TextStyle.Normal)) },
                null);
        }

        /// <summary>
        /// Gets a value indicating whether info unit can be defined.
        /// </summary>
        public bool IsInfoUnitDefinable { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether info unit is enabled.<br />
        /// => InfoUnit != null.
        /// </summary>
        public bool IsInfoUnitEnabled
        {
            get
            {
                // Info unit is considered enabled exactly when Method.InfoUnit has a value.
                return Lock.DoSafe(() => this.Method.InfoUnit.HasValue);
            }

            set
            {
                using (new LockScope(Lock))
                {
                    // This will only work because toogle buttons do not throw exceptions when new value is not accepted.
                    // Even if InfoUnit was changed from none to the only available value, i.e. to the same weight unit,
                    // no change of active unit follows, since the weight unit will be the same, too.
                    if (this.IsInfoUnitEnabled == value)
                    {
                        return;
                    }

                    // Enabling picks the first available info unit. If none are available,
                    // FirstOrDefault yields the default weight unit value, not null.
                    this.Method.InfoUnit = value == false ? null : (WeightUnit?)this.Method.AvailableInfoUnits.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Gets the info unit.
        /// </summary>
        /// <value>
        /// The info unit.
        /// </value>
        public string InfoUnit
        {
            get
            {
                return Lock.DoSafe(() => WeightUnitStringMapper.GetStringValue(this.Method.InfoUnit, this.CurrentCustomUnitDefinition));
            }
        }

        /// <summary>
        /// Gets a value indicating whether custom unit can be defined.
        /// </summary>
        public bool IsCustomUnitDefinable { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether custom unit is enabled.
        /// </summary>
        public bool IsCustomUnitEnabled
        {
            get
            {
                // Custom unit counts as enabled only when it is definable and its formula is not
                // None.
                return Lock.DoSafe(() => this.IsCustomUnitDefinable && this.CurrentCustomUnitDefinition.Formula != CustomUnitFormula.None);
            }

            set
            {
                using (new LockScope(Lock))
                {
                    if (!this.IsCustomUnitDefinable || this.IsCustomUnitEnabled == value)
                    {
                        return;
                    }

                    // Turning the custom unit on or off can drop units already in use, so a
                    // validation message leads to a confirmation dialog instead of an immediate
                    // change.
                    var validationErrorMessage = MethodsValidation.ValidateActiveUnits(this.Method, value);
                    if (string.IsNullOrEmpty(validationErrorMessage))
                    {
                        this.ToggleCustomUnitEnabled(value);
                        return;
                    }

                    var title = LocalizationHelper.Translate("{MethodSettingsCustomUnitInUseTitle}");
                    var message = validationErrorMessage;

                    GlobalDialogs.WarnContinueChange(
                        title,
                        message,
                        (Workaction workaction) =>
                        {
                            if (workaction == Workaction.DestructiveYes)
                            {
                                this.ToggleCustomUnitEnabled(value);
                            }
                            else
                            {
                                // Declining re-raises the notification so the toggle snaps back to
                                // the stored value. Unlike SmartTrac, this is raised directly and
                                // not through the dispatcher.
                                this.OnPropertyChanged(nameof(IsCustomUnitEnabled));
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the custom unit.
        /// </summary>
        /// <value>
        /// The name of the custom unit.
        /// </value>
        public string CustomUnitName
        {
            get
            {
                return Lock.DoSafe(() => this.IsCustomUnitEnabled ? this.CurrentCustomUnitDefinition.Name : string.Empty);
            }

            set
            {
                // Invalid input is rejected before the lock is taken, and the deferred
                // notification makes the field show the stored name again.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateCustomUnitName(value)))
                {
                    this.BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(this.CustomUnitName));
                    return;
                }

                using (new LockScope(Lock))
                {
                    if (!this.IsCustomUnitEnabled)
                    {
                        return;
                    }

                    this.CurrentCustomUnitDefinition = this.CurrentCustomUnitDefinition.ChangeName(value);
                }
            }
        }

        /// <summary>
        /// Gets the name of the custom unit formula.
        /// </summary>
        /// <value>
        /// The name of the custom unit formula.
        /// </value>
        public string CustomUnitFormulaName
        {
            get
            {
                return Lock.DoSafe(() => this.IsCustomUnitEnabled ? ValueTranslator.Translate(this.CurrentCustomUnitDefinition.Formula) : string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the custom unit factor.
        /// </summary>
        /// <value>
        /// The custom unit factor.
        /// </value>
        public string CustomUnitFactor
        {
            get
            {
                return Lock.DoSafe(() => this.IsCustomUnitEnabled ? this.CurrentCustomUnitDefinition.Factor : string.Empty);
            }

            set
            {
                // The factor is validated against the formula currently stored, so a changed
                // formula changes which factors are accepted.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateCustomUnitFactor(this.CurrentCustomUnitDefinition.Formula, value)))
                {
                    this.BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(this.CustomUnitFactor));
                    return;
                }

                using (new LockScope(Lock))
                {
                    if (!this.IsCustomUnitEnabled)
                    {
                        return;
                    }

                    this.CurrentCustomUnitDefinition = this.CurrentCustomUnitDefinition.ChangeFactor(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom unit readability.
        /// </summary>
        /// <value>
        /// The custom unit readability.
        /// </value>
        public string CustomUnitReadability
        {
            get
            {
                return Lock.DoSafe(() => this.IsCustomUnitEnabled ? this.CurrentCustomUnitDefinition.Step : string.Empty);
            }

            set
            {
                // The stored factor is parsed with .Value, so readability validation assumes the
                // current factor always parses as a decimal.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateCustomUnitReadability(this.CurrentCustomUnitDefinition.Formula, NumberHelper.ParseDecimalNormalized(this.CurrentCustomUnitDefinition.Factor).Value, value)))
                {
                    this.BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(this.CustomUnitReadability));
                    return;
                }

                using (new LockScope(Lock))
                {
                    if (!this.IsCustomUnitEnabled)
                    {
                        return;
                    }

                    // The step is rounded up after the change and notification is raised
                    // explicitly, because the stored step may differ from what the user typed.
                    this.CurrentCustomUnitDefinition = this.CurrentCustomUnitDefinition.ChangeStep(value).RoundStepUp();
                    this.OnPropertyChanged(nameof(this.CustomUnitReadability));
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the tolerance profile.
        /// </summary>
        /// <value>
        /// The name of the tolerance profile.
        /// </value>
        public string ToleranceProfileName
        {
            get
            {
                string toleranceProfileName;
                using (new LockScope(Lock))
                {
                    var toleranceProfile = this.ToleranceProfile;
                    if (toleranceProfile == null)
                    {
                        return string.Empty;
                    }

                    var translatedToleranceProfileName = LocalizationHelper.Translate(toleranceProfile.Name);

                    // The default profile gets a localized default suffix appended after its
                    // translated name.
                    toleranceProfileName = toleranceProfile.IsDefault ? StringHelper.Format("{0} {1}", translatedToleranceProfileName, LocalizationHelper.Translate("{SystemSettingsToleranceProfilesViewDefaultSuffix}")) : translatedToleranceProfileName;
                }

                return toleranceProfileName;
            }
        }

        private IToleranceProfile ToleranceProfile
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (this._toleranceProfileConfigurationProvider != null)
                    {
                        return this._toleranceProfileConfigurationProvider.ToleranceProfileConfiguration.ToleranceProfile;
                    }

                    // This returns null when there is no tolerance profile provider, and
                    // ToleranceProfileName then yields an empty name.
                    return null;
                }
            }

            set
            {
                // Null and the same profile are ignored, so no validation or dialog runs for them.
                if (value == null || value == this.ToleranceProfile)
                {
                    return;
                }

                // Changing the profile can remove units in use, so a validation message leads to a
                // confirmation before the profile is set.
                var validationErrorMessage = MethodsValidation.ValidateActiveUnits(this.Method, value);
                if (string.IsNullOrEmpty(validationErrorMessage))
                {
                    this.SetToleranceProfileOnProvider(value);
                    return;
                }

                var title = LocalizationHelper.Translate("{MethodSettingsUnitInUseNewProfileTitle}");
                var message = validationErrorMessage;

                GlobalDialogs.WarnContinueChange(
                    title,
                    message,
                    (Workaction workaction) =>
                    {
                        if (workaction == Workaction.DestructiveYes)
                        {
                            this.SetToleranceProfileOnProvider(value);
                        }
                        else
                        {
                            this.OnPropertyChanged(nameof(this.ToleranceProfileName));
                        }
                    });
            }
        }

        private void SetToleranceProfileOnProvider(IToleranceProfile value)
        {
            using (new LockScope(Lock))
            {
                if (this._toleranceProfileConfigurationProvider != null)
                {
                    // The configuration is replaced with a changed copy instead of being modified
                    // in place; the assignment is what stores the new profile.
                    this._toleranceProfileConfigurationProvider.ToleranceProfileConfiguration = this._toleranceProfileConfigurationProvider.ToleranceProfileConfiguration.ChangeToleranceProfile(value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether weighing capture mode can be defined.
        /// </summary>
        public bool IsWeighingCaptureModeDefinable
        {
            get
            {
                return this._captureModeConfigurationProvider != null;
            }
        }

        /// <summary>
        /// Gets CaptureMode name.
        /// </summary>
        public string CaptureModeName
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (this._captureModeConfigurationProvider == null)
                    {
                        return string.Empty;
                    }

                    return MethodsValueTranslator.Translate(this._captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether capture delay is enabled.
        /// Capture delay is disabled for XSR terminals in time interval capture mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if capture delay is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsCaptureDelayEnabled
        {
            get
            {
                // Capture delay is editable only when the view is enabled and this is not an XSR
                // terminal in time-interval capture mode.
                return this.IsEnabled && !this.IsXsrTerminalWithCaptureModeTimeInterval;
            }
        }

        private bool IsXsrTerminalWithCaptureModeTimeInterval
        {
            get
            {
                return TypeDataSettings.IsXsrTerminal && this._captureModeConfigurationProvider != null && this._captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval;
            }
        }

        /// <summary>
        /// Gets a value indicating whether capture delay is mandatory.
        /// </summary>
        /// <value>
        /// <c>true</c> if capture delay is mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsCaptureDelayMandatory
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (this._captureModeConfigurationProvider == null)
                    {
                        return false;
                    }

                    var captureMode = this._captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode;
                    // Every capture mode other than Immediate requires a delay.
                    return captureMode != WeighingCaptureMode.Immediate;
                }
            }
        }

        /// <summary>
        /// Gets the capture delay.
        /// </summary>
        /// <value>
        /// The capture delay.
        /// </value>
        public string CaptureDelay
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (this._captureModeConfigurationProvider == null)
                    {
                        return string.Empty;
                    }

                    // A missing delay is shown as 0 in the current UI culture.
                    var captureDelay = this._captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDelay ?? 0;
                    return captureDelay.ToString(this._localizationManager.Culture);
                }
            }

            set
            {
                // The delay must be an integer from 0 to 60. Out-of-range input is rejected and
                // the field is refreshed to the stored value.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, 0, 60)))
                {
                    this.BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(this.CaptureDelay));
                    return;
                }

                using (new LockScope(Lock))
                {
                    if (this._captureModeConfigurationProvider == null)
                    {
                        return;
                    }

                    // A value that passed validation but still does not parse is dropped without
                    // any feedback.
                    var captureDelay = NumberHelper.ParseInt(value);
                    if (!captureDelay.HasValue)
                    {
                        return;
                    }

                    this._captureModeConfigurationProvider.CaptureModeConfiguration = this._captureModeConfigurationProvider.CaptureModeConfiguration.ChangeCaptureDelay(captureDelay.Value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether capture duration is mandatory.
        /// </summary>
        /// <value>
        /// <c>true</c> if capture duration is mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsCaptureDurationMandatory
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Duration is required only in time-interval capture mode.
                    return this._captureModeConfigurationProvider != null && this._captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval;
                }
            }
        }

        /// <summary>
        /// Gets or sets the capture duration.
        /// </summary>
        /// <value>
        /// null or the capture duration.
        /// </value>
        public string CaptureDuration
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (this._captureModeConfigurationProvider == null)
                    {
                        return string.Empty;
                    }

                    // A missing duration is shown as 0, which is below the 3 accepted by the
                    // setter.
                    var captureDuration = this._captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDuration ?? 0;
                    return captureDuration.ToString(this._localizationManager.Culture);
                }
            }

            set
            {
                // The duration must be an integer from 3 to 120, checked before the lock is taken.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, 3, 120)))
                {
                    this.BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(this.CaptureDuration));
                    return;
                }

                using (new LockScope(Lock))
                {
                    if (this._captureModeConfigurationProvider == null)
                    {
                        return;
                    }

                    var captureDuration = NumberHelper.ParseInt(value);
                    if (!captureDuration.HasValue)
                    {
                        return;
                    }

                    this._captureModeConfigurationProvider.CaptureModeConfiguration = this._captureModeConfigurationProvider.CaptureModeConfiguration.ChangeCaptureDuration(captureDuration.Value);
                }
            }
        }

        /// <summary>
        /// The Antistatic configuration properties and settings.
        /// </summary>
        public MethodSettingsAntistaticViewModel AntistaticViewModel { get; private set; }

        /// <summary>
        /// ViewModel for the AutomaticTaskCompletion of a Method.
        /// </summary>
        public MethodSettingsAutomaticTaskCompletionViewModel AutomaticTaskCompletionViewModel { get; private set; }

        /// <summary>
        /// ViewModel for the sample series of a method.
        /// </summary>
        public MethodSettingsSampleSeriesViewModel SampleSeriesViewModel { get; private set; }

        /// <summary>
        /// ViewModel for the TaskIds of a Method.
        /// </summary>
        public MethodIdentificationTaskIdsViewModel MethodIdentificationTaskIdsViewModel { get; private set; }

        /// <summary>
        /// ViewModel responsible for automatic feeder configuration.
        /// </summary>
        public MethodAutomaticFeederConfigurationViewModel MethodAutomaticFeederConfigurationViewModel { get; private set; }

        /// <summary>
        /// Gets a value indicating whether LiquidDosingToleranceProfile configuration controls should be enabled.
        /// </summary>
        public bool IsLiquidDosingToleranceProfileConfigurable
        {
            get
            {
                var isAutomatedDosingSelected = this.SpecificConfigurationViewModel is MethodSettingsAutomatedDosingViewModel;
                var isSolutionSelected = this.SpecificConfigurationViewModel is MethodSettingsSolutionViewModel;

                // Liquid dosing tolerance settings apply only to the automated dosing and solution
                // method types.
                return isAutomatedDosingSelected || isSolutionSelected;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Antistatic configuration controls should be enabled.
        /// </summary>
        public bool IsAntistaticConfigurable
        {
            get
            {
                return this._antistaticConfigurationProvider != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether StaticDetect configuration controls should be enabled.
        /// </summary>
        public bool IsStaticDetectConfigurable
        {
            get
            {
                return this._antistaticConfigurationProvider != null && this._antistaticConfigurationProvider.AntistaticConfiguration.IsStaticDetectSupportedByBalance;
            }
        }

        /// <summary>
        /// Gets or sets the info unit command.
        /// </summary>
        /// <value>
        /// The info unit command.
        /// </value>
        public ICommand InfoUnitCommand { get; private set; }

        /// <summary>
        /// Gets or sets the custom unit formula command.
        /// </summary>
        /// <value>
        /// The custom unit formula command.
        /// </value>
        public ICommand CustomUnitFormulaCommand { get; private set; }

        /// <summary>
        /// Gets or sets the tolerance profile command.
        /// </summary>
        /// <value>
        /// The tolerance profile command.
        /// </value>
        public ICommand ToleranceProfileCommand { get; private set; }

        /// <summary>
        /// Gets or sets the capture mode command.
        /// </summary>
        /// <value>
        /// The capture mode command.
        /// </value>
        public ICommand CaptureModeCommand { get; private set; }

        /// <summary>
        /// Gets the barcode scanner datatransmission.
        /// </summary>
        /// <value>
        /// The barcode scanner datatransmission.
        /// </value>
        public string BarcodeScannerDataDestinationName
        {
            get
            {
                string barcodeScannerDataDestinationName;
                using (new LockScope(Lock))
                {
                    barcodeScannerDataDestinationName = MethodsValueTranslator.Translate(this.Method.BarcodeScannerDataDestination);
                }

                return barcodeScannerDataDestinationName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether weighing automation can be defined.
        /// </summary>
        public bool IsWeighingAutomationDefinable
        {
            get
            {
                // The automation section is shown if any one of its parts can be defined.
                return this.IsAutomaticResultDefinable || this.IsAutomaticZeroDefinable || this.IsTareDefinable || this.IsAutomaticTaskCompletionConfigurable;
            }
        }

        /// <summary>
        /// List of available units.
        /// </summary>
        public ObservableCollection<GridSelectorItemViewModel> AvailableThresholdUnits
        {
            get { return this._availableThresholdUnits; }
            private set
            {
                if (this._availableThresholdUnits == value)
                {
                    return;
                }

                this._availableThresholdUnits = value;

                // The same collection instance is shared with every threshold and pre-tare editor.
                // Those editors exist only when their provider is present, so each provider is
                // checked before they are used.
                if (this._automaticZeroTareConfigurationProvider != null)
                {
                    this.PreTareWeightViewModel.AvailableUnits = this._availableThresholdUnits;
                    this.AutomaticTareThresholdViewModel.AvailableUnits = this._availableThresholdUnits;
                    this.AutomaticZeroThresholdViewModel.AvailableUnits = this._availableThresholdUnits;
                }

                if (this._automaticResultTriggerConfigurationProvider != null)
                {
                    this.AutomaticResultThresholdViewModel.AvailableUnits = this._availableThresholdUnits;
                }
            }
        }
    }
}
