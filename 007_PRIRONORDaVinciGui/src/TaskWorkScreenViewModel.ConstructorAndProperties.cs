/*
 * Builds the view model for the task work screen: the constructor takes the service dependencies,
 * creates one RelayCommand per Handle… method, seeds the work-action bookkeeping and registers
 * four text validators for target weight and tolerances, each run under ServiceLock. It also
 * subscribes to balance settings so that a date-format change rebuilds the nested views while a
 * method is loaded. The rest are bindable properties: nested view models whose setters dispose the
 * instance they replace, target-weight input state that shows "---" for a calculated target, and
 * flags and column strings for work actions and command enablement. Every setter compares with the
 * stored value first, so PropertyChanged fires only on a real change.
 */
#region Namespace setup
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Screens.Methods;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using System.Threading.Tasks;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents the ViewModel of the task work screen.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class TaskWorkScreenViewModel : NavigatableViewModel, ICurrentCustomUnitProvider
    {
        /// <summary>
        /// Wires the screen together once: each dependency is checked and stored, commands and
        /// collections are created, validators are registered, and the balance settings
        /// subscription is made last. Context and navigation root go straight to the base
        /// constructor without the ThrowIfNull check applied to the other services.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public TaskWorkScreenViewModel(
            IContext context,
            INavigationRoot navigationRoot,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IWeighingItemWorkflowGuiService weighingItemWorkflowGuiService,
            IMessageBoxGuiService messageBoxGuiService,
            IWeightUnitOrderComparerFactory weightUnitOrderComparerFactory,
            IProcessStateVisualizerFactory processStateVisualizerFactory,
            IPickerService pickerService,
            ILocalization localization,
            IDosingHeadPurgeService dosingHeadPurgeService,
            IDosingJobListExecutor dosingJobListExecutor,
            IManageDosingHeadDataGuiService manageDosingHeadDataGuiService,
            IAdjustmentGuiService adjustmentGuiService)
        : base(TypeDescriptor, context, navigationRoot)
        {
            // Each service passes through ParameterHelper.ThrowIfNull before it is stored, so
            // every later use of these fields reads the value handed in here.
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, nameof(weighingTaskApplicationFacade));
            _weighingItemWorkflowGuiService = ParameterHelper.ThrowIfNull(weighingItemWorkflowGuiService, nameof(weighingItemWorkflowGuiService));
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
            _weightUnitOrderComparerFactory = ParameterHelper.ThrowIfNull(weightUnitOrderComparerFactory, nameof(weightUnitOrderComparerFactory));
            _pickerService = ParameterHelper.ThrowIfNull(pickerService, nameof(pickerService));
            _localization = ParameterHelper.ThrowIfNull(localization, nameof(localization));
            _dosingHeadPurgeService = ParameterHelper.ThrowIfNull(dosingHeadPurgeService, nameof(dosingHeadPurgeService));
            _dosingJobListExecutor = ParameterHelper.ThrowIfNull(dosingJobListExecutor, nameof(dosingJobListExecutor));
            _manageDosingHeadDataGuiService = ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, nameof(manageDosingHeadDataGuiService));
            _adjustmentGuiService = ParameterHelper.ThrowIfNull(adjustmentGuiService, nameof(adjustmentGuiService));

            // Create command objects.
            AddResultCommand = new RelayCommand(HandleAddResultCommand);
            // Each command gets only an execute handler; whether an action can be used is
            // published separately through the Are…Enabled and Is…Visible properties below.
            ShowInfoUnitSelectionCommand = new RelayCommand(HandleShowInfoUnitSelectionCommand);
            DisplayWeightCommand = new RelayCommand(HandleDisplayWeightCommand);
            ShowWeightStatusCommand = new RelayCommand(HandleShowWeightStatusCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);
            MoreParametersCommand = new RelayCommand(HandleMoreParametersCommand);
            MoreParametersCancelCommand = new RelayCommand(HandleMoreParametersCancelCommand);
            MoreParametersConfirmCommand = new RelayCommand(HandleMoreParametersConfirmCommand);
            CancelTaskCommand = new RelayCommand(HandleCancelTaskCommand);
            ShowTaskSettingsCommand = new RelayCommand(HandleShowTaskSettingsCommand);
            StartDischargeCommand = new RelayCommand(HandleStartDischargeCommand);
            StopDischargeCommand = new RelayCommand(HandleStopDischargeCommand);
            StartDetectStaticChargeCommand = new RelayCommand(HandleStartDetectStaticChargeCommand);
            ViewRfidTagDataCommand = new RelayCommand(HandleViewRfidTagDataCommand);
            CompleteTaskCommand = new RelayCommand(HandleCompleteTaskCommand);
            GoToHomeCommand = new RelayCommand(HandleGoToHomeCommand);
            SetDosingPositionCommand = new RelayCommand(HandleSetDosingHeadPositionCommand);
            FineAdjustDosingPositionCommand = new RelayCommand(HandleFineAdjustDosingHeadPositionCommand);
            ControlSampleChangerCommand = new RelayCommand(HandleControlSampleChangerCommand);
            PurgeLiquidDosingHeadCommand = new RelayCommand(HandlePurgeLiquidDosingHeadCommand);

            // Init work actions
            _availableWorkactions = new List<TaskWorkaction>();
            // The list must exist before these calls, which mark cancelling the task and opening
            // task settings as available from the start, before any method-specific actions are
            // added.
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.CancelTask, true);
            UpdateAvailableWorkactionsDictionary(TaskWorkaction.ShowTaskSettings, true);
            // Starts empty; it is filled later as work actions become visible.
            _visibleWorkactions = new Dictionary<TaskWorkaction, int>();

            // Both unit lists start empty and are exposed read-only through AvailableTargetUnits
            // and AvailableTargetToleranceUnits, so only this class fills them.
            _availableTargetUnits = new ObservableCollection<GridSelectorItemViewModel>();
            _availableTargetToleranceUnits = new ObservableCollection<GridSelectorItemViewModel>();

            // Create validators.
            _processStateVisualizerFactory = ParameterHelper.ThrowIfNull(processStateVisualizerFactory, nameof(processStateVisualizerFactory));

            // The lambda reads TargetWeightViewModel, its unit and CurrentCustomUnitDefinition
            // each time it runs, not at registration, so a unit change made after construction is
            // used by the next validation and the view model need not exist yet here.
            RegisterValidator("TargetWeight",
                (text, intermediate) =>
                {
                    // The lock is held for the SQC check and the parse together and is released
                    // when the using block ends, including when either call throws.
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // The SQC check comes before any parsing, so in an SQC method the input is
                        // refused no matter whether the text would parse.
                        EnsureMethodIsNotSqc("Not allowed to change target weight in SQC.");
                        return GuiValidationHelper.ValidateTargetWeight(text, TargetWeightViewModel.WeightUnit, CurrentCustomUnitDefinition, intermediate);
                    }
                });

            // Registered under a second key with the same SQC check and the same target-weight
            // validation as "TargetWeight", so inputs bound to either key are judged by the same
            // rules.
            RegisterValidator("TargetWeightWithoutUnitChange",
                (text, intermediate) =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        EnsureMethodIsNotSqc("Not allowed to change target weight in SQC.");
                        return GuiValidationHelper.ValidateTargetWeight(text, TargetWeightViewModel.WeightUnit, CurrentCustomUnitDefinition, intermediate);
                    }
                });

            // Same pattern as the target weight, but it validates a tolerance in the lower
            // tolerance input's own unit, which can differ from the target weight's unit.
            RegisterValidator("LowerTargetToleranceValue",
                (text, intermediate) =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        EnsureMethodIsNotSqc("Not allowed to change lower target tolerance value in SQC.");
                        return GuiValidationHelper.ValidateTolerance(text, LowerTargetToleranceViewModel.WeightUnit, CurrentCustomUnitDefinition, intermediate);
                    }
                });

            // Mirrors the lower tolerance validator, using the upper tolerance input's unit and
            // its own SQC message.
            RegisterValidator("UpperTargetToleranceValue",
                (text, intermediate) =>
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        EnsureMethodIsNotSqc("Not allowed to change upper target tolerance value in SQC.");
                        return GuiValidationHelper.ValidateTolerance(text, UpperTargetToleranceViewModel.WeightUnit, CurrentCustomUnitDefinition, intermediate);
                    }
                });

            // Register for balance settings change
            SystemSettings.Balance.PropertyChanged += OnSystemSettingsBalancePropertyChanged;
        }

        /// <summary>
        /// Rebuilds the nested views when the balance date format changes, so values already shown
        /// pick up the new format.
        /// </summary>
        void OnSystemSettingsBalancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DateFormat triggers a rebuild, and only while a method is loaded; other balance
            // settings, or a date-format change with no current method, are ignored here.
            if (e.IsPropertyNotified(nameof(IBalanceSettings.DateFormat))
                        && _currentMethod != null)
            {
                // Going through the setter disposes the current task parameters view model, so the
                // rebuild that follows starts from an empty slot and the old instance is not left
                // live.
                TaskParametersViewModel = null;

                // Called after the reset so the nested views are created again against the new
                // date format.
                CreateNestedViews();
            }
        }

        #region Public Properties

        /// <summary>
        /// The ViewModel of the area showing the weighing.
        /// </summary>
        public WeighingViewModel WeighingViewModel { get; private set; }

        /// <summary>
        /// The ViewModel handling the tolerance profile of devices and weighing results.
        /// </summary>
        public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel { get; private set; }

        /// <summary>
        /// The ViewModel of the area showing the SmartTrac.
        /// </summary>
        public SmartTracViewModel SmartTracViewModel { get; private set; }

        /// <summary>
        /// The ViewModel of the area showing the task parameters.
        /// </summary>
        public TaskParametersViewModel TaskParametersViewModel
        {
            get => _taskParametersViewModel;
            private set
            {
                // Assigning the instance already held returns here; without this check the setter
                // would dispose the live view model and keep the disposed one. Assigning null
                // disposes the current one and leaves the slot empty.
                if (_taskParametersViewModel == value)
                {
                    return;
                }

                // The replaced instance is disposed before the new one is stored, so this property
                // owns whatever it holds.
                _taskParametersViewModel?.Dispose();
                _taskParametersViewModel = value;
                OnPropertyChanged(nameof(TaskParametersViewModel));
            }
        }

        /// <summary>
        /// The ViewModel of the area showing the task info.
        /// </summary>
        public TaskInfoViewModel TaskInfoViewModel
        {
            get => _taskInfoViewModel;
            private set
            {
                // Same ownership rule as TaskParametersViewModel: an equal value is ignored, any
                // other value disposes the previous instance first.
                if (_taskInfoViewModel == value)
                {
                    return;
                }

                _taskInfoViewModel?.Dispose();
                _taskInfoViewModel = value;
                OnPropertyChanged(nameof(TaskInfoViewModel));
            }
        }

        /// <summary>
        /// The ViewModel of the area showing the state of the sample changer. Just one instance is alive during lifetime.
        /// </summary>
        public SampleChangerStateViewModel SampleChangerStateViewModel
        {
            get => _sampleChangerStateViewModel;
            private set
            {
                // Same dispose-on-replace rule, which is what keeps at most one instance alive
                // through this property.
                if (_sampleChangerStateViewModel == value)
                {
                    return;
                }

                _sampleChangerStateViewModel?.Dispose();
                _sampleChangerStateViewModel = value;
                OnPropertyChanged(nameof(SampleChangerStateViewModel));
            }
        }
        #endregion Public Properties


        #region Target Weight Input

        /// <summary>
        /// The available units of the target weight.
        /// </summary>
        public IEnumerable<GridSelectorItemViewModel> AvailableTargetUnits => _availableTargetUnits;

        /// <summary>
        /// The available units of the target weight tolerances.
        /// </summary>
        public IEnumerable<GridSelectorItemViewModel> AvailableTargetToleranceUnits => _availableTargetToleranceUnits;

        /// <summary>
        /// Defines if the method allows target weight input (not in SQC case).
        /// </summary>
        public bool IsWeighingInConfigurationAvailable
        {
            // Like every flag in this class, the setter raises PropertyChanged only when the value
            // actually changes, so repeated updates with the same value cause no rebinding.
            get => _isWeighingInConfigurationAvailable;
            private set
            {
                if (_isWeighingInConfigurationAvailable != value)
                {
                    _isWeighingInConfigurationAvailable = value;
                    OnPropertyChanged(nameof(IsWeighingInConfigurationAvailable));
                }
            }
        }

        /// <summary>
        /// Defines if the target weight is editable.
        /// </summary>
        public bool IsTargetWeightEditable
        {
            get => _isTargetWeightEditable;
            private set
            {
                if (_isTargetWeightEditable != value)
                {
                    _isTargetWeightEditable = value;
                    OnPropertyChanged(nameof(IsTargetWeightEditable));
                }
            }
        }

        /// <summary>
        /// Defines if any tolerance (target weight tolerance, also in qualifications) is editable.
        /// </summary>
        public bool AreTolerancesEditable
        {
            get => _areTolerancesEditable;
            private set
            {
                if (_areTolerancesEditable != value)
                {
                    _areTolerancesEditable = value;
                    OnPropertyChanged(nameof(AreTolerancesEditable));
                }
            }
        }

        /// <summary>
        /// Backing field of IsWeightStatusPressed; it has a public setter so the view can toggle it
        /// directly.
        /// </summary>
        private bool _isWeightStatusPressed;

        /// <summary>
        /// Defines if the weight status info text is shown.
        /// </summary>
        public bool IsWeightStatusPressed
        {
            get { return _isWeightStatusPressed; }
            set
            {
                if (_isWeightStatusPressed != value)
                {
                    _isWeightStatusPressed = value;
                    OnPropertyChanged(nameof(IsWeightStatusPressed));
                }
            }
        }

        /// <summary>
        /// Puts the target weight input back to the display unit of the current weighing result
        /// item, using the current custom unit definition for unit text. When the current item is
        /// not an IWeighingResultItem, nothing changes.
        /// </summary>
        private void ResetTargetUnit()
        {
            // Reading the current item and updating the input happen under one lock, so the item
            // cannot be swapped between the type check and reading its display unit.
            using (new LockScope(ServiceLock.Instance))
            {
                var currentWeighingResultItem = _weighingTaskApplicationFacade.CurrentItem as IWeighingResultItem;
                if (currentWeighingResultItem != null)
                {
                    var weightUnit = currentWeighingResultItem.DisplayUnit;

                    // The converter is installed before InitInputViewModel runs, so the input is
                    // set up with unit text that reflects the current custom unit definition.
                    TargetWeightViewModel.SetWeightUnitStringConverter(new DefaultWeightUnitStringConverter(CurrentCustomUnitDefinition));
                    TargetWeightViewModel.InitInputViewModel(weightUnit);
                    // TargetUnitIndex is computed from the input's unit, so the view is told to
                    // re-read it after the unit has been reset.
                    OnPropertyChanged(nameof(TargetUnitIndex));
                }
            }
        }

        /// <summary>
        /// The ViewModel of the target weight input.
        /// </summary>
        public WeightInputViewModel TargetWeightViewModel { get; private set; }

        /// <summary>
        /// Gets or sets the target weight value to show. The backing property "TargetWeightViewModel.WeightValue" has to be the same, but we sadly cannot use DataContext overriding when using a ValueConverter.
        /// </summary>
        public string TargetWeightValue
        {
            get
            {
                // Reads through to the input view model; this property only changes how an empty
                // value is presented.
                var weightValue = TargetWeightViewModel.WeightValue;

                if (string.IsNullOrEmpty(weightValue))
                {
                    // An empty value shows "---" when the target is calculated and null otherwise.
                    // For example, an empty WeightValue with _isTargetWeightCalculated true yields
                    // "---"; with it false yields null, which leaves room for the prompt.
                    return _isTargetWeightCalculated ? "---" : null;
                }

                return weightValue;
            }
            // Writes go straight to the input view model; the change comes back through
            // OnTargetWeightViewModelPropertyChanged as a TargetWeightValue notification.
            set { TargetWeightViewModel.WeightValue = value; }
        }

        /// <summary>
        /// Returns the target weight unit.
        /// </summary>
        public string TargetWeightUnitSuffix => (_isTargetWeightCalculated && string.IsNullOrEmpty(TargetWeightViewModel.WeightValue))
                        ? string.Empty
                        : TargetWeightViewModel.WeightUnitSuffix;

        /// <summary>
        /// Relays changes of the inner input view model under this class's property names, since
        /// the view binds to TargetWeightValue and TargetWeightUnitSuffix rather than to the inner
        /// properties.
        /// </summary>
        private void OnTargetWeightViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each check is independent, so one event can raise both outer notifications when it
            // names both properties.
            if (e.IsPropertyNotified(nameof(WeightInputViewModel.WeightValue)))
            {
                OnPropertyChanged(nameof(TargetWeightValue));
            }

            if (e.IsPropertyNotified(nameof(WeightInputViewModel.WeightUnitSuffix)))
            {
                OnPropertyChanged(nameof(TargetWeightUnitSuffix));
            }
        }

        /// <summary>
        /// Signals if the target weight is shown as a prompt.
        /// </summary>
        public bool IsTargetWeightPromptShown
        {
            // A calculated target never shows the prompt, whatever the stored flag says; the flag
            // matters only when the target is entered by hand.
            get => !_isTargetWeightCalculated
                   && _isTargetWeightPromptShown;
            set
            {
                // The comparison uses the stored flag, not the getter result, so with a calculated
                // target a change of the flag still raises PropertyChanged although the getter
                // keeps returning false.
                if (_isTargetWeightPromptShown != value)
                {
                    _isTargetWeightPromptShown = value;
                    OnPropertyChanged(nameof(IsTargetWeightPromptShown));
                }
            }
        }

        /// <summary>
        /// Backing field of IsTargetWeightEditing; it is read by the setter before being
        /// overwritten so it can detect the end of editing.
        /// </summary>
        bool _isTargetWeightEditing;

        /// <summary>
        /// Signals if the target weight is currently in edit mode.
        /// </summary>
        public bool IsTargetWeightEditing
        {
            get => _isTargetWeightEditing;
            set
            {
                // Runs only when editing ends, from true to false, with the value left empty; the
                // unit the user may have picked is then dropped and reset to the item's display
                // unit. Starting to edit, or ending with a value entered, keeps the chosen unit.
                if (_isTargetWeightEditing && _isTargetWeightEditing != value && string.IsNullOrEmpty(TargetWeightViewModel.WeightValue))
                {
                    ResetTargetUnit();
                }

                // The reset above runs before the flag flips, so listeners to
                // IsTargetWeightEditing already see the restored unit.
                if (_isTargetWeightEditing != value)
                {
                    _isTargetWeightEditing = value;
                    OnPropertyChanged(nameof(IsTargetWeightEditing));
                    // The visual state is recomputed only when editing actually starts or ends,
                    // after the notification for the flag itself.
                    UpdateTargetWeightVisualState();
                }
            }
        }

        /// <summary>
        /// Backing field of TargetWeightVisualState; only this class sets it.
        /// </summary>
        string _targetWeightVisualState;

        /// <summary>
        /// Defines the target weight visual state
        /// </summary>
        public string TargetWeightVisualState
        {
            get { return _targetWeightVisualState; }
            private set
            {
                if (_targetWeightVisualState != value)
                {
                    _targetWeightVisualState = value;
                    OnPropertyChanged(nameof(TargetWeightVisualState));
                }
            }
        }

        /// <summary>
        /// Represents view model of lower target tolerance.
        /// </summary>
        public WeightInputViewModel LowerTargetToleranceViewModel { get; private set; }

        /// <summary>
        /// Defines if the lower target tolerance is shown as a prompt.
        /// </summary>
        public bool IsLowerTargetTolerancePromptShown
        {
            // Prompt flag for the lower tolerance; unlike the target weight prompt it is not
            // suppressed by any calculated state.
            get => _isLowerTargetTolerancePromptShown;
            set
            {
                if (_isLowerTargetTolerancePromptShown != value)
                {
                    _isLowerTargetTolerancePromptShown = value;
                    OnPropertyChanged(nameof(IsLowerTargetTolerancePromptShown));
                }
            }
        }

        /// <summary>
        /// Backing field of IsLowerTargetToleranceEditing; it has no side effects on unit or visual
        /// state, unlike target weight editing.
        /// </summary>
        private bool _isLowerTargetToleranceEditing;

        /// <summary>
        /// Defines if the user is currently editing the lower target tolerance.
        /// </summary>
        public bool IsLowerTargetToleranceEditing
        {
            get => _isLowerTargetToleranceEditing;
            set
            {
                if (_isLowerTargetToleranceEditing != value)
                {
                    _isLowerTargetToleranceEditing = value;
                    OnPropertyChanged(nameof(IsLowerTargetToleranceEditing));
                }
            }
        }

        /// <summary>
        /// Represents view model of upper target tolerance.
        /// </summary>
        public WeightInputViewModel UpperTargetToleranceViewModel { get; private set; }

        /// <summary>
        /// Defines if the upper target tolerance is shown as a prompt.
        /// </summary>
        public bool IsUpperTargetTolerancePromptShown
        {
            // Prompt flag for the upper tolerance, stored and returned as is.
            get => _isUpperTargetTolerancePromptShown;
            set
            {
                if (_isUpperTargetTolerancePromptShown != value)
                {
                    _isUpperTargetTolerancePromptShown = value;
                    OnPropertyChanged(nameof(IsUpperTargetTolerancePromptShown));
                }
            }
        }

        /// <summary>
        /// Backing field of IsUpperTargetToleranceEditing; like the lower tolerance it only stores
        /// the flag and notifies.
        /// </summary>
        private bool _isUpperTargetToleranceEditing;

        /// <summary>
        /// Defines if the user is currently editing the upper target tolerance.
        /// </summary>
        public bool IsUpperTargetToleranceEditing
        {
            get => _isUpperTargetToleranceEditing;
            set
            {
                if (_isUpperTargetToleranceEditing != value)
                {
                    _isUpperTargetToleranceEditing = value;
                    OnPropertyChanged(nameof(IsUpperTargetToleranceEditing));
                }
            }
        }

        #endregion Target Weight Input


        #region Commands

        /// <summary>
        /// Defines if commands are enabled.
        /// </summary>
        public bool AreCommandsEnabled
        {
            // General switch the view uses to enable command buttons.
            get => _areCommandsEnabled;
            private set
            {
                if (_areCommandsEnabled != value)
                {
                    _areCommandsEnabled = value;
                    OnPropertyChanged(nameof(AreCommandsEnabled));
                    // IsCancelTaskEnabled depends on this flag, so it is re-announced here;
                    // without it the cancel button would keep a stale enabled state after this
                    // flag changes.
                    OnPropertyChanged(nameof(IsCancelTaskEnabled));
                }
            }
        }

        /// <summary>
        /// Defines if commands are enabled and no process is started.
        /// </summary>
        public bool AreCommandsEnabledAndNoProcessStarted
        {
            // A separate stored flag, not derived from AreCommandsEnabled, so whoever sets them
            // must keep the two consistent.
            get => _areCommandsEnabledAndNoProcessStarted;
            private set
            {
                if (_areCommandsEnabledAndNoProcessStarted != value)
                {
                    _areCommandsEnabledAndNoProcessStarted = value;
                    OnPropertyChanged(nameof(AreCommandsEnabledAndNoProcessStarted));
                }
            }
        }

        /// <summary>
        /// Defines if commands are enabled and no process is started and the sample changer is not paused.
        /// </summary>
        public bool AreCommandsEnabledAndNoProcessStartedAndSampleChangerNotPaused
        {
            // Also stored on its own rather than computed from the other flags; it adds the sample
            // changer condition on top of the previous flag.
            get { return _areCommandsEnabledAndNoProcessStartedAndSampleChangerNotPaused; }
            private set
            {
                if (_areCommandsEnabledAndNoProcessStartedAndSampleChangerNotPaused != value)
                {
                    _areCommandsEnabledAndNoProcessStartedAndSampleChangerNotPaused = value;
                    OnPropertyChanged(nameof(AreCommandsEnabledAndNoProcessStartedAndSampleChangerNotPaused));
                }
            }
        }

        /// <summary>
        /// Defines if dosing for samples changer is in progress.
        /// </summary>
        public bool IsSampleChangerDosingInProgress
        {
            // Only this class sets it; the view reads it to reflect sample changer dosing.
            get => _isSampleChangerDosingInProgress;
            private set
            {
                if (_isSampleChangerDosingInProgress != value)
                {
                    _isSampleChangerDosingInProgress = value;
                    OnPropertyChanged(nameof(IsSampleChangerDosingInProgress));
                }
            }
        }

        /// <summary>
        /// Displays the defined display message (no action possible).
        /// </summary>
        public string DisplayMessage
        {
            // Message text and its visibility are set independently, so changing the text does not
            // show it and hiding it does not clear it.
            get { return _displayMessage; }
            set
            {
                if (_displayMessage == value)
                {
                    return;
                }

                _displayMessage = value;
                OnPropertyChanged(nameof(DisplayMessage));
            }
        }

        /// <summary>
        /// Defines display of the message.
        /// </summary>
        public bool IsDisplayMessageShown
        {
            // Public setter, so the view as well as this class can show or hide the message.
            get { return _isDisplayMessageShown; }
            set
            {
                if (_isDisplayMessageShown == value)
                {
                    return;
                }

                _isDisplayMessageShown = value;
                OnPropertyChanged(nameof(IsDisplayMessageShown));
            }
        }

        /// <summary>
        /// Defines if 'Add result' is enabled.
        /// </summary>
        public bool IsAddResultEnabled
        {
            // Enablement of the add result action, kept apart from AreCommandsEnabled.
            get { return _isAddResultEnabled; }
            private set
            {
                if (_isAddResultEnabled == value)
                {
                    return;
                }

                _isAddResultEnabled = value;
                OnPropertyChanged(nameof(IsAddResultEnabled));
            }
        }

        /// <summary>
        /// Defines if 'Cancel task' is visible.
        /// </summary>
        public bool IsCancelTaskWorkactionVisible
        {
            // Each Is…WorkactionVisible flag pairs with a …WorkactionColumn string below; the flag
            // decides whether the action appears, the column string where it is placed.
            get { return _isCancelTaskWorkactionVisible; }
            private set
            {
                if (_isCancelTaskWorkactionVisible == value)
                {
                    return;
                }

                _isCancelTaskWorkactionVisible = value;
                OnPropertyChanged(nameof(IsCancelTaskWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if 'Complete' is enabled.
        /// </summary>
        public bool IsCompleteWorkactionEnabled
        {
            // Unlike its neighbours this flag is about enablement, not visibility: the complete
            // action can be shown but disabled.
            get { return _isCompleteWorkactionEnabled; }
            private set
            {
                if (_isCompleteWorkactionEnabled == value)
                {
                    return;
                }

                _isCompleteWorkactionEnabled = value;
                OnPropertyChanged(nameof(IsCompleteWorkactionEnabled));
            }
        }

        /// <summary>
        /// Defines if 'Task settings' is visible.
        /// </summary>
        public bool IsShowTaskSettingsWorkactionVisible
        {
            get { return _isShowTaskSettingsWorkactionVisible; }
            private set
            {
                if (_isShowTaskSettingsWorkactionVisible == value)
                {
                    return;
                }

                _isShowTaskSettingsWorkactionVisible = value;
                OnPropertyChanged(nameof(IsShowTaskSettingsWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if 'Detect & remove static charge' is visible. Only visible when an electrostatic device is attached.
        /// </summary>
        public bool IsStartDetectStaticChargeWorkactionVisible
        {
            // Visibility of the static charge detection action; the condition that sets it lives
            // outside this setter, which only stores and notifies.
            get { return _isStartDetectStaticChargeWorkactionVisible; }
            private set
            {
                if (_isStartDetectStaticChargeWorkactionVisible == value)
                {
                    return;
                }

                _isStartDetectStaticChargeWorkactionVisible = value;
                OnPropertyChanged(nameof(IsStartDetectStaticChargeWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if 'Start discharge' is visible. Only visible when LevitatorE01 is attached.
        /// </summary>
        public bool IsStartDischargingWorkactionVisible
        {
            // Start and stop discharge have separate flags so the view can show one or both of
            // them.
            get { return _isStartDischargingWorkactionVisible; }
            private set
            {
                if (_isStartDischargingWorkactionVisible == value)
                {
                    return;
                }

                _isStartDischargingWorkactionVisible = value;
                OnPropertyChanged(nameof(IsStartDischargingWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if 'Stop discharge' is visible. Only visible when LevitatorE01 is attached.
        /// </summary>
        public bool IsStopDischargingWorkactionVisible
        {
            get { return _isStopDischargingWorkactionVisible; }
            private set
            {
                if (_isStopDischargingWorkactionVisible == value)
                {
                    return;
                }

                _isStopDischargingWorkactionVisible = value;
                OnPropertyChanged(nameof(IsStopDischargingWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if 'View RFID Tag data' is enabled. Only visible if sample changer is not available.
        /// </summary>
        public bool IsViewRfidTagDataWorkactionVisible
        {
            // Visibility of the RFID tag data action, set only by this class.
            get { return _isViewRfidTagDataWorkactionVisible; }
            private set
            {
                if (_isViewRfidTagDataWorkactionVisible == value)
                {
                    return;
                }

                _isViewRfidTagDataWorkactionVisible = value;
                OnPropertyChanged(nameof(IsViewRfidTagDataWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if go to home chamber door is enabled.
        /// </summary>
        public bool IsGoToHomeWorkactionVisible
        {
            get { return _isGoToHomeWorkactionVisible; }
            private set
            {
                if (_isGoToHomeWorkactionVisible == value)
                {
                    return;
                }

                _isGoToHomeWorkactionVisible = value;
                OnPropertyChanged(nameof(IsGoToHomeWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if dosing head position is setup.
        /// </summary>
        public bool IsSetDosingHeadPositionWorkactionVisible
        {
            // Visibility of the set dosing head position action;
            // IsSetDosingHeadPositionAvailableButNotSet below carries the separate state of the
            // action being offered while no position is set.
            get => _isSetDosingHeadPositionWorkactionVisible;
            private set
            {
                if (_isSetDosingHeadPositionWorkactionVisible == value)
                {
                    return;
                }

                _isSetDosingHeadPositionWorkactionVisible = value;
                OnPropertyChanged(nameof(IsSetDosingHeadPositionWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if dosing head position is available but not set.
        /// </summary>
        public bool IsSetDosingHeadPositionAvailableButNotSet { 
            // Unlike the other flags here its setter is public, so it can be changed from outside
            // this class as well.
            get => _isSetDosingHeadPositionAvailableButNotSet;
            // The early return keeps PropertyChanged from firing when the value does not change.
            set
            {
                if(_isSetDosingHeadPositionAvailableButNotSet == value)
                {
                    return;
                }
                _isSetDosingHeadPositionAvailableButNotSet = value;
                OnPropertyChanged(nameof(IsSetDosingHeadPositionAvailableButNotSet));
            } 
        }


        /// <summary>
        /// Defines if dosing head fine adjust position is available.
        /// </summary>
        public bool IsFineAdjustDosingHeadPositionWorkactionVisible
        {
            // Visibility of the fine adjust action;
            // IsFineAdjustDosingHeadPositionAvailableAndNotSet carries whether it is offered while
            // no fine position is set.
            get { return _isFineAdjustDosingHeadPositionWorkactionVisible; }
            private set
            {
                if (_isFineAdjustDosingHeadPositionWorkactionVisible == value)
                {
                    return;
                }

                _isFineAdjustDosingHeadPositionWorkactionVisible = value;
                OnPropertyChanged(nameof(IsFineAdjustDosingHeadPositionWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if sample changer controls are available.
        /// </summary>
        public bool IsControlSampleChangerWorkactionVisible
        {
            // Visibility of the sample changer control action, set only by this class.
            get { return _isControlSampleChangerWorkactionVisible; }
            private set
            {
                if (_isControlSampleChangerWorkactionVisible == value)
                {
                    return;
                }

                _isControlSampleChangerWorkactionVisible = value;
                OnPropertyChanged(nameof(IsControlSampleChangerWorkactionVisible));
            }
        }

        /// <summary>
        /// Defines if purge liquid dosing head is visible/available.
        /// </summary>
        public bool IsPurgeLiquidDosingHeadWorkactionVisible
        {
            // Visibility of the purge action for a liquid dosing head, set only by this class.
            get { return _isPurgeLiquidDosingHeadWorkactionVisible; }
            private set
            {
                if (_isPurgeLiquidDosingHeadWorkactionVisible == value)
                {
                    return;
                }

                _isPurgeLiquidDosingHeadWorkactionVisible = value;
                OnPropertyChanged(nameof(IsPurgeLiquidDosingHeadWorkactionVisible));
            }
        }

        /// <summary>
        /// Signals that fine adjustment of the dosing head position is available but not yet set;
        /// only this class sets it, and notification fires only on change.
        /// </summary>
        public bool IsFineAdjustDosingHeadPositionAvailableAndNotSet
        {
            get { return _isFineAdjustDosingHeadPositionAvailableAndNotSet; }
            private set
            {
                if (_isFineAdjustDosingHeadPositionAvailableAndNotSet == value)
                {
                    return;
                }

                _isFineAdjustDosingHeadPositionAvailableAndNotSet = value;
                OnPropertyChanged(nameof(IsFineAdjustDosingHeadPositionAvailableAndNotSet));
            }
        }

        /// <summary>
        /// The column 'Cancel task' should be shown in.
        /// </summary>
        public string CancelTaskWorkactionColumn
        {
            // Column strings are stored as given and compared by string equality, so reassigning
            // the same column raises no notification.
            get { return _cancelTaskWorkactionColumn; }
            private set
            {
                if (_cancelTaskWorkactionColumn == value)
                {
                    return;
                }

                _cancelTaskWorkactionColumn = value;
                OnPropertyChanged(nameof(CancelTaskWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'Task settings' is shown in.
        /// </summary>
        public string ShowTaskSettingsWorkactionColumn
        {
            get { return _showTaskSettingsWorkactionColumn; }
            private set
            {
                if (_showTaskSettingsWorkactionColumn == value)
                {
                    return;
                }

                _showTaskSettingsWorkactionColumn = value;
                OnPropertyChanged(nameof(ShowTaskSettingsWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'Detect & remove static charge' is shown in.
        /// </summary>
        public string StartDetectStaticChargeWorkactionColumn
        {
            get { return _startDetectStaticChargeWorkactionColumn; }
            private set
            {
                if (_startDetectStaticChargeWorkactionColumn == value)
                {
                    return;
                }

                _startDetectStaticChargeWorkactionColumn = value;
                OnPropertyChanged(nameof(StartDetectStaticChargeWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'Start discharge' is shown in.
        /// </summary>
        public string StartDischargeWorkactionColumn
        {
            get { return _startDischargeWorkactionColumn; }
            private set
            {
                if (_startDischargeWorkactionColumn == value)
                {
                    return;
                }

                _startDischargeWorkactionColumn = value;
                OnPropertyChanged(nameof(StartDischargeWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'Stop discharge' is shown in.
        /// </summary>
        public string StopDischargeWorkactionColumn
        {
            get { return _stopDischargeWorkactionColumn; }
            private set
            {
                if (_stopDischargeWorkactionColumn == value)
                {
                    return;
                }

                _stopDischargeWorkactionColumn = value;
                OnPropertyChanged(nameof(StopDischargeWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'View RFID Tag data' is shown in.
        /// </summary>
        public string ViewRfidTagDataWorkactionColumn
        {
            get { return _viewRfidTagDataWorkactionColumn; }
            private set
            {
                if (_viewRfidTagDataWorkactionColumn == value)
                {
                    return;
                }

                _viewRfidTagDataWorkactionColumn = value;
                OnPropertyChanged(nameof(ViewRfidTagDataWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'Start go to home chamber door' is shown in.
        /// </summary>
        public string GoToHomeWorkactionColumn
        {
            // Backed by _startGoToHomeWorkactionColumn; the property and field names differ, so
            // search by the field name when tracing writes.
            get { return _startGoToHomeWorkactionColumn; }
            private set
            {
                if (_startGoToHomeWorkactionColumn == value)
                {
                    return;
                }

                _startGoToHomeWorkactionColumn = value;
                OnPropertyChanged(nameof(GoToHomeWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'SetDosingPositionColumn' is shown in.
        /// </summary>
        public string SetDosingPositionWorkactionColumn
        {
            // Column for the set dosing position action, paired with
            // IsSetDosingHeadPositionWorkactionVisible.
            get => _setDosingPositionWorkactionColumn;
            private set
            {
                if (_setDosingPositionWorkactionColumn == value)
                {
                    return;
                }

                _setDosingPositionWorkactionColumn = value;
                OnPropertyChanged(nameof(SetDosingPositionWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'FineAdjustDosingPositionColumn' is shown in.
        /// </summary>
        public string FineAdjustDosingPositionWorkactionColumn
        {
            get { return _fineAdjustDosingPositionWorkactionColumn; }
            private set
            {
                if (_fineAdjustDosingPositionWorkactionColumn == value)
                {
                    return;
                }

                _fineAdjustDosingPositionWorkactionColumn = value;
                OnPropertyChanged(nameof(FineAdjustDosingPositionWorkactionColumn));
            }
        }

        /// <summary>
        /// The column 'ControlSampleChangerColumn' is shown in.
        /// </summary>
        public string ControlSampleChangerWorkactionColumn
        {
            // Column for the sample changer control action, paired with
            // IsControlSampleChangerWorkactionVisible; like all column setters it notifies only on
            // change.
            get { return _controlSampleChangerWorkactionColumn; }
            private set
            {
                if (_controlSampleChangerWorkactionColumn == value)
                {
                    return;
                }

                _controlSampleChangerWorkactionColumn = value;
                OnPropertyChanged(nameof(ControlSampleChangerWorkactionColumn));
            }
        }

        #endregion Commands
    }

}
