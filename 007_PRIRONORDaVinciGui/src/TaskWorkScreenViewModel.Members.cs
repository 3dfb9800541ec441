namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.Gui.GuiServices;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Members of the task work screen that its other pieces call: guards, the work action list,
    /// the visual states and the handlers of the events subscribed in OnEnterContext, which
    /// ReleaseResources detaches again.
    /// </summary>
    public partial class TaskWorkScreenViewModel
    {
        /// <summary>
        /// Position of the target weight unit in the list of available target units, -1 when the
        /// unit is not listed.
        /// </summary>
        public int TargetUnitIndex
        {
            get
            {
                if (_availableTargetUnits == null || TargetWeightViewModel == null)
                {
                    return -1;
                }

                var unitText = WeightUnitStringMapper.GetStringValue(TargetWeightViewModel.WeightUnit);
                for (int index = 0; index < _availableTargetUnits.Count; index++)
                {
                    if (Equals(_availableTargetUnits[index].ItemContent, unitText))
                    {
                        return index;
                    }
                }

                return -1;
            }
        }

        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Runs the action on the GUI worker; calls arriving after the screen was left or
        /// disposed are dropped.
        /// </summary>
        private void ExecuteOnUiThread(string callerName, Action action)
        {
            if (_guiWorker.CheckAccess())
            {
                if (!_disposed)
                {
                    action();
                }

                return;
            }

            _guiWorker.DoTask(() =>
            {
                if (!_disposed && _active)
                {
                    action();
                }
            });
        }

        /// <summary>
        /// Target weight and tolerances of an SQC method are fixed; changing them throws.
        /// </summary>
        private void EnsureMethodIsNotSqc(string message)
        {
            if (_currentMethod != null && _currentMethod.MethodType == MethodType.Sqc)
            {
                throw new InvalidOperationException(message);
            }
        }

        private void UpdateAvailableWorkactionsDictionary(TaskWorkaction workaction, bool isAvailable)
        {
            if (isAvailable)
            {
                if (!_availableWorkactions.Contains(workaction))
                {
                    _availableWorkactions.Add(workaction);
                }
            }
            else
            {
                _availableWorkactions.Remove(workaction);
            }
        }

        /// <summary>
        /// Recomputes which work actions the current method offers and shows them.
        /// </summary>
        private void UpdateAvailableActions()
        {
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.CancelTask, true);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.ShowTaskSettings, true);
            UpdateDischargeCommands();
            UpdateStaticDetectCommands();
            UpdateViewRfidTagDataCommand();
            UpdateDosingHeadCommands();
            UpdateSampleChangerCommand();

            IsCancelTaskWorkactionVisible = _availableWorkactions.Contains(TaskWorkaction.CancelTask);
            IsShowTaskSettingsWorkactionVisible = _availableWorkactions.Contains(TaskWorkaction.ShowTaskSettings);
        }

        private void UpdateDischargeCommands()
        {
            bool isAvailable = _staticChargeAvoidanceGuiService != null && _currentMethod != null;
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.StartDischarge, isAvailable);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.StopDischarge, isAvailable);
            IsStartDischargingWorkactionVisible = isAvailable;
            IsStopDischargingWorkactionVisible = false;
        }

        private void UpdateStaticDetectCommands()
        {
            bool isAvailable = _staticChargeAvoidanceGuiService != null && _currentMethod != null;
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.StartDetectStaticCharge, isAvailable);
            IsStartDetectStaticChargeWorkactionVisible = isAvailable;
        }

        private void UpdateViewRfidTagDataCommand()
        {
            bool isAvailable = _currentMethod != null && _currentMethod.MethodType == MethodType.Titration;
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.ViewRfidTagData, isAvailable);
            IsViewRfidTagDataWorkactionVisible = isAvailable;
        }

        /// <summary>
        /// The dosing head actions belong to the dosing methods; purging also needs a purgeable
        /// head.
        /// </summary>
        private void UpdateDosingHeadCommands()
        {
            bool isDosingMethod = _currentMethod != null
                                  && (_currentMethod.MethodType == MethodType.AutomatedDosing || _currentMethod.MethodType == MethodType.Solution);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.GoToHomeBasePosition, isDosingMethod);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.SetDosingHeadPosition, isDosingMethod);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.FineAdjustDosingHeadPosition, isDosingMethod);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.PurgeLiquidDosingHead, isDosingMethod && _dosingHeadPurgeService.IsPurgingAvailable);
            IsGoToHomeWorkactionVisible = isDosingMethod;
            IsSetDosingHeadPositionWorkactionVisible = isDosingMethod;
            IsFineAdjustDosingHeadPositionWorkactionVisible = isDosingMethod;
            IsPurgeLiquidDosingHeadWorkactionVisible = isDosingMethod && _dosingHeadPurgeService.IsPurgingAvailable;
        }

        private void UpdateSampleChangerCommand()
        {
            bool isAvailable = SampleChangerStateViewModel != null;
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.ControlSampleChanger, isAvailable);
            IsControlSampleChangerWorkactionVisible = isAvailable;
        }

        /// <summary>
        /// The target weight input is "Editing" while edited, "Editable" when it may be changed
        /// and "ReadOnly" otherwise.
        /// </summary>
        private void UpdateTargetWeightVisualState()
        {
            TargetWeightVisualState = IsTargetWeightEditing
                ? "Editing"
                : IsTargetWeightEditable ? "Editable" : "ReadOnly";
        }

        /// <summary>
        /// The instruction area is shown while the item workflow has an instruction.
        /// </summary>
        private void UpdateInstructionVisualState()
        {
            InstructionVisualState = _weighingTaskApplicationFacade.CurrentItemWorkflow != null ? "Shown" : "Hidden";
        }

        private void UpdateDisplayMessage(string displayText)
        {
            DisplayMessage = displayText;
            IsDisplayMessageShown = !string.IsNullOrEmpty(displayText);
        }

        /// <summary>
        /// Takes over target weight and tolerances of the current item. As in ResetTargetUnit, the
        /// converter of the item's custom unit is set before the input takes the item's unit, so a
        /// piece unit is never shown with the custom unit of the task before (none for interval).
        /// </summary>
        private void UpdateItemProperties()
        {
            var item = _weighingTaskApplicationFacade.CurrentItem as BusinessLogic.Methods.Fundamentals.IWeighingResultItem;
            IsWeighingInConfigurationAvailable = item != null;
            if (item == null)
            {
                return;
            }

            TargetWeightViewModel.SetWeightUnitStringConverter(new DefaultWeightUnitStringConverter(item.CustomUnit));
            TargetWeightViewModel.InitInputViewModel(item.DisplayUnit);
            TargetWeightViewModel.Weight = item.TargetWeight;
            LowerTargetToleranceViewModel.Weight = item.LowerTolerance;
            UpperTargetToleranceViewModel.Weight = item.UpperTolerance;
            UpdateTargetWeightVisualState();
        }

        /// <summary>
        /// Shows the important parameters of the current method type in the task work screen.
        /// </summary>
        private void ShowParametersView()
        {
            string viewKey;
            switch (_currentMethodType)
            {
                case MethodType.SimpleFormulation:
                    viewKey = ViewKeys.TaskParametersImportantSimpleFormulation;
                    break;
                case MethodType.PieceCounting:
                    viewKey = ViewKeys.TaskParametersImportantPieceCounting;
                    break;
                case MethodType.IntervalWeighing:
                    viewKey = ViewKeys.TaskParametersImportantIntervalWeighing;
                    break;
                case MethodType.Titration:
                    viewKey = ViewKeys.TaskParametersImportantTitration;
                    break;
                case MethodType.DensityDetermination:
                    viewKey = ViewKeys.TaskParametersImportantDensityDetermination;
                    break;
                case MethodType.AutomatedDosing:
                case MethodType.Solution:
                    viewKey = ViewKeys.TaskParametersImportantDosing;
                    break;
                case MethodType.Sqc:
                    viewKey = ViewKeys.TaskParametersImportantSqcWeighing;
                    break;
                default:
                    viewKey = ViewKeys.TaskParametersImportantGeneralWeighing;
                    break;
            }

            ShowView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Dosing methods show the dosing information beside the parameters.
        /// </summary>
        private void CreateAndShowNestedInfoView()
        {
            switch (_currentMethodType)
            {
                case MethodType.AutomatedDosing:
                    TaskInfoViewModel = new TaskInfoAutomatedDosingViewModel(_guiWorker, _messageBoxGuiService, _weighingTaskApplicationFacade, _manageDosingHeadDataGuiService);
                    ShowView(ViewKeys.TaskInfoDosing, new NavigationTicket());
                    break;
                case MethodType.Solution:
                    TaskInfoViewModel = new TaskInfoSolutionViewModel(_guiWorker, _messageBoxGuiService, _weighingTaskApplicationFacade, _manageDosingHeadDataGuiService);
                    ShowView(ViewKeys.TaskInfoDosing, new NavigationTicket());
                    break;
                default:
                    TaskInfoViewModel = null;
                    break;
            }
        }

        private void ReleaseCurrentMethod()
        {
            if (_currentMethod != null)
            {
                _currentMethod.PropertyChanged -= OnCurrentMethodPropertyChanged;
                _currentMethod = null;
            }
        }

        private void HideOverloadStatusBarIfShown()
        {
            if (_overloadStatusBarId.HasValue)
            {
                StandaloneStatusBarService.Hide(_overloadStatusBarId.Value);
                _overloadStatusBarId = null;
            }
        }

        private void HideUnderloadStatusBarIfShown()
        {
            if (_underloadStatusBarId.HasValue)
            {
                StandaloneStatusBarService.Hide(_underloadStatusBarId.Value);
                _underloadStatusBarId = null;
            }
        }

        private static IStatusBarService StandaloneStatusBarService
        {
            get { return Base.Ioc.ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone"); }
        }

        /// <summary>
        /// Detaches every handler attached in OnEnterContext.
        /// </summary>
        private void ReleaseResources()
        {
            _weightStream.WeightStreamUpdate -= OnWeightStreamUpdate;
            _weighingTaskGuiService.PropertyChanged -= OnWeighingTaskGuiServicePropertyChanged;
            _weighingTaskApplicationFacade.TaskStarted -= OnWeighingTaskApplicationFacadeTaskStarted;
            _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            _weighingTaskApplicationFacade.CurrentTasksPropertyChanged -= OnWeighingTaskApplicationFacadeCurrentTasksPropertyChanged;
            _weighingTaskApplicationFacade.CurrentItemChanged -= OnWeighingTaskApplicationFacadeCurrentItemChanged;
            _weighingTaskApplicationFacade.WorkflowStateChanged -= OnWeighingTaskApplicationFacadeWorkflowStateChanged;
            _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
            _application.BlockStateChanged -= OnApplicationBlockStateChanged;
            _dosingJobListExecutor.ProcessStateChanged -= OnDosingJobListStateChanged;
            if (_display != null)
            {
                _display.PropertyChanged -= OnDisplayPropertyChanged;
            }

            if (_staticChargeAvoidanceGuiService != null)
            {
                _staticChargeAvoidanceGuiService.StaticChargeEnvironmentStateChanged -= OnStaticChargeEnvironmentStateChanged;
            }

            _barcodeGuiService.ProcessBarcode -= OnBarcodeGuiServiceProcessBarcodePropertyChanged;
            _weighingItemWorkflowGuiService.WorkflowStateChanged -= OnWeighingItemWorkflowStateChanged;
            _dosingHeadPurgeService.IsPurgingAvailableChanged -= OnDosingHeadPurgeServiceIsPurgingAvailableChanged;

            if (_weighingStatusSubscriptionId.HasValue)
            {
                Base.Ioc.ServiceLocator.Default.GetInstance<GuiServices.Weighing.IWeighingGuiService>().HideStatus(_weighingStatusSubscriptionId.Value);
                _weighingStatusSubscriptionId = null;
            }

            ReleaseCurrentMethod();
        }

        /// <summary>
        /// A new weight sample may change whether a result can be added.
        /// </summary>
        private void OnWeightStreamUpdate(object sender, EventArgs e)
        {
            ExecuteOnUiThread(nameof(OnWeightStreamUpdate), () => IsAddResultEnabled = _weighingTaskGuiService.IsAddResultEnabled);
        }

        private void OnWeighingTaskGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ExecuteOnUiThread(nameof(OnWeighingTaskGuiServicePropertyChanged), () =>
            {
                IsAddResultEnabled = _weighingTaskGuiService.IsAddResultEnabled;
            });
        }

        private void OnWeighingTaskApplicationFacadeWorkflowStateChanged(object sender, EventArgs e)
        {
            ExecuteOnUiThread(nameof(OnWeighingTaskApplicationFacadeWorkflowStateChanged), () =>
            {
                UpdateInstructionVisualState();
                UpdateAvailableActions();
            });
        }

        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ExecuteOnUiThread(nameof(OnAdjustmentServicePropertyChanged), UpdateAvailableActions);
        }

        private void OnApplicationBlockStateChanged(object sender, EventArgs e)
        {
            ExecuteOnUiThread(nameof(OnApplicationBlockStateChanged), () => IsAddResultEnabled = _weighingTaskGuiService.IsAddResultEnabled);
        }

        private void OnDosingJobListStateChanged(object sender, EventArgs e)
        {
            ExecuteOnUiThread(nameof(OnDosingJobListStateChanged), UpdateAvailableActions);
        }

        private void OnDisplayPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayText" || string.IsNullOrEmpty(e.PropertyName))
            {
                ExecuteOnUiThread(nameof(OnDisplayPropertyChanged), () => UpdateDisplayMessage(_display.DisplayText));
            }
        }

        private void OnStaticChargeEnvironmentStateChanged(object sender, EventArgs e)
        {
            ExecuteOnUiThread(nameof(OnStaticChargeEnvironmentStateChanged), () =>
            {
                UpdateDischargeCommands();
                UpdateStaticDetectCommands();
            });
        }

        /// <summary>
        /// A scanned barcode is taken as the target weight value while that input is edited.
        /// </summary>
        private void OnBarcodeGuiServiceProcessBarcodePropertyChanged(object sender, ProcessBarcodeEventArgs e)
        {
            if (e.IsProcessed || !_active || !IsTargetWeightEditing)
            {
                return;
            }

            TargetWeightValue = e.Barcode;
            e.IsProcessed = true;
        }

        private void OnWeighingItemWorkflowStateChanged(object sender, EventArgs e)
        {
            ExecuteOnUiThread(nameof(OnWeighingItemWorkflowStateChanged), UpdateInstructionVisualState);
        }

        private void OnCurrentMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ExecuteOnUiThread(nameof(OnCurrentMethodPropertyChanged), () =>
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateAvailableActions();
                    UpdateAvailableTargetToleranceUnits();
                }
            });
        }
    }
}
