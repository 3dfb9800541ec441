/*
 * Handles the method settings screen's commands and keeps its bound properties in step with the
 * edited method. Most commands open a selection list through SelectValue. The chosen value is
 * written back to the method, or to one of its configuration providers, under Lock; each of these
 * providers may be null when the method lacks that feature. OnMethodPropertyChanged takes change
 * events from the method, moves them onto the GUI worker and raises the matching view-model
 * notifications. The item template editor handlers either adopt the editor's method copy and
 * rebind the nested view models to it, or drop that copy.
 */
namespace PRIRONOR.DaVinci.Gui {
    using IoC = PRIRONOR.DaVinci.Base.Ioc;
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using PRIRONOR.DaVinci.BusinessLogic;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
    using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Log;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.Spectra.DdkWrapper;
    using PRIRONOR.DaVinci.Gui.Screens.Methods;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider {
        /// <summary>
        /// Builds the display name to trigger map for the automatic result list, and throws when
        /// the method has no trigger provider. The two sample-close triggers share one entry under
        /// a fixed label. For example, with A, OnSampleCloseOrSampleTare and
        /// OnSampleCloseOrExternalTrigger supported, the result has two entries: A's translated
        /// name, and the fixed label mapped to OnSampleCloseOrExternalTrigger. Dictionary.Add
        /// throws on a duplicate key, so translated names must differ from each other and from the
        /// fixed label.
        /// </summary>
        private IDictionary<string, AutomaticResultTrigger> GetAutomaticResultTriggerOptions() {
            if(this._automaticResultTriggerConfigurationProvider == null) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current method ({0}) does not provide an AutomaticResultTriggerConfiguration.", this.MethodName));
            }
            var triggers = new Dictionary<string, AutomaticResultTrigger>();
            // Every other supported trigger gets its own entry keyed by its translated name, each
            // value once (Mono lists a value with two names twice).
            var supportedTriggers = this._automaticResultTriggerConfigurationProvider.SupportedAutomaticResultTriggers.Where(trigger => trigger != AutomaticResultTrigger.OnSampleCloseOrExternalTrigger && trigger != AutomaticResultTrigger.OnSampleCloseOrSampleTare).Distinct();
            foreach (AutomaticResultTrigger trigger in supportedTriggers) {
                triggers.Add(MethodsValueTranslator.Translate(trigger), trigger);
            }
            // If either sample-close trigger is supported, both are shown as one entry instead of
            // two.
            if (this._automaticResultTriggerConfigurationProvider.SupportedAutomaticResultTriggers.Contains(AutomaticResultTrigger.OnSampleCloseOrExternalTrigger) || this._automaticResultTriggerConfigurationProvider.SupportedAutomaticResultTriggers.Contains(AutomaticResultTrigger.OnSampleCloseOrSampleTare)) {
                var trigger = AutomaticResultTrigger.OnSampleCloseOrSampleTare;
                // When both are supported, the external trigger variant wins over the sample tare
                // variant.
                if (this._automaticResultTriggerConfigurationProvider.SupportedAutomaticResultTriggers.Contains(AutomaticResultTrigger.OnSampleCloseOrExternalTrigger)) {
                    trigger = AutomaticResultTrigger.OnSampleCloseOrExternalTrigger;
                }
                triggers.Add(LocalizationHelper.Translate("{GlobalMethodAutomaticResultTriggerWithoutSampleTare}"), trigger);
            }
            return triggers;
        }

        /// <summary>
        /// Throws when the method has no zero/tare provider, and lists the names from _tareModes
        /// with the current TareModeName preselected. An empty or unknown selection changes
        /// nothing. The configuration is never changed in place: each Change call returns a
        /// configuration that is assigned back to the provider. Choosing PreTare resets the
        /// pre-tare weight to the provider's default, and AutomaticTare resets the tare threshold
        /// to its default, so earlier custom values are lost. Enum values not named in the switch
        /// change nothing.
        /// </summary>
        private void HandleTareModeCommand() {
            if (this._automaticZeroTareConfigurationProvider == null) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current method ({0}) does not provide an AutomaticZeroTareConfiguration.", this.MethodName));
            }

            this.SelectValue(LocalizationHelper.Translate("{GlobalMethodAutomaticTareMode}"), this._tareModes.Keys, this.TareModeName, selectedItem => {
                // The callback runs only after the user accepts the dialog, so the lock is taken
                // here around the read-modify-write and not around SelectValue.
                using (new LockScope(Lock)) {
                    TareMode tareMode;
                    if (!string.IsNullOrEmpty(selectedItem) && this._tareModes.TryGetValue(selectedItem, out tareMode)) {
                        switch (tareMode) {
                            case TareMode.PreTare:
                                this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration = this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangePreTareWeight(this._automaticZeroTareConfigurationProvider.DefaultPreTareWeight);
                                break;
                            case TareMode.AutomaticTare:
                                this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration = this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeAutomaticTareThreshold(this._automaticZeroTareConfigurationProvider.DefaultAutomaticTareThreshold);
                                break;
                            case TareMode.NoTare:
                                this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration = this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeTareModeToNoTare();
                                break;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Offers only the sample-close triggers. Picking the name already shown as
        /// WeightTriggerName is skipped, so an unchanged choice never reassigns the configuration
        /// or raises a change.
        /// </summary>
        private void HandleWeightTriggerCommand() {
            if (this._automaticResultTriggerConfigurationProvider == null) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current method ({0}) does not provide an AutomaticResultTriggerConfiguration.", this.MethodName));
			}

            // The callback captures this dictionary, so the lookup uses exactly the names that
            // were displayed, even if translations or provider support change while the dialog is
            // open.
            var triggers = this.GetAutomaticResultWithoutSampleTareOptions();

            this.SelectValue(LocalizationHelper.Translate("{GlobalMethodAutomaticResultTrigger}"), triggers.Keys, this.WeightTriggerName, selectedItem => {
                using (new LockScope(Lock)) {
                    AutomaticResultTrigger trigger;
                    if (!string.IsNullOrEmpty(selectedItem) && selectedItem != this.WeightTriggerName && triggers.TryGetValue(selectedItem, out trigger)) {
                            this._automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration = this._automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.ChangeAutomaticResultTrigger(trigger);
                    }
                }
            });
        }
        
        /// <summary>
        /// Does the reverse of the filter in GetAutomaticResultTriggerOptions: it keeps only the
        /// two sample-close triggers, each under its own translated name. It returns an empty
        /// dictionary when neither is supported.
        /// </summary>
        private Dictionary<string, AutomaticResultTrigger> GetAutomaticResultWithoutSampleTareOptions() {
            if(this._automaticResultTriggerConfigurationProvider == null) {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current method ({0}) does not provide an AutomaticResultTriggerConfiguration.", this.MethodName));
            }
            var triggers = new Dictionary<string, AutomaticResultTrigger>();
            var supportedTriggers = this._automaticResultTriggerConfigurationProvider.SupportedAutomaticResultTriggers.Where(trigger => trigger == AutomaticResultTrigger.OnSampleCloseOrExternalTrigger || trigger == AutomaticResultTrigger.OnSampleCloseOrSampleTare);
            foreach (AutomaticResultTrigger trigger in supportedTriggers) {
                triggers.Add(MethodsValueTranslator.Translate(trigger), trigger);
            }

            return triggers;
        }

        /// <summary>
        /// Offers every count from 0 up to Method.MaxResultIdCount inclusive, as strings. With a
        /// maximum of 3 the list is "0", "1", "2", "3". The selection is passed back as a string to
        /// ResultIdCount, so these strings must use the same NumberHelper format as that property
        /// for the current value to match an entry.
        /// </summary>
        private void HandleResultIdCountCommand() {
            var options = new List<string>();
            for (int count = 0; count <= Method.MaxResultIdCount; ++count) {
                options.Add(NumberHelper.ToString(count));
            }
            this.SelectValue(LocalizationHelper.Translate("{MethodSettingsResultIdCountLabel}"), options, this.ResultIdCount, (count) => {
                this.ResultIdCount = count;
            });
        }

        private void HandleResultIdMode1Command() {
            // The key is turned into an IdentifierSuffix by GetIdMode, so an unknown key stores
            // the enum's zero value. The write runs under Lock. If the method then raises
            // PropertyChanged for ResultIdMode1, OnMethodPropertyChanged refreshes the label and
            // the option properties for slot 1.
            this.SelectValue(LocalizationHelper.Translate("{MethodSettingsResultIdLabel1}"), this._resultIdModes, this.ResultIdMode1, (key) => {
                Lock.DoSafe(() => this.Method.ResultIdMode1 = this.GetIdMode(key));
            });
        }

        private void HandleResultIdMode2Command() {
            // Same as HandleResultIdMode1Command, but for the second result id slot.
            this.SelectValue(LocalizationHelper.Translate("{MethodSettingsResultIdLabel2}"), this._resultIdModes, this.ResultIdMode2, (key) => {
                Lock.DoSafe(() => this.Method.ResultIdMode2 = this.GetIdMode(key));
            });
        }
        
        private void HandleResultIdMode3Command() {
            // Same as HandleResultIdMode1Command, but for the third result id slot.
            this.SelectValue(LocalizationHelper.Translate("{MethodSettingsResultIdLabel3}"), this._resultIdModes, this.ResultIdMode3, (key) => {
                Lock.DoSafe(() => this.Method.ResultIdMode3 = this.GetIdMode(key));
            });
        }

        /// <summary>
        /// Reads the slot's mode under Lock only to pick the option list. GetResultIdOptions throws
        /// for any mode other than SeriesNumber, so this command must only run while slot 1 is in
        /// that mode.
        /// </summary>
        private void HandleResultId1OptionCommand() {
            var resultIdMode = Lock.DoSafe(() => this.Method.ResultIdMode1);
            var options = this.GetResultIdOptions(resultIdMode);
            this.SelectValue(this.ResultIdDefaultLabel1, options, this.ResultId1Option, this.SaveResultId1Option);
        }

        /// <summary>
        /// Same flow as HandleResultId1OptionCommand, for slot 2.
        /// </summary>
        private void HandleResultId2OptionCommand() {
            var resultIdMode = Lock.DoSafe(() => this.Method.ResultIdMode2);
            var options = this.GetResultIdOptions(resultIdMode);
            this.SelectValue(this.ResultIdDefaultLabel2, options, this.ResultId2Option, this.SaveResultId2Option);
        }

        /// <summary>
        /// Same flow as HandleResultId1OptionCommand, for slot 3.
        /// </summary>
        private void HandleResultId3OptionCommand() {
            var resultIdMode = Lock.DoSafe(() => this.Method.ResultIdMode3);
            var options = this.GetResultIdOptions(resultIdMode);
            this.SelectValue(this.ResultIdDefaultLabel3, options, this.ResultId3Option, this.SaveResultId3Option);
        }

        /// <summary>
        /// SeriesNumber is the only mode with selectable options, and every other mode throws. A
        /// new mode needs a case both here and in the SaveResultIdNOption methods.
        /// </summary>
        private IEnumerable<string> GetResultIdOptions(IdentifierSuffix resultIdMode) {
            switch(resultIdMode) {
                case IdentifierSuffix.SeriesNumber:
                    return SpecificConfigurationViewModel.ResultIdOptions;
                default:
                    throw new InvalidOperationException("No options exist for result id mode: " + resultIdMode);
            }
        }

        /// <summary>
        /// Reads the mode again when saving, because it may have changed while the dialog was open,
        /// and throws unless it is still SeriesNumber. The option is stored in
        /// SpecificConfigurationViewModel, not on Method, so no method change event follows. For
        /// that reason ResultId1Option is raised by hand.
        /// </summary>
        private void SaveResultId1Option(string option) {
            var resultIdMode = Lock.DoSafe(() => this.Method.ResultIdMode1);
            if(resultIdMode == IdentifierSuffix.SeriesNumber) {
                this.SpecificConfigurationViewModel.ResultId1Option = option;
            } else {
                throw new InvalidOperationException("Selected option can not be saved for result id mode: " + resultIdMode);
            }
            this.OnPropertyChanged("ResultId1Option");
        }

        /// <summary>
        /// Same as SaveResultId1Option, for slot 2.
        /// </summary>
        private void SaveResultId2Option(string option) {
            var resultIdMode = Lock.DoSafe(() => this.Method.ResultIdMode2);
            if(resultIdMode == IdentifierSuffix.SeriesNumber) {
                this.SpecificConfigurationViewModel.ResultId2Option = option;
            } else {
                throw new InvalidOperationException("Selected option can not be saved for result id mode: " + resultIdMode);
            }
            this.OnPropertyChanged("ResultId2Option");
        }

        /// <summary>
        /// Same as SaveResultId1Option, for slot 3.
        /// </summary>
        private void SaveResultId3Option(string option) {
            var resultIdMode = Lock.DoSafe(() => this.Method.ResultIdMode3);
            if(resultIdMode == IdentifierSuffix.SeriesNumber) {
                this.SpecificConfigurationViewModel.ResultId3Option = option;
            } else {
                throw new InvalidOperationException("Selected option can not be saved for result id mode: " + resultIdMode);
            }
            this.OnPropertyChanged("ResultId3Option");
        }

        /// <summary>
        /// The nested view model must start editing the current Method before navigation, so the
        /// sub view opens on prepared state.
        /// </summary>
        private void HandleShowProtocolAndExportCommand() {
            this.ProtocolAndExportViewModel.BeginEditLevel0(this.Method);
            this.NavigateDownToSubView(ViewKeys.MethodSettingsProtocolAndExport);
        }
        
        /// <summary>
        /// Shares the same LabelViewModel and view key with HandleShowItemLabelCommand. The only
        /// difference is the flag passed to BeginEdit: false here, true there.
        /// </summary>
        private void HandleShowTaskLabelCommand() {
            this.LabelViewModel.BeginEdit(this.Method, false);
            this.NavigateDownToSubView(ViewKeys.MethodSettingsLabel);
        }

        private void HandleShowItemLabelCommand() {
            this.LabelViewModel.BeginEdit(this.Method, true);
            this.NavigateDownToSubView(ViewKeys.MethodSettingsLabel);
        }

        private void HandleLabelCuttingModeCommand() {
            // An unknown key is ignored. The lookup runs outside the lock, and only the write to
            // Method is taken under Lock.
            this.SelectValue(LocalizationHelper.Translate("{MethodSettingsLabelCuttingModeLabel}"), this._labelCuttingModes.Keys, this.LabelCuttingModeName, key => {
                if (this._labelCuttingModes.TryGetValue(key, out LabelCuttingMode mode)) {
                    Lock.DoSafe(() => Method.LabelCuttingMode = mode);
                }
            });
        }

        /// <summary>
        /// Enabling always selects the PowerOf10 formula, even if another formula was set before.
        /// Disabling selects Disabled. ChangeFormula returns a new definition that is assigned
        /// back, so the CurrentCustomUnitDefinition setter sees the change.
        /// </summary>
        private void ToggleCustomUnitEnabled(bool enabled) {
            CurrentCustomUnitDefinition = CurrentCustomUnitDefinition.ChangeFormula(enabled ? CustomUnitFormula.PowerOf10 : CustomUnitFormula.Disabled);
        }

        /// <summary>
        /// Switches to the English keyboard while the custom unit name is typed.
        /// HandleCustomUnitNameKeyboardHiddenCommand must follow to restore the user's layout.
        /// </summary>
        private void HandleCustomUnitNameKeyboardOnShowCommand() {
            this._keyboardService.SetActiveKeyboardToEnglish();
        }

        /// <summary>
        /// Restores the keyboard to the layout set in the balance system settings, undoing the
        /// switch made when the keyboard was shown.
        /// </summary>
        private void HandleCustomUnitNameKeyboardHiddenCommand() {
            _keyboardService.SetActiveKeyboardLanguage(
                SystemSettings.Balance.KeyboardLayout);
        }

        /// <summary>
        /// The TryGetValue result is ignored, so a key missing from _idModes returns the enum's
        /// zero value instead of throwing.
        /// </summary>
        private IdentifierSuffix GetIdMode(string key) {
            this._idModes.TryGetValue(key, out IdentifierSuffix idMode);
            return idMode;
        }

        /// <summary>
        /// Wraps the selection service so the callback runs only when the user accepts. Cancelling
        /// does nothing. The callback can run after this method returns, so callers take any lock
        /// they need inside the callback.
        /// </summary>
        private void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback) {
            this._selectionService.ShowSelection(title, values, current, (selection, isInputAccepted) => {
                if (isInputAccepted) {
                    callback(selection);
                }
            });
        }

        /// <summary>
        /// Relays method property changes to the view. Events are dropped after disposal or while
        /// the view model is out of context. Calls from other threads are posted to the GUI worker
        /// and return at once, so the body runs only on the GUI thread. The switch raises the
        /// view-model properties that depend on each method property. Cases that read method state
        /// first check IsDisposed under Lock and return early, which also skips the final echo
        /// below.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can not be avoided due to use of switch.")]
        private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (this._disposed || !this._isInContext) {
                return;
            }

            if (!this._guiWorker.CheckAccess()) {
                this._guiWorker.DoTask(() => this.OnMethodPropertyChanged(sender, e));
                return;
            }

			// Each case lists the derived view-model properties whose values depend on that method
			// property; a new derived property must be added to the matching case or it will not
			// refresh.
			switch (e.PropertyName) {
                case nameof(IWeighingMethod.MethodName):
                    using (new LockScope(Lock)) {
                        if (this.Method.IsDisposed) {
                            return;
                        }
                        this.UpdateTitleText();
                    }
                    OnPropertyChanged(nameof(TitleText));
                    break;
				case nameof(IWeighingMethod.Locked):
                    using (new LockScope(Lock)) {
                        if (this.Method.IsDisposed) {
                            return;
                        }
                        this.UpdateIsEnabledIsLocked();
                    }
                    OnPropertyChanged(nameof(IsMethodLocked));
                    OnPropertyChanged(nameof(IsEnabled));
                    OnPropertyChanged(nameof(IsLocked));
                    OnPropertyChanged("IsEnabledAndNotLft");
                    OnPropertyChanged(nameof(IsToleranceProfileEnabled));
                    break;
				case nameof(IWeighingMethod.InfoUnit):
					OnPropertyChanged(nameof(IsInfoUnitEnabled));
					break;
				case nameof(BusinessLogic.Methods.GeneralWeighing.IGeneralWeighingMethod.CustomUnit):
					OnPropertyChanged(nameof(IsCustomUnitEnabled));
					OnPropertyChanged(nameof(CustomUnitName));
					OnPropertyChanged(nameof(CustomUnitFormulaName));
					OnPropertyChanged(nameof(CustomUnitFactor));
					OnPropertyChanged(nameof(CustomUnitReadability));
					break;
				// Feeder configuration changes refresh the same trigger-related properties as
				// trigger configuration changes.
				case nameof(IAutomaticFeederConfigurationProvider.AutomaticFeederConfiguration):
                case nameof(IAutomaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration):
                    OnPropertyChanged(nameof(AutomaticResultTriggerName));
                    OnPropertyChanged(nameof(IsAutomaticResultEnabled));
                    OnPropertyChanged(nameof(IsAutomaticResultChangeable));
                    OnPropertyChanged(nameof(IsWeightTriggerMandatory));
                    OnPropertyChanged(nameof(WeightTriggerName));
                    // Also copies the new result threshold into its nested weight editor.
                    OnAutomaticResultTriggerConfigurationChanged();
                    break;
				case nameof(IAutomaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration):
                case nameof(IAutomaticZeroTareConfigurationProvider.IsAutomaticZeroTareConfigurable):
                    OnPropertyChanged("AutomaticZero");
                    OnPropertyChanged(nameof(IsAutomaticZeroDefinable));
                    OnPropertyChanged(nameof(IsTareDefinable));
                    OnPropertyChanged(nameof(IsWeighingAutomationDefinable));
                    OnPropertyChanged(nameof(TareModeName));
                    // Also copies the zero, tare and pre-tare weights into their nested weight
                    // editors.
                    OnAutomaticZeroTareConfigurationChanged();
                    break;
                case nameof(ICaptureModeConfigurationProvider.CaptureModeConfiguration):
				    OnPropertyChanged(nameof(CaptureModeName));
				    OnPropertyChanged(nameof(CaptureDelay));
					OnPropertyChanged(nameof(CaptureDuration));
					OnPropertyChanged(nameof(IsCaptureDelayMandatory));
					OnPropertyChanged(nameof(IsCaptureDurationMandatory));
					OnPropertyChanged(nameof(IsCaptureDelayEnabled));
					break;
                case nameof(IToleranceProfileConfigurationProvider.ToleranceProfileConfiguration):
                    OnPropertyChanged(nameof(ToleranceProfileName));
                    break;
				case nameof(IWeighingMethod.AvailableThresholdUnits):
                    using (new LockScope(Lock)) {
                        if (this.Method.IsDisposed) {
                            return;
                        }
                        this.UpdateAvailableThresholdUnits();
                    }
                    // Rebuilding the unit list can move the selected index, so its binding is
                    // refreshed.
                    OnPropertyChanged("SelectedAutomaticResultThresholdUnitIndex");
					break;
				case nameof(IWeighingMethod.ResultIdCount):
					OnPropertyChanged(nameof(HasResultId1));
					OnPropertyChanged(nameof(HasResultId2));
					OnPropertyChanged(nameof(HasResultId3));
					OnPropertyChanged(nameof(HasResultId1Option));
					OnPropertyChanged(nameof(HasResultId2Option));
					OnPropertyChanged(nameof(HasResultId3Option));
					break;
				case nameof(IWeighingMethod.ResultIdMode1):
					OnPropertyChanged(nameof(ResultIdDefaultLabel1));
					OnPropertyChanged(nameof(HasResultId1Option));
                    OnPropertyChanged(nameof(ResultId1Option));
                    break;
				case nameof(IWeighingMethod.ResultIdMode2):
					OnPropertyChanged(nameof(ResultIdDefaultLabel2));
					OnPropertyChanged(nameof(HasResultId2Option));
                    OnPropertyChanged(nameof(ResultId2Option));
                    break;
				case nameof(IWeighingMethod.ResultIdMode3):
					OnPropertyChanged(nameof(ResultIdDefaultLabel3));
					OnPropertyChanged(nameof(HasResultId3Option));
                    OnPropertyChanged(nameof(ResultId3Option));
                    break;
				case nameof(IWeighingMethod.BarcodeScannerDataDestination):
					OnPropertyChanged(nameof(BarcodeScannerDataDestinationName));
					break;
                case nameof(IWeighingMethod.LabelCuttingMode):
                    OnPropertyChanged(nameof(LabelCuttingModeName));
                    break;
			}

            // A null or empty property name means all properties changed, by the
            // INotifyPropertyChanged convention. All derived state and the item template editor
            // view model are rebuilt, and a null change is raised. Otherwise the same name is
            // raised again, so a view-model property mirroring a method property of that name
            // refreshes too.
            if (string.IsNullOrEmpty(e.PropertyName)) {
                using (new LockScope(Lock)) {
                    this.UpdateTitleText();
                    this.UpdateIsEnabledIsLocked();
                    this.UpdateAvailableThresholdUnits();
                    this.CreateItemTemplateEditorViewModel();
                }
                this.OnPropertyChanged(null);
            } else {
                this.OnPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Does nothing when the method has no trigger provider. Otherwise the threshold editor
        /// shows the configuration's current threshold.
        /// </summary>
        private void OnAutomaticResultTriggerConfigurationChanged() {
            if (this._automaticResultTriggerConfigurationProvider != null) {
                this.AutomaticResultThresholdViewModel.Weight = this._automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultThreshold;
            }
        }
        
        /// <summary>
        /// Does nothing when the method has no zero/tare provider. Otherwise all three weight
        /// editors are reloaded from the one current configuration.
        /// </summary>
        private void OnAutomaticZeroTareConfigurationChanged() {
            if (this._automaticZeroTareConfigurationProvider != null) {
                this.AutomaticZeroThresholdViewModel.Weight = this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold;
                this.AutomaticTareThresholdViewModel.Weight = this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold;
                this.PreTareWeightViewModel.Weight = this._automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.PreTareWeight;
            }
        }

        /// <summary>
        /// Having unsaved changes outside a method edit session throws. Otherwise the user is asked
        /// whether to discard. Only DestructiveAccept drops the snapshot, passing true; any other
        /// answer leaves the editor open. Without changes the snapshot is dropped at once with
        /// false, and no dialog is shown.
        /// </summary>
        private void OnItemTemplateEditorCancelClicked(object sender, EventArgs e) {
            if (this.ItemTemplateEditorViewModel.HasChanged) {
                if (!this._startEditMethodRequired) {
                    throw new InvalidOperationException("Invalid editing state!");
                }
                GlobalDialogs.AskDiscardChanges(workaction => {
                    if (workaction == Workaction.DestructiveAccept) {
                        Lock.DoSafe(() => this.DropSnapshotAndHideItemTemplateEditor(true));
                    }
                });
            } else {
                Lock.DoSafe(() => this.DropSnapshotAndHideItemTemplateEditor(false));
            }
        }

        /// <summary>
        /// The whole confirm step runs under Lock, so the method swap and the rebinding are not
        /// interleaved with other locked work.
        /// </summary>
        private void OnItemTemplateEditorConfirmClicked(object sender, EventArgs e) {
            Lock.DoSafe(this.ConfirmItemTemplateEditor);
        }

        /// <summary>
        /// Changes are kept by adopting the editor's method copy, which needs an active method edit
        /// session or it throws. Without changes the snapshot is just dropped, passing false, the
        /// same as a cancel without changes.
        /// </summary>
        private void ConfirmItemTemplateEditor() {
            if (this.ItemTemplateEditorViewModel.HasChanged) {
                if (!this._startEditMethodRequired) {
                    throw new InvalidOperationException("Invalid editing state!");
                }
                this.KeepSnapshotAndHideItemTemplateEditor();
            } else {
                this.DropSnapshotAndHideItemTemplateEditor(false);
            }
        }

        /// <summary>
        /// Order matters here. The old method is held first, then the editor's copy becomes Method,
        /// and the nested view models are rebound. Only after that is editing of the old method
        /// cancelled through IWeighingMethodService, and last the editor is hidden.
        /// </summary>
        private void KeepSnapshotAndHideItemTemplateEditor() {
            var oldMethod = this.Method;
            this.Method = this.ItemTemplateEditorViewModel.Method;
            this.UpdatedNestedViewModels();
            IoC.ServiceLocator.Default.GetInstance<IWeighingMethodService>().CancelEdit(oldMethod);
            this.HideItemTemplateEditor();
        }

        /// <summary>
        /// Reads _method and the provider fields, so these must already belong to the new Method
        /// when this runs. Each nested view model may be null and is then skipped.
        /// StatisticsViewModel gets both statistics providers and the method group, which is null
        /// when _method is null.
        /// </summary>
        private void UpdatedNestedViewModels()
        {
            if (this.SpecificConfigurationViewModel != null) {
                this.SpecificConfigurationViewModel.UpdateMethodReference(this._method);
            }
            if (this.AntistaticViewModel != null) {
                this.AntistaticViewModel.UpdateAntistaticConfigurationProviderReference(this._antistaticConfigurationProvider);
            }
            if (this.AutomaticTaskCompletionViewModel != null) {
                this.AutomaticTaskCompletionViewModel.UpdateAutomaticTaskCompletionConfigurationProviderReference(this._automaticTaskCompletionConfigurationProvider);
            }
            if (this.SampleSeriesViewModel != null) {
                this.SampleSeriesViewModel.UpdateMethodReference(this._method);
            }
            if (this.MethodIdentificationTaskIdsViewModel != null) {
                this.MethodIdentificationTaskIdsViewModel.UpdateMethodReference(this._method);
            }
            if (this.MethodAutomaticFeederConfigurationViewModel != null) {
                this.MethodAutomaticFeederConfigurationViewModel.UpdateMethodReference(this._method);
            }
            if (this.StatisticsViewModel != null) {
                this.StatisticsViewModel.UpdateTaskStatisticsConfigurationProvider(this._taskStatisticsConfigurationProvider);
                this.StatisticsViewModel.UpdateBatchStatisticsConfigurationProvider(this._batchStatisticsConfigurationProvider);
                this.StatisticsViewModel.UpdateMethodGroup(this._method?.MethodGroup);
            }
        }
    }
}
