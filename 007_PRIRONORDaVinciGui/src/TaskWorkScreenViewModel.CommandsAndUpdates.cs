/*
 * Handles the task work screen's commands and keeps its parameter, unit and action state in step
 * with the current task and method. Most command handlers forward to a GUI service or open a
 * dialog or overlay context, and several first check the screen's `_active` flag or the
 * application's block state. Changes to the task are written on the business worker inside a
 * `LockScope` on `ServiceLock.Instance`, and the visible state is then refreshed through the GUI
 * worker or `ExecuteOnUiThread`. `UpdateCurrentTask` drives the refresh chain:
 * `UpdateCurrentMethod` swaps the observed method, then `CreateNestedViews` and
 * `CreateNestedParametersViewModel` rebuild the parameter view model, the more-parameters view key
 * and any sample changer workflow coordinator. `_moreParametersShown` pairs each
 * `ShowMoreParameters` with one `CloseMoreParameters`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.BusinessLogic;

namespace PRIRONOR.DaVinci.Gui
{
    public partial class TaskWorkScreenViewModel : NavigatableViewModel, ICurrentCustomUnitProvider
    {
        /// <summary>
        /// Applies `updateStatement` to the current result item on the "BlockableBusinessWorker"
        /// worker while the busy indicator is shown. The item check and the update run inside a
        /// `LockScope` on `ServiceLock.Instance`, so the update sees a stable current item. If the
        /// current item is not an `IWeighingResultItem`, an `InvalidOperationException` is thrown
        /// before anything changes.
        /// </summary>
        private void SaveInput(Action<IWeighingResultItem, Weight> updateStatement, Weight weight)
        {
            var businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction(businessWorker, () => {
                using (new LockScope(ServiceLock.Instance)) {
                    var currentItem = _weighingTaskApplicationFacade.CurrentItem as IWeighingResultItem;
                    if (currentItem == null) {
                        throw new InvalidOperationException("Currently only items supported of type: " + typeof(IWeighingResultItem).Name);
                    }

                    updateStatement(currentItem, weight);
                    // The refresh is queued to the UI thread from inside the lock scope, and it is
                    // wrapped again in `ServiceLock.Instance.DoSafe` because it runs outside this
                    // scope.
                    ExecuteOnUiThread("SaveInput", () => {
                        ServiceLock.Instance.DoSafe(UpdateItemProperties);
                    });
                }
            });
        }

        /// <summary>
        /// After the base cancel, any validation message still on screen is hidden so it does not
        /// outlive the abandoned edit.
        /// </summary>
        public override void OnCancelEdit() {
            base.OnCancelEdit();
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        #region GUI events
        /// <summary>
        /// Read live from the current item on every access, so it assumes a current item exists
        /// whenever the binding evaluates.
        /// </summary>
        public bool IsDisplayUnitChangeSupported { get { return _weighingTaskApplicationFacade.CurrentItem.IsDisplayUnitChangeSupported; } }
        
        private void HandleShowWeightStatusCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupWeighingIndicator);
        }

        /// <summary>
        /// Two guards apply: the application must be in the Activated block state, and the current
        /// item must support a display unit change. If either fails, the command does nothing.
        /// </summary>
        private void HandleDisplayWeightCommand()
        {
            if (_application.BlockState != BlockState.Activated)
            {
                return;
            }

            if (_weighingTaskApplicationFacade.CurrentItem.IsDisplayUnitChangeSupported)
            {
                _weighingTaskGuiService.ShowToleranceProfileAndDisplayUnitSelection();
            }
        }

        /// <summary>
        /// Only the block-state guard applies here; no check is made against the current item.
        /// </summary>
        private void HandleShowInfoUnitSelectionCommand()
        {

            if (_application.BlockState != BlockState.Activated)
            {
                return;
            }

            _weighingTaskGuiService.ShowInfoUnitSelection();
        }

        /// <summary>
        /// Offers in the "more" popup every available workaction that has no entry in
        /// `_visibleWorkactions`, keeping the order of `_availableWorkactions`. Each hidden action
        /// is converted by `ToMoveableTaskWorkaction`, so a hidden action outside its six supported
        /// values makes this command throw.
        /// </summary>
        private void HandleMoreCommand()
        {
            var availableMovableTaskWorkactions = new List<MovableTaskWorkaction>();
            foreach (var workaction in _availableWorkactions)
            {
                if (!_visibleWorkactions.ContainsKey(workaction))
                {
                    availableMovableTaskWorkactions.Add(ToMoveableTaskWorkaction(workaction));
                }
            }
            _weighingTaskGuiService.ShowMoreTaskActionsPopup(availableMovableTaskWorkactions);
        }

        /// <summary>
        /// Maps the six `TaskWorkaction` values that can be moved into the popup onto their
        /// `MovableTaskWorkaction` counterparts. Any other value throws an
        /// `InvalidOperationException`.
        /// </summary>
        private static MovableTaskWorkaction ToMoveableTaskWorkaction(TaskWorkaction taskWorkaction)
        {
            switch (taskWorkaction)
            {
                case TaskWorkaction.CancelTask:
                    return MovableTaskWorkaction.CancelTask;
                case TaskWorkaction.ShowTaskSettings:
                    return MovableTaskWorkaction.ShowTaskSettings;
                case TaskWorkaction.StartDetectStaticCharge:
                    return MovableTaskWorkaction.StartDetectStaticCharge;
                case TaskWorkaction.StartDischarge:
                    return MovableTaskWorkaction.StartDischarge;
                case TaskWorkaction.StopDischarge:
                    return MovableTaskWorkaction.StopDischarge;
                case TaskWorkaction.PurgeLiquidDosingHead:
                    return MovableTaskWorkaction.PurgeLiquidDosingHead;
                default:
                    throw new InvalidOperationException(taskWorkaction + " is not a moveable workaction.");
            }
        }

        private void HandleMoreParametersCommand()
        {
            ShowMoreParameters(false);
        }

        /// <summary>
        /// The `_moreParametersShown` flag makes a second call a no-op while the popup is open.
        /// Parameter mode is switched on before the views appear, and the shared
        /// `TaskParametersMore` view is shown before the method-specific content view whose key
        /// `CreateNestedParametersViewModel` chose.
        /// </summary>
        private void ShowMoreParameters(bool areMoreParametersShownDuringTaskStart)
        {
            if (_moreParametersShown)
            {
                return;
            }

            TaskParametersViewModel.ActivateMoreParametersMode(areMoreParametersShownDuringTaskStart);
            ShowView(ViewKeys.TaskParametersMore, new NavigationTicket());
            ShowView(_moreParametersContentViewKey, new NavigationTicket());
            _moreParametersShown = true;
            _weighingTaskGuiService.IsMoreParametersPopupShownOnTaskWorkScreen = true;
        }

        /// <summary>
        /// The cancel command passes false, and the confirm command below passes true, to
        /// `DeactivateMoreParametersMode`.
        /// </summary>
        private void HandleMoreParametersCancelCommand()
        {
            CloseMoreParameters(false);
        }

        private void HandleMoreParametersConfirmCommand()
        {
            CloseMoreParameters(true);
        }

        /// <summary>
        /// Nothing happens unless the screen is active and the popup is open. When the screen is
        /// inactive, `_moreParametersShown` stays true, so `ShowMoreParameters` keeps returning
        /// early until a close runs while the screen is active. The views are hidden in the reverse
        /// order of showing.
        /// </summary>
        private void CloseMoreParameters(bool confirmChanges)
        {
            if (!_active || !_moreParametersShown)
            {
                return;
            }

            TaskParametersViewModel.DeactivateMoreParametersMode(confirmChanges);
            HideView(_moreParametersContentViewKey);
            HideView(ViewKeys.TaskParametersMore);
            _moreParametersShown = false;
            _weighingTaskGuiService.IsMoreParametersPopupShownOnTaskWorkScreen = false;
        }
        
        private void HandleCancelTaskCommand()
        {
            _weighingTaskGuiService.CancelTask();
        }

        private void HandleShowTaskSettingsCommand()
        {
            _weighingTaskGuiService.ShowTaskSettings();
        }

        /// <summary>
        /// Does nothing when no static charge avoidance service is set; the stop command below uses
        /// the same guard.
        /// </summary>
        private void HandleStartDischargeCommand()
        {
            if (_staticChargeAvoidanceGuiService != null)
            {
                _staticChargeAvoidanceGuiService.StartRemoval();
            }
        }

        private void HandleStopDischargeCommand()
        {
            if (_staticChargeAvoidanceGuiService != null)
            {
                _staticChargeAvoidanceGuiService.StopRemoval();
            }
        }

        private void HandleStartDetectStaticChargeCommand()
        {
            _staticChargeAvoidanceGuiService.StartDetection();
        }

        /// <summary>
        /// Does nothing when no RFID tag access service is set.
        /// </summary>
        private void HandleViewRfidTagDataCommand()
        {
            if (_accessRfidTagGuiService != null) 
            { 
                _accessRfidTagGuiService.ViewRfidTagFromItemWorkflow();
            }
        }

        private void HandleCompleteTaskCommand()
        {
            _weighingTaskGuiService.CompleteTask();
        }

        /// <summary>
        /// Only an active screen issues the `AddResult` command, and it is tagged with
        /// `RequestSource.Gui`.
        /// </summary>
        private void HandleAddResultCommand()
        {            
            if (_active)
            {
                CommandService.Execute(Key.AddResult, RequestSource.Gui);
            }
        }

        private void HandleGoToHomeCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupMoveDosingHeadToHome);
        }

        /// <summary>
        /// Opens the dosing position wizard on the method's dosing position configuration, with the
        /// position replaced by the current task's value. The direct casts require the current
        /// method to implement `IDosingPositionConfigurationProvider` and the current task to
        /// implement `IDosingTask`; otherwise they throw. The save callback is assigned before
        /// navigating, so a position saved in the wizard is written back to the task.
        /// </summary>
        private void HandleSetDosingHeadPositionCommand()
        {
            var dosingWizardViewModel = (PopupDosingPositionWizardViewModel)NavigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.DosingWizard);
            var dosingPositionConfigurationProvider = (IDosingPositionConfigurationProvider)_currentMethod;
            var task = (IDosingTask)_weighingTaskApplicationFacade.CurrentTask;
            DosingPositionConfiguration dosingPositionConfiguration = dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeDosingPosition(task.DosingPosition);
            dosingWizardViewModel.PrepareWizard(dosingPositionConfiguration,true);
            dosingWizardViewModel.SaveDosingPositionCallback = PersistDosingPositionOnTask;
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.DosingWizard);
        }

        /// <summary>
        /// Same flow as the set-position command, but it seeds the wizard with the task's vial
        /// detect position offset and wires only the offset save callback.
        /// </summary>
        private void HandleFineAdjustDosingHeadPositionCommand()
        {
            var dosingWizardViewModel = (PopupDosingPositionWizardViewModel)NavigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.DosingWizard);
            var dosingPositionConfigurationProvider = (IDosingPositionConfigurationProvider)_currentMethod;
            var task = (IDosingTask)_weighingTaskApplicationFacade.CurrentTask;
            DosingPositionConfiguration dosingPositionConfiguration = dosingPositionConfigurationProvider.DosingPositionConfiguration.ChangeVialDetectPositionOffset(task.VialDetectPositionOffset);
            dosingWizardViewModel.PrepareWizard(dosingPositionConfiguration, true);
            dosingWizardViewModel.SaveVialDetectionOffsetCallback = PersistVialDetectionOffsetOnTask;
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.DosingWizard);
        }

        /// <summary>
        /// Chooses the response by sample changer status. NotInitialized shows the initialize
        /// warning, NotConnected shows the not-ready message, and Ready opens the control context
        /// in the overlay scope rather than the dialog scope. Any other status throws a
        /// `NotSupportedException`.
        /// </summary>
        private void HandleControlSampleChangerCommand()
        {
            var sampleChangerControlService = ServiceLocator.Default.GetInstance<ISampleChangerControlService>();
            var workflowErrorVisualizer = ServiceLocator.Default.GetInstance<ISampleChangerWorkflowErrorVisualizer>();

            var sampleChangerStatus = sampleChangerControlService.GetSampleChangerStatus();

            switch (sampleChangerStatus)
            {
                case SampleChangerStatus.NotInitialized:
                    workflowErrorVisualizer.ShowSampleChangerInitializeWarningMessage(null);
                    break;
                case SampleChangerStatus.NotConnected:
                    workflowErrorVisualizer.ShowSampleChangerNotReadyMessage(null);
                    break;
                case SampleChangerStatus.Ready:
                    NavigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.SampleChangerControl);
                    break;
                default:
                    throw new NotSupportedException(
                        "Value {0}.{1} is not yet supported.".FormatInvariant(typeof(SampleChangerStatus).Name, sampleChangerStatus));
            }
        }

        private void HandlePurgeLiquidDosingHeadCommand()
        {
            NavigationRoot.NavigateToContext(ScopeKeys.Dialog, ContextKeys.PopupPurgeLiquidHead);
        }
        #endregion GUI events

        /// <summary>
        /// Wizard save callback. The task is written on the business worker, and only when it is an
        /// `IDosingTask` whose position differs. For example, saving 12.5 over 12.5 writes nothing,
        /// but the dosing head commands are still refreshed.
        /// </summary>
        private void PersistDosingPositionOnTask(decimal pos)
        {
            _businessWorker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var dosingTask = _weighingTaskApplicationFacade.CurrentTask as IDosingTask;
                    if (dosingTask != null)
                    {
                        // update non-business object only if actually changed
                        if (dosingTask.DosingPosition != pos)
                        {
                            dosingTask.DosingPosition = pos;
                        }
                    }
                }

                // The GUI refresh is queued after the business lock scope has ended and takes the
                // lock again on the GUI worker.
                _guiWorker.DoTask(() =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        UpdateDosingHeadCommands();
                    }                                
                });
            });
        }

        /// <summary>
        /// Same pattern for the nullable offset. Lifted comparison treats null and a number as
        /// different, so saving null over 0.2 clears the offset, while null over null writes
        /// nothing.
        /// </summary>
        private void PersistVialDetectionOffsetOnTask(decimal? offset)
        {
            _businessWorker.DoTask(() =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var dosingTask = _weighingTaskApplicationFacade.CurrentTask as IDosingTask;
                    if (dosingTask != null)
                    {
                        // update non-business object only if actually changed
                        if (dosingTask.VialDetectPositionOffset != offset)
                        {
                            dosingTask.VialDetectPositionOffset = offset;
                        }
                    }
                }

                _guiWorker.DoTask(() =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        UpdateDosingHeadCommands();
                    }
                });
            });
        }

        #region internal methods
        /// <summary>
        /// A task that is not an `IWeighingTaskWithResults` contributes no units, which leaves the
        /// target unit list holding only a disabled None entry.
        /// </summary>
        private void UpdateAvailableTargetUnits()
        {
            var weighingTask = _weighingTaskApplicationFacade.CurrentTask as IWeighingTaskWithResults;
            IEnumerable<WeightUnit> availableWeighingUnits = weighingTask != null ? weighingTask.AvailableTargetUnits : Enumerable.Empty<WeightUnit>();
            UpdateAvailableUnits(availableWeighingUnits, _availableTargetUnits);
        }

        /// <summary>
        /// The rebuilt list can shift unit positions, so the two tolerance index properties are
        /// re-announced after it.
        /// </summary>
        private void UpdateAvailableTargetToleranceUnits()
        {
            UpdateAvailableUnits(_currentMethod.AvailableToleranceUnits, _availableTargetToleranceUnits);
            OnPropertyChanged("LowerTargetToleranceUnitIndex");
            OnPropertyChanged("UpperTargetToleranceUnitIndex");
        }

        /// <summary>
        /// Rebuilds `target` so that index 0 is always the None entry, enabled only when `source`
        /// contains None. The remaining units follow in the order given by the display unit
        /// comparer for the current task. Ppm is listed only when a custom unit definition with a
        /// formula other than None exists. For example, source {g, None, Ppm} with no custom
        /// definition gives [None (enabled), g].
        /// </summary>
        private void UpdateAvailableUnits(IEnumerable<WeightUnit> source, ObservableCollection<GridSelectorItemViewModel> target)
        {
            target.Clear(true);

            target.Add(new GridSelectorItemViewModel
            {
                ItemContent = WeightUnit.None.GetStringValue(),
                IsEnabled = source.Any(x => x == WeightUnit.None),
            });

            var customUnitDefinition = CurrentCustomUnitDefinition;
            var comparer = _weightUnitOrderComparerFactory.CreateDisplayUnitSelectionComparer(_weighingTaskApplicationFacade.CurrentTask);
            foreach (var unit in source.OrderBy(unit => unit, comparer))
            {
                if (unit != WeightUnit.None && (unit != WeightUnit.Ppm || (customUnitDefinition != null && customUnitDefinition.Formula != CustomUnitFormula.None)))
                {
                    target.Add(new GridSelectorItemViewModel
                    {
                        ItemContent = unit.GetStringValue(customUnitDefinition),
                        IsEnabled = true,
                    });
                }
            }

            // The selected indexes refer to positions in the rebuilt list, so all three weight
            // view models re-resolve them.
            TargetWeightViewModel.RefreshSelectedWeightUnitIndex();
            LowerTargetToleranceViewModel.RefreshSelectedWeightUnitIndex();
            UpperTargetToleranceViewModel.RefreshSelectedWeightUnitIndex();
        }

        /// <summary>
        /// Only temporary tasks can require the more-parameters dialog at start. Among them, only
        /// simple formulation methods with a mandatory flask volume or reference weight return
        /// true; solution methods and every other method type return false.
        /// </summary>
        private bool IsMoreParametersDialogRequiredOnTaskStart()
        {
            if (!_weighingTaskApplicationFacade.CurrentTask.IsTemporary)
            {
                return false;
            }

            ISimpleFormulationMethod simpleFormulationMethod = _weighingTaskApplicationFacade.CurrentTask.Method as ISimpleFormulationMethod;
            if (simpleFormulationMethod != null)
            {
                // The method's date modes (Off, Fixed, Today/Days) have no mandatory mode, so the
                // dates never make the parameters mandatory.
                return simpleFormulationMethod.IsFlaskVolumeMandatory
                    || simpleFormulationMethod.IsReferenceWeightMandatory;
            }

            ISolutionMethod solutionMethod = _weighingTaskApplicationFacade.CurrentTask.Method as ISolutionMethod;
            if (solutionMethod != null)
            {
                // See above: a date mode is never mandatory.
                return false;
            }

            return false;
        }

        /// <summary>
        /// Under the service lock, the SmartTrac evaluation state provider is refreshed only when
        /// the task or method changed, while item properties, dosing head commands and target units
        /// are refreshed on every call. After a task change, raising `PropertyChanged` with a null
        /// name tells bindings that every property may have changed.
        /// </summary>
        private void UpdateCurrentTask(bool taskChanged)
        {
            bool methodChanged;
            using (new LockScope(ServiceLock.Instance))
            {
                methodChanged = UpdateCurrentMethod();
                if (taskChanged || methodChanged)
                {
                    UpdateSmartTracEvaluationStateProvider();
                }
                UpdateItemProperties();
                UpdateDosingHeadCommands();
                UpdateAvailableTargetUnits();                
            }
            if (taskChanged)
            {
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Compares by reference, so the same method instance returns false and nothing is rebuilt.
        /// Otherwise the previous method is released, the new one is observed, and the dependent
        /// state is rebuilt. `_currentMethod` must be assigned first because the tolerance units,
        /// the nested views and the command updates read it. Returns true so the caller refreshes
        /// the SmartTrac provider.
        /// </summary>
        private bool UpdateCurrentMethod()
        {
            IWeighingMethod newMethod = _weighingTaskApplicationFacade.CurrentTask.Method;
            if (_currentMethod == newMethod)
            {
                return false;
            }
            ReleaseCurrentMethod();

            _currentMethod = newMethod;
            _currentMethod.PropertyChanged += OnCurrentMethodPropertyChanged;

            UpdateAvailableActions();
            UpdateAvailableTargetToleranceUnits();
            CreateNestedViews();
            UpdateDischargeCommands();
            UpdateStaticDetectCommands();
            UpdateViewRfidTagDataCommand();
            UpdateDosingHeadCommands();
            UpdateSampleChangerCommand();
            return true;
        }

        /// <summary>
        /// An existing parameter view model is kept when the new method has the same method type.
        /// Only a type change, or the first call, recreates the parameter view model and shows the
        /// parameter and info views.
        /// </summary>
        private void CreateNestedViews()
        {
            if (TaskParametersViewModel != null && _currentMethod.MethodType == _currentMethodType)
            {
                return;
            }

            _currentMethodType = _currentMethod.MethodType;
            CreateNestedParametersViewModel();
            ShowParametersView();
            CreateAndShowNestedInfoView();
        }

        /// <summary>
        /// Tears down the previous sample changer state and workflow coordinator first: the event
        /// is unsubscribed before disposal, and the GUI service's reference is cleared. Each method
        /// type then sets the parameter view model and `_moreParametersContentViewKey`, which
        /// `ShowMoreParameters` and `CloseMoreParameters` use, so the two must stay matched.
        /// </summary>
        private void CreateNestedParametersViewModel()
        {
            SampleChangerStateViewModel = null;

            if (_workflowUiCoordinator != null)
            {
                _workflowUiCoordinator.PropertyChanged -= OnWorkflowPropertyChanged;
                _workflowUiCoordinator.Dispose();
                _workflowUiCoordinator = null;
                _weighingTaskGuiService.SetSampleChangerWorkflowUiCoordinator(null);
            }

            switch (_currentMethodType)
            {
                case MethodType.GeneralWeighing:
                    TaskParametersViewModel = new TaskParametersGeneralWeighingViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreGeneralWeighing;
                    break;
                case MethodType.SimpleFormulation:
                    TaskParametersViewModel = new TaskParametersSimpleFormulationViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreSimpleFormulation;
                    break;
                case MethodType.PieceCounting:
                    TaskParametersViewModel = new TaskParametersPieceCountingViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMorePieceCounting;
                    break;
                case MethodType.IntervalWeighing:
                    TaskParametersViewModel = new TaskParametersIntervalWeighingViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreIntervalWeighing;                    
                    break;
                case MethodType.Titration:
                    TaskParametersViewModel = new TaskParametersTitrationViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreTitration;
                    break;
                case MethodType.DensityDetermination:
                    TaskParametersViewModel = new TaskParametersDensityDeterminationViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreDensityDetermination;
                    break;
                // Automated dosing and solution also get an initialized sample changer state view
                // model and a workflow coordinator. The coordinator is subscribed to and
                // registered with the GUI service so it can be torn down on the next rebuild.
                case MethodType.AutomatedDosing:
                {
                    TaskParametersViewModel = new TaskParametersAutomatedDosingViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreAutomatedDosing;

                    SampleChangerStateViewModel = new SampleChangerStateViewModel(
                        _weighingTaskApplicationFacade, _guiWorker, _localization);
                    SampleChangerStateViewModel.Initialize();

                    _workflowUiCoordinator = new AutomatedDosingWorkflowUiCoordinator(
                        _weighingTaskApplicationFacade,
                        _guiWorker,
                        NavigationRoot,
                        ScopeKey,
                        base.Context.Key,
                        _processStateVisualizerFactory,
                        _messageBoxGuiService,
                        _localization,
                        _adjustmentGuiService);

                    _workflowUiCoordinator.PropertyChanged += OnWorkflowPropertyChanged;
                    _weighingTaskGuiService.SetSampleChangerWorkflowUiCoordinator(_workflowUiCoordinator);
                    break;
                }
                case MethodType.Solution:
                {
                    // Unlike the other parameter view models, the solution parameters also take
                    // the picker service.
                    TaskParametersViewModel = new TaskParametersSolutionViewModel(
                        _weighingTaskApplicationFacade, _pickerService, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreSolution;

                    SampleChangerStateViewModel = new SampleChangerStateViewModel(
                        _weighingTaskApplicationFacade, _guiWorker, _localization);
                    SampleChangerStateViewModel.Initialize();

                    _workflowUiCoordinator = new SolutionWorkflowUiCoordinator(
                        _weighingTaskApplicationFacade,
                        _guiWorker,
                        NavigationRoot,
                        ScopeKey,
                        base.Context.Key,
                        _processStateVisualizerFactory,
                        _messageBoxGuiService,
                        _localization,
                        _adjustmentGuiService);

                    _workflowUiCoordinator.PropertyChanged += OnWorkflowPropertyChanged;
                    _weighingTaskGuiService.SetSampleChangerWorkflowUiCoordinator(_workflowUiCoordinator);
                    break;
                }
                case MethodType.Sqc:
                    TaskParametersViewModel = new TaskParametersSqcWeighingViewModel(
                        _weighingTaskApplicationFacade, _localization);
                    _moreParametersContentViewKey = ViewKeys.TaskParametersMoreSqcWeighing;
                    break;
                // `_currentMethodType` was just copied from `_currentMethod.MethodType`, so the
                // message reports the same unhandled value.
                default:
                    throw new InvalidOperationException("Unknown method type: " + _currentMethod.MethodType);
            }
        }

        /// <summary>
        /// Any property change on the workflow coordinator, whichever property it is, re-evaluates
        /// the available actions through `ExecuteOnUiThread`.
        /// </summary>
        private void OnWorkflowPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            ExecuteOnUiThread("OnWorkflowPropertyChanged", UpdateAvailableActions);
        }
        #endregion internal methods
    }
}
