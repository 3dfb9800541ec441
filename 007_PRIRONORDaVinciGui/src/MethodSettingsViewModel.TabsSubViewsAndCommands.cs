/*
 * Keeps the method-settings screen's tabs, nested settings panels and drill-down sub pages in
 * step, and turns button commands into changes to the edited method. Child view models are created
 * lazily, once each, and the update helpers copy this view model's IsEnabled and IsLocked onto
 * them. Tab switches go through ChangeTabSelection, which clears every tab flag before setting the
 * new one and first asks whether pending print/export or label edits should be applied or
 * discarded. Sub pages under the print/export tab form a stack: each step down begins an edit
 * level and each step back ends it, and _isSubNavigationRunning blocks further navigation until
 * NavigationRoot raises ViewNavigated. The selection commands show a list of translated names, map
 * the chosen name back to its value and write that value under Lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels;
using PRIRONOR.Spectra.DdkWrapper;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public partial class MethodSettingsViewModel : NavigatableViewModel, ISettingsContext, ICurrentCustomUnitProvider
    {
        /// <summary>
        /// Copies the enabled and locked state onto the task-ID section so it follows the screen.
        /// It does nothing while that child view model has not been created.
        /// </summary>
        private void UpdateTaskIdSectionViewModel()
        {
            if (MethodIdentificationTaskIdsViewModel == null)
            {
                return;
            }
            MethodIdentificationTaskIdsViewModel.IsEnabled = IsEnabled;
            MethodIdentificationTaskIdsViewModel.IsLocked = IsLocked;
        }

        /// <summary>
        /// Creates the feeder panel only on the first call and reuses it after that. The panel is
        /// synced on every call, so a later call also picks up a changed IsEnabled or IsLocked.
        /// </summary>
        private void CreateAutomaticFeederConfigurationViewModel()
        {
            if (MethodAutomaticFeederConfigurationViewModel == null)
            {
                MethodAutomaticFeederConfigurationViewModel = new MethodAutomaticFeederConfigurationViewModel(_selectionService, _localizationManager, _localization, _method);
            }
            UpdateAutomaticFeederConfigurationViewModel();
        }


        /// <summary>
        /// The null guard lets this run before the panel exists. It copies IsEnabled and IsLocked
        /// just as the other Update helpers do.
        /// </summary>
        private void UpdateAutomaticFeederConfigurationViewModel()
        {
            if (MethodAutomaticFeederConfigurationViewModel == null)
            {
                return;
            }
            MethodAutomaticFeederConfigurationViewModel.IsEnabled = IsEnabled;
            MethodAutomaticFeederConfigurationViewModel.IsLocked = IsLocked;
        }

        /// <summary>
        /// SpecificConfigurationViewModel is not created in this part of the class, so the guard
        /// covers the case where it has not been assigned yet.
        /// </summary>
        private void UpdateSpecificConfigurationViewModel()
        {
            if (SpecificConfigurationViewModel == null)
            {
                return;
            }
            SpecificConfigurationViewModel.IsEnabled = IsEnabled;
            SpecificConfigurationViewModel.IsLocked = IsLocked;
        }

        /// <summary>
        /// If the method cannot configure antistatic settings, the panel is never created and
        /// AntistaticViewModel stays null. The view has to cope with that.
        /// </summary>
        private void CreateAntistaticViewModelIfConfigurable()
        {
            if (!IsAntistaticConfigurable)
            {
                return;
            }
            if (AntistaticViewModel == null)
            {
                AntistaticViewModel = new MethodSettingsAntistaticViewModel(_antistaticConfigurationProvider);
            }
        }

        /// <summary>
        /// Follows the same create-only-when-configurable rule as the antistatic panel. Once
        /// created, the panel is kept even if the flag is checked again.
        /// </summary>
        private void CreateAutomaticTaskCompletionViewModelIfConfigurable()
        {
            if (!IsAutomaticTaskCompletionConfigurable)
            {
                return;
            }
            if (AutomaticTaskCompletionViewModel == null)
            {
                AutomaticTaskCompletionViewModel = new MethodSettingsAutomaticTaskCompletionViewModel(_automaticTaskCompletionConfigurationProvider);
            }
        }

        /// <summary>
        /// Created once from the current _method. Later calls keep the existing instance and do not
        /// rebuild it for a different method.
        /// </summary>
        private void CreateSampleSeriesViewModel()
        {
            if (SampleSeriesViewModel == null)
            {
                SampleSeriesViewModel = new MethodSettingsSampleSeriesViewModel(_method, _messageBoxGuiService, _localization);
            }
        }

        private void CreateStatisticsViewModel()
        {
            if (StatisticsViewModel == null)
            {
                // The "as" casts give null for whichever statistics interface Method does not
                // implement, so the panel may receive one provider, both or neither.
                StatisticsViewModel = new MethodSettingsStatisticsViewModel(Method as ITaskStatisticsConfigurationProvider, Method as IBatchStatisticsConfigurationProvider, _methodChangePreventionValidator);
                // The method group is passed only when the panel is first created. With no _method
                // the null-conditional passes null.
                StatisticsViewModel.UpdateMethodGroup(_method?.MethodGroup);
            }
            UpdateStatisticsViewModel();
        }

        private void UpdateStatisticsViewModel()
        {
            if (StatisticsViewModel == null)
            {
                return;
            }
            StatisticsViewModel.IsEnabled = IsEnabled;
            StatisticsViewModel.IsLocked = IsLocked;
        }

        /// <summary>
        /// Carries out a tab click. isSelected is the tab's new state, changeAction writes that
        /// tab's flag, and viewKey is the root view to show, which may be empty. Only unsaved
        /// print/export or label edits trigger the confirmation path.
        /// </summary>
        private void ChangeTabSelection(bool isSelected, Action<bool> changeAction, string viewKey)
        {
            // Only the print/export and label editors can hold pending edits at this point, so
            // only they can stop a tab switch.
            bool hasUnsavedChanges = ProtocolAndExportViewModel.HasUnconfirmedChanges || LabelViewModel.HasChanged;

            // Deselecting a tab, or selecting one while nothing is pending, takes effect at once
            // without a dialog.
            if (!isSelected || !hasUnsavedChanges)
            {
                if (isSelected)
                {
                    // Tabs are mutually exclusive, so every flag is cleared before the chosen
                    // tab's flag is set by changeAction.
                    ResetAllTabSelections();
                }
                changeAction.Invoke(isSelected);

                if (isSelected && !string.IsNullOrEmpty(viewKey))
                {
                    ShowTabRootLevelContent(viewKey);
                }
                return;
            }

            // switch back to the currently browsed tab to prevent multiple requests
            _guiWorker.DoTask(() =>
            {
                // Moves the tab bar back to print/export while the dialog is open.
                // OnPropertyChanged(null) tells bindings that every property may have changed, so
                // every tab button rereads its state.
                _isPrintExportSelected = true;
                OnPropertyChanged(null);
            });

            // Cancel leaves the user on print/export with the edits kept. Any other answer ends
            // the edits, applying them only for Apply, and then completes the switch the user
            // asked for.
            GlobalDialogs.AskApplyChanges(workation =>
            {
                if (workation == Workaction.Cancel)
                {
                    return;
                }
                bool apply = workation == Workaction.Apply;

                // Both editors are closed with the same flag, so one answer applies or discards
                // the pending edits in the two editors together.
                ProtocolAndExportViewModel.EndEditOnAllLevels(apply);
                LabelViewModel.EndEdit(apply);

                ResetAllTabSelections();
                // true is passed because this path only runs when a tab was being selected.
                changeAction.Invoke(true);
                if (!string.IsNullOrEmpty(viewKey))
                {
                    ShowTabRootLevelContent(viewKey);
                }
            });
        }

        /// <summary>
        /// If a sub-page animation is still running, the request is held until that navigation
        /// finishes. Only one key is stored, so a newer deferred request replaces the older one.
        /// </summary>
        private void ShowTabRootLevelContent(string viewKey)
        {
            if (_isSubNavigationRunning)
            {
                _viewToShowOnSubViewNavigatedAfterTabSwitchRequested = viewKey;
                // This handler is removed again when it first runs, in
                // OnSubViewNavigatedAfterTabSwitchRequested.
                NavigationRoot.ViewNavigated += OnSubViewNavigatedAfterTabSwitchRequested;
                return;
            }
            // A default ticket is used here, so no named slide animation is requested, unlike the
            // sub-page navigation below.
            ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Clears the backing fields directly and then raises the notifications separately, so the
        /// change comes from this helper and not from the property setters.
        /// </summary>
        private void ResetAllTabSelections()
        {
            _isBaseConfigurationSelected = false;
            _isSpecificConfigurationSelectedForSimpleFormulation = false;
            _isSpecificConfigurationSelectedForIntervalWeighing = false;
            _isSpecificConfigurationSelectedForTitration = false;
            _isSpecificConfigurationSelectedForDensityDetermination = false;
            _isSpecificConfigurationSelectedForAutomatedDosing = false;
            _isSpecificConfigurationSelectedForSolution = false;
            _isItemDefaultConfigurationSelected = false;
            _isItemTemplateEditorSelected = false;
            _isWeighingConfigurationSelected = false;
            _isAutomationConfigurationSelected = false;
            _isIdentificationSelected = false;
            _isPrintExportSelected = false;
            // IsSubViewShown is cleared too, because a tab change always lands on a tab's root
            // view.
            _isSubViewShown = false;

            OnPropertyChanged("IsBaseConfigurationSelected");
            OnPropertyChanged("IsSpecificConfigurationSelectedForSimpleFormulation");
            OnPropertyChanged("IsSpecificConfigurationSelectedForIntervalWeighing");
            OnPropertyChanged("IsSpecificConfigurationSelectedForTitration");
            OnPropertyChanged("IsSpecificConfigurationSelectedForDensityDetermination");
            OnPropertyChanged("IsSpecificConfigurationSelectedForAutomatedDosing");
            OnPropertyChanged("IsSpecificConfigurationSelectedForSolution");
            // AreDosingPositionButtonsVisible has no backing field here, but it is refreshed
            // because its value presumably depends on the specific-configuration flags that were
            // just cleared.
            OnPropertyChanged("AreDosingPositionButtonsVisible");
            OnPropertyChanged("IsItemDefaultConfigurationSelected");
            OnPropertyChanged("IsItemTemplateEditorSelected");
            OnPropertyChanged("IsWeighingConfigurationSelected");
            OnPropertyChanged("IsAutomationConfigurationSelected");
            OnPropertyChanged("IsIdentificationSelected");
            OnPropertyChanged("IsPrintExportSelected");
            OnPropertyChanged("IsSubViewShown");
        }

        /// <summary>
        /// Does nothing if the editor is already shown. The shown state is set only after the
        /// method has been put into edit mode, so the view never shows an editor that is not ready.
        /// </summary>
        private void ShowItemTemplateEditor()
        {
            if (ItemTemplateEditorState == ItemTemplateEditorShownState)
            {
                return;
            }

            // if Method is not yet in edit mode (first time)
            // Do the preparation and set the state to shown only after
            // everything is ready
            if (_startEditMethodRequired)
            {
                // The method is put into edit mode under Lock so that other writers cannot change
                // it during StartEdit. The editor then receives the edited instance that StartEdit
                // returned.
                using (new LockScope(Lock))
                {
                    var editedMethod = ServiceLocator.Default.GetInstance<IWeighingMethodService>().StartEdit(Method);
                    ItemTemplateEditorViewModel.UpdateMethodReference(editedMethod, false);
                }
            }
            ItemTemplateEditorState = ItemTemplateEditorShownState;
        }

        private void HideItemTemplateEditor()
        {
            // An editor that was never shown has no list selection to release and no state to
            // change.
            if (ItemTemplateEditorState == ItemTemplateEditorInitialState)
            {
                return;
            }

            ItemTemplateEditorViewModel.ReleaseListSelection();
            // The hidden state is set later through the GUI worker, after the list selection has
            // already been released on this call.
            _guiWorker.DoTask(() => ItemTemplateEditorState = ItemTemplateEditorHiddenState);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void NavigateBackFromSubView(bool confirm)
        {
            string viewToShow;
            // A back request made while a slide animation is still running is dropped. It is not
            // queued.
            if (_isSubNavigationRunning)
            {
                return;
            }
            if (_shownSubView == ViewKeys.MethodSettingsProtocolAndExport)
            {
                viewToShow = ViewKeys.MethodSettingsPrintExport;
                // Cancelling with unsaved level-0 changes asks first. Only DestructiveAccept
                // discards the changes and navigates. Any other answer keeps the user on the page
                // with the changes intact.
                if (ProtocolAndExportViewModel.HasUnconfirmedChangesLevel0 && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }
                        ProtocolAndExportViewModel.EndEditLevel0(false);
                        NavigateBackToSubView(ViewKeys.MethodSettingsPrintExport);
                    });
                    return;
                }
                // Reached when confirming, or when cancelling with nothing pending. The level ends
                // with confirm as the apply flag, so cancelling rolls back and confirming commits.
                ProtocolAndExportViewModel.EndEditLevel0(confirm);
            }
            else if (_shownSubView == ViewKeys.MethodSettingsProtocolConfiguration)
            {
                viewToShow = ViewKeys.MethodSettingsProtocolAndExport;
                // Level 1 belongs to the protocol configuration page, one step below
                // protocol-and-export. Its edit is started in ShowSubViewProtocolConfiguration.
                if (ProtocolAndExportViewModel.HasUnconfirmedChangesLevel1 && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }
                        ProtocolAndExportViewModel.EndEditLevel1(false);
                        NavigateBackToSubView(ViewKeys.MethodSettingsProtocolAndExport);
                    });
                    return;
                }
                ProtocolAndExportViewModel.EndEditLevel1(confirm);
            }
            else if (_shownSubView == ViewKeys.MethodSettingsLabel)
            {
                viewToShow = ViewKeys.MethodSettingsPrintExport;
                // The label page checks its whole-label change flag, while its two child pages
                // check the fields flag and the barcode flag below.
                if (LabelViewModel.HasChanged && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }
                        LabelViewModel.EndEdit(false);
                        NavigateBackToSubView(ViewKeys.MethodSettingsPrintExport);
                    });
                    return;
                }
                LabelViewModel.EndEdit(confirm);
            }
            else if (_shownSubView == ViewKeys.MethodSettingsLabelFields)
            {
                viewToShow = ViewKeys.MethodSettingsLabel;
                // Only field edits matter here. Barcode changes are tracked separately and handled
                // in the next branch.
                if (LabelViewModel.HasFieldsChanged && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }
                        LabelViewModel.EndEditFields(false);
                        NavigateBackToSubView(ViewKeys.MethodSettingsLabel);
                    });
                    return;
                }
                LabelViewModel.EndEditFields(confirm);
            }
            else if (_shownSubView == ViewKeys.MethodSettingsLabelBarcode)
            {
                viewToShow = ViewKeys.MethodSettingsLabel;
                if (LabelViewModel.HasBarcodeChanged && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }
                        LabelViewModel.EndEditBarcode(false);
                        NavigateBackToSubView(ViewKeys.MethodSettingsLabel);
                    });
                    return;
                }
                LabelViewModel.EndEditBarcode(confirm);
            }
            else if (_shownSubView == ViewKeys.MethodSettingsProtocolSection)
            {
                viewToShow = ViewKeys.MethodSettingsProtocolConfiguration;
                // Level 2 is the deepest protocol level and is opened by
                // ShowSubViewProtocolConfigurationBlock.
                if (ProtocolAndExportViewModel.HasUnconfirmedChangesLevel2 && !confirm)
                {
                    GlobalDialogs.AskDiscardChanges(workaction =>
                    {
                        if (workaction != Workaction.DestructiveAccept)
                        {
                            return;
                        }
                        ProtocolAndExportViewModel.EndEditLevel2(false);
                        NavigateBackToSubView(ViewKeys.MethodSettingsProtocolConfiguration);
                    });
                    return;
                }
                ProtocolAndExportViewModel.EndEditLevel2(confirm);
            }
            else
            {
                // Reaching this branch means the back command was used while _shownSubView is not
                // one of the known drill-down pages. PrintExport itself ends up here, since it is
                // a tab root.
                throw new InvalidOperationException("Currently no sub view is shown");
            }
            // Runs only on the paths with no dialog. The dialog callbacks navigate by themselves
            // after the user answers.
            NavigateBackToSubView(viewToShow);
        }

        private void NavigateBackToSubView(string viewToShow)
        {
            // Going back slides out to the right. IsSubViewShown is updated later in
            // OnSubViewNavigated, once the target page is known to be reached.
            ShowSubView(viewToShow, "SlideOutRight");
        }

        private void NavigateDownToSubView(string viewToShow)
        {
            // Set before the navigation starts so that the page shows its sub-view state during
            // the slide-in.
            IsSubViewShown = true;
            ShowSubView(viewToShow, "SlideInRight");
        }

        /// <summary>
        /// Shared by moves in both directions. The flag, the recorded target and the one-time
        /// handler together make sure only one sub-page transition runs at a time.
        /// </summary>
        private void ShowSubView(string viewToShow, string animationName)
        {
            if (_isSubNavigationRunning)
            {
                return;
            }
            // Stays set until OnSubViewNavigated clears it. Until then, sub-page navigation, back
            // requests and root tab views wait or are dropped.
            _isSubNavigationRunning = true;
            // The target is recorded before navigating because NavigateBackFromSubView picks its
            // branch from _shownSubView.
            _shownSubView = viewToShow;
            NavigationRoot.ViewNavigated += OnSubViewNavigated;
            ShowView(viewToShow, new NavigationTicket(animationName));
        }

        private void ShowSubViewProtocolConfiguration()
        {
            // The edit level starts before the page opens, so the matching EndEditLevel1 on the
            // way back has an edit to commit or roll back.
            ProtocolAndExportViewModel.BeginEditLevel1();
            NavigateDownToSubView(ViewKeys.MethodSettingsProtocolConfiguration);
        }

        private void ShowSubViewProtocolConfigurationBlock()
        {
            // Opens the deepest protocol level. Its matching end call is EndEditLevel2 in
            // NavigateBackFromSubView.
            ProtocolAndExportViewModel.BeginEditLevel2();
            NavigateDownToSubView(ViewKeys.MethodSettingsProtocolSection);
        }

        private void ShowSubViewFields()
        {
            // Field edits get their own edit scope, so cancelling the fields page discards only
            // field changes and keeps other label edits.
            LabelViewModel.BeginEditFields();
            NavigateDownToSubView(ViewKeys.MethodSettingsLabelFields);
        }

        private void ShowSubViewBarcode()
        {
            // Barcode settings also get their own edit scope, which is closed by EndEditBarcode
            // when the user goes back.
            LabelViewModel.BeginEditBarcode();
            NavigateDownToSubView(ViewKeys.MethodSettingsLabelBarcode);
        }

        /// <summary>
        /// Runs once for each sub-page navigation and finishes it. A view that is back at
        /// PrintExport counts as a tab root, so IsSubViewShown becomes false. Any deeper page keeps
        /// it true.
        /// </summary>
        private void OnSubViewNavigated(object sender, NavigatedEventArgs e)
        {
            // Guards against events that arrive when no sub-page navigation is pending, for
            // example navigations started elsewhere.
            if (!_isSubNavigationRunning)
            {
                return;
            }
            NavigationRoot.ViewNavigated -= OnSubViewNavigated;
            _isSubNavigationRunning = false;
            var isPrintExport = _shownSubView == ViewKeys.MethodSettingsPrintExport;
            IsSubViewShown = !isPrintExport;
        }

        /// <summary>
        /// Shows the tab root view that was deferred because a sub-page animation was running when
        /// the tab was clicked. The handler removes itself first, so it runs only once.
        /// </summary>
        private void OnSubViewNavigatedAfterTabSwitchRequested(object sender, NavigatedEventArgs e)
        {
            NavigationRoot.ViewNavigated -= OnSubViewNavigatedAfterTabSwitchRequested;
            var viewToShow = _viewToShowOnSubViewNavigatedAfterTabSwitchRequested;
            ShowView(viewToShow, new NavigationTicket());
        }

        private static void HandleCancelCommand()
        {
            // Cancelling the whole settings screen is passed on to the settings service and does
            // not touch the local sub pages. It is static because it uses no instance state.
            ServiceLocator.Default.GetInstance<IMethodSettingsService>().RequestCancelShowSettingsOperation();
        }

        private void HandleCancelSubPageCommand()
        {
            // Cancelling a sub page always goes one level back. If that level has pending changes,
            // the discard question is shown.
            NavigateBackFromSubView(false);
        }

        private void HandleConfirmCommand()
        {
            // Confirming the whole screen is likewise passed to the settings service that owns the
            // show-settings operation.
            ServiceLocator.Default.GetInstance<IMethodSettingsService>().FinishShowSettingsOperation();
        }

        private void HandleConfirmSubPageCommand()
        {
            // Confirming a sub page commits its edit level and then returns to the parent page.
            NavigateBackFromSubView(true);
        }

        private void HandleEditTemplatesCommand()
        {
            ShowItemTemplateEditor();
        }

        private void HandleInfoUnitCommand()
        {
            // Unit names are built through WeightUnitStringMapper with the current custom unit
            // definition, so a custom unit appears under its custom name. The same definition maps
            // the chosen name back below.
            List<string> availableInfoUnits = Lock.DoSafe(() => Method.AvailableInfoUnits
                .Select(unit => WeightUnitStringMapper.GetStringValue(unit, CurrentCustomUnitDefinition)).ToList());
            SelectValue(LocalizationHelper.Translate("{GlobalMethodInfoUnit}"), availableInfoUnits, InfoUnit, selectedItem =>
            {
                // An empty selection leaves the info unit unchanged. Picking the current unit
                // again is still written back, because no equality check is done here.
                if (!string.IsNullOrEmpty(selectedItem))
                {
                    Lock.DoSafe(() => Method.InfoUnit = WeightUnitStringMapper.GetWeightUnit(selectedItem, CurrentCustomUnitDefinition));
                }
            });
        }

        private void HandleCustomUnitFormulaCommand()
        {
            // Offers exactly two formulas, keyed by their translated names. The keys are shown in
            // the list and the values are used for the reverse lookup.
            var customUnitFormulaOptions = new Dictionary<string, CustomUnitFormula>
            {
                { ValueTranslator.Translate(CustomUnitFormula.PowerAsD), CustomUnitFormula.PowerAsD },
                { ValueTranslator.Translate(CustomUnitFormula.PowerAsQ), CustomUnitFormula.PowerAsQ }
            };

            SelectValue(LocalizationHelper.Translate("{MethodSettingsWeighingCustomUnitFormula}"), customUnitFormulaOptions.Keys, CustomUnitFormulaName, selectedItem =>
            {
                // Picking the formula that is already active does nothing, so
                // CurrentCustomUnitDefinition is only replaced on a real change.
                if (!string.IsNullOrEmpty(selectedItem) && selectedItem != CustomUnitFormulaName)
                {
                    if (customUnitFormulaOptions.TryGetValue(selectedItem, out var customUnitFormula))
                    {
                        // ChangeFormula returns a definition that is assigned back to the
                        // property, so the property setter runs with the new formula.
                        CurrentCustomUnitDefinition = CurrentCustomUnitDefinition.ChangeFormula(customUnitFormula);
                    }
                }
            });
        }

        private void HandleToleranceProfileCommand()
        {
            IToleranceProfile currentProfile = ToleranceProfile;
            // The callback reports whether the user accepted the choice. Only an accepted choice
            // changes ToleranceProfile, so dismissing the dialog keeps currentProfile.
            _selectionService.ShowToleranceProfileSelection(currentProfile, (profile, isInputAccepted) =>
            {
                if (!isInputAccepted)
                {
                    return;
                }
                ToleranceProfile = profile;
            });
        }

        /// <summary>
        /// After a new capture mode is picked, the delay and duration are reset to that mode's
        /// defaults, so timing values from the previous mode are not carried over.
        /// </summary>
        private void HandleCaptureModeCommand()
        {
            IDictionary<string, WeighingCaptureMode> captureModesOptions = GetCaptureModesOptions();
            SelectValue(LocalizationHelper.Translate("{GlobalMethodWeightCaptureMode}"), captureModesOptions.Keys, CaptureModeName, selectedValue =>
            {
                // An empty pick, or picking the mode already set, leaves the configuration as it
                // is.
                if (string.IsNullOrEmpty(selectedValue) || CaptureModeName == selectedValue)
                {
                    return;
                }
                // map the string to a enum
                bool converted = captureModesOptions.TryGetValue(selectedValue, out var captureMode);
                if (!converted)
                {
                    return;
                }

                // The whole read-modify-write of the provider's configuration happens under Lock,
                // so changes made in between are not lost.
                using (new LockScope(Lock))
                {
                    var captureModeConfiguration = _captureModeConfigurationProvider.CaptureModeConfiguration.ChangeCaptureMode(captureMode);
                    // Immediate uses its own default delay and no duration. Settling clears both.
                    // Cast sets both defaults. Any other mode keeps the delay and duration it had
                    // before.
                    switch (captureModeConfiguration.CaptureMode)
                    {
                        case WeighingCaptureMode.Immediate:
                            captureModeConfiguration = captureModeConfiguration.ChangeCaptureDelay(_captureModeConfigurationProvider.DefaultCaptureDelayForImmediateMode);
                            captureModeConfiguration = captureModeConfiguration.ChangeCaptureDuration(null);
                            break;
                        case WeighingCaptureMode.Settling:
                            captureModeConfiguration = captureModeConfiguration.ChangeCaptureDelay(null);
                            captureModeConfiguration = captureModeConfiguration.ChangeCaptureDuration(null);
                            break;
                        case WeighingCaptureMode.Cast:
                            captureModeConfiguration = captureModeConfiguration.ChangeCaptureDelay(_captureModeConfigurationProvider.DefaultCaptureDelay);
                            captureModeConfiguration = captureModeConfiguration.ChangeCaptureDuration(_captureModeConfigurationProvider.DefaultCaptureDuration);
                            break;
                    }
                    // The rebuilt configuration is stored only here. The Change calls above each
                    // returned a new value that was assigned back to the local.
                    _captureModeConfigurationProvider.CaptureModeConfiguration = captureModeConfiguration;
                    // Raised by hand because the value that CaptureModeName shows is kept in the
                    // provider and not in a field of this view model.
                    OnPropertyChanged(nameof(CaptureModeName));
                }
            });
        }

        /// <summary>
        /// Builds the selectable modes in the provider's order, with Cast held back. Cast is added
        /// last and only if it is supported and WithMeanValueResult is set. Example: supported
        /// modes Immediate, Settling and Cast with WithMeanValueResult false give two options. A
        /// duplicate translated name would make Dictionary.Add throw.
        /// </summary>
        private IDictionary<string, WeighingCaptureMode> GetCaptureModesOptions()
        {
            var captureModesOptions = new Dictionary<string, WeighingCaptureMode>();
            var captureModes = _captureModeConfigurationProvider.SupportedCaptureModes.Where(trigger => trigger != WeighingCaptureMode.Cast);
            foreach (var captureMode in captureModes)
            {
                captureModesOptions.Add(MethodsValueTranslator.Translate(captureMode), captureMode);
            }
            if (_captureModeConfigurationProvider.SupportedCaptureModes.Contains(WeighingCaptureMode.Cast) && _captureModeConfigurationProvider.WithMeanValueResult)
            {
                captureModesOptions.Add(MethodsValueTranslator.Translate(WeighingCaptureMode.Cast), WeighingCaptureMode.Cast);
            }
            return captureModesOptions;
        }

        private void HandleBarcodeScannerDataDestinationCommand()
        {
            var barcodeScannerDataDestinations = new Dictionary<string, BarcodeScannerDataDestination>();

            // Builds one entry for each destination the method offers, keyed by its translated
            // name. Two destinations with the same translation would make Add throw.
            Method.AvailableBarcodeScannerDataDestinations.DoForEach(destination => barcodeScannerDataDestinations.Add(MethodsValueTranslator.Translate(destination), destination));

            SelectValue(LocalizationHelper.Translate("{MethodSettingsBarcodeScannerDataDestination}"), barcodeScannerDataDestinations.Keys, BarcodeScannerDataDestinationName, selectedItem =>
            {
                // The comparison with the current destination and the write are both done under
                // Lock, so the equality check and the assignment see the same state.
                using (new LockScope(Lock))
                {
                    if (!string.IsNullOrEmpty(selectedItem) && selectedItem != BarcodeScannerDataDestinationName)
                    {
                        if (barcodeScannerDataDestinations.TryGetValue(selectedItem, out var barcodeScannerDataDestination))
                        {
                            Method.BarcodeScannerDataDestination = barcodeScannerDataDestination;
                        }
                    }
                }
            });
        }

        private void HandleAutomaticResultTriggerCommand()
        {
            // The command must not be offered for methods without an automatic result trigger
            // provider. If it is run anyway, it fails loudly and names the method.
            if (_automaticResultTriggerConfigurationProvider == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current method ({0}) does not provide an AutomaticResultTriggerConfiguration.", MethodName));
            }
            IDictionary<string, AutomaticResultTrigger> automaticResultTriggerOptions = GetAutomaticResultTriggerOptions();
            SelectValue(LocalizationHelper.Translate("{GlobalMethodAutomaticResult}"), automaticResultTriggerOptions.Keys, AutomaticResultTriggerName, selectedItem =>
            {
                using (new LockScope(Lock))
                {
                    if (!string.IsNullOrEmpty(selectedItem) && selectedItem != AutomaticResultTriggerName)
                    {
                        if (automaticResultTriggerOptions.TryGetValue(selectedItem, out var automaticResultTrigger))
                        {
                            // The new trigger is applied to a configuration that is built up and
                            // written back in one step further down.
                            var automaticResultTriggerConfiguration = _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.ChangeAutomaticResultTrigger(automaticResultTrigger);
                            // None turns the automatic result off, so its threshold is cleared.
                            // Any other trigger starts from the provider's default threshold, not
                            // from the previous one.
                            if (automaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.None)
                            {
                                automaticResultTriggerConfiguration = automaticResultTriggerConfiguration.ChangeAutomaticResultThreshold(null);
                            }
                            else
                            {
                                automaticResultTriggerConfiguration = automaticResultTriggerConfiguration.ChangeAutomaticResultThreshold(_automaticResultTriggerConfigurationProvider.DefaultAutomaticResultThreshold);
                            }
                            // Only a valid, changed selection reaches this write. Empty, unchanged
                            // or unknown names leave the provider's configuration as it was.
                            _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration = automaticResultTriggerConfiguration;
                        }
                    }
                }
            });
        }
    }
}
