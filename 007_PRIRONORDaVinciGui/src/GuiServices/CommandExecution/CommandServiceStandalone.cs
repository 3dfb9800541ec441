/*
 * Handles hard-key presses in standalone mode. Start must run before Execute, because it fills the
 * service fields the handlers use. It resolves the base dependencies first and then the
 * mode-specific ones through a virtual hook. Execute sends each key through two independent gates.
 * IsExecutionEnabled checks the cancel list, the configured key mode and the command strategy, and
 * then OnExecute dispatches to a virtual per-key handler. IsNotificationEnabled checks only the
 * key mode before OnNotify raises key events. The Tare and Zero handlers report their outcome
 * through OnNotifyCommandTermination, so a Zero or Tare notification is followed by a Successful
 * or Unsuccessful event.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.CommandExecution
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.BusinessLogic.OperationController;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
    using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
    using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
    using Key = PRIRONOR.DaVinci.BusinessLogic.Peripherals.Key;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    ///     default implementation of keypad logic for DaVinci-Standalone.
    /// </summary>
    public class CommandServiceStandalone : ICommandService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommandServiceStandalone));

        /// <summary>
        /// Starts empty, so no key is cancelled until CancelExecution is set. A null value is also
        /// accepted and means no key is cancelled.
        /// </summary>
        private IEnumerable<Key> _cancelExecution = new List<Key>();

        private IKeyConfigurator _keyConfigurator;

        private IKeyEventHandlerService _keyEventHandlerService;

        /// <summary>
        /// Guards the replacement of _cancelExecution in the setter and the membership test in
        /// IsExecutionEnabled, so the test runs against one list rather than one swapped out
        /// midway.
        /// </summary>
        private readonly object _lock = new object();

        private IOperationControllerGuiService _operationControllerGuiService;

        private IWeighingGuiService _weighingGuiService;

        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        private IApplicationGuiService _applicationGuiService;

        private IWeighingTaskGuiService _weighingTaskGuiService;

        private IWeighingItemWorkflowGuiService _weighingItemWorkflowGuiService;

        private ICommandExecutionHandler _commandExecutionHandler;

        private IDosingJobListExecutor _dosingJobListExecutor;

        /// <summary>
        /// Set in ConfigureBaseDependencies and protected so that overriding fly-in handlers, such
        /// as the LabX right fly-in handler, can change the fly-in states.
        /// </summary>
        protected IFlyInGuiService FlyInGuiService { get; private set; }

        /// <summary>
        /// Resolved through the service locator on every read and never stored in a field, so each
        /// permission check asks whatever instance the locator returns at that moment.
        /// </summary>
        private static ICommandExecutionStrategy CommandExecutionStrategy
        {
            get
            {
                return ServiceLocator.Default.GetInstance<ICommandExecutionStrategy>();
            }
        }

        /// <summary>
        /// Read on demand like CommandExecutionStrategy; the standby handlers and the PowerOn
        /// permission check both use it.
        /// </summary>
        private static PRIRONOR.DaVinci.BusinessLogic.Inactivity.IStandbyService StandbyService
        {
            get
            {
                return ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.BusinessLogic.Inactivity.IStandbyService>();
            }
        }

        /// <summary>
        ///     Gets <see cref="IKeyConfigurator" />.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Configurator")]
        protected IKeyConfigurator KeyConfigurator
        {
            get
            {
                return this._keyConfigurator;
            }
        }

        /// <summary>
        ///     Startup routine that configures this instance.
        /// </summary>
        public void Start()
        {
            // Order matters: ConfigureBaseDependencies reads the virtual KeyConfiguratorName, and
            // a subclass's ConfigureSpecificDependencies calls the base version first and then
            // adds its own services.
            this.ConfigureBaseDependencies();
            this.ConfigureSpecificDependencies();
        }

        /// <summary>
        ///     Gets/Sets the cancel execution key list.
        /// </summary>
        public IEnumerable<Key> CancelExecution
        {
            get
            {
                return this._cancelExecution;
            }

            set
            {
                lock (this._lock)
                {
                    this._cancelExecution = value;
                }
            }
        }

        /// <summary>
        ///     Configures base level dependencies.
        /// </summary>
        protected void ConfigureBaseDependencies()
        {
            // Looks up the configurator by name, so the value of the overridden
            // KeyConfiguratorName decides which key modes apply. For example, the LabX subclass
            // yields "KeyConfiguratorLabX".
            this._keyConfigurator = ServiceLocator.Default.GetInstance<IKeyConfigurator>(this.KeyConfiguratorName);
            this.FlyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            this._keyEventHandlerService = ServiceLocator.Default.GetInstance<IKeyEventHandlerService>();
        }

        /// <summary>
        ///     Gets the name of the KeyConfigurator used within the CommandServiceStandalone.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Configurator")]
        protected virtual string KeyConfiguratorName
        {
            get
            {
                return "KeyConfiguratorStandalone";
            }
        }

        /// <summary>
        ///     Configures mode specific dependencies.
        /// </summary>
        protected virtual void ConfigureSpecificDependencies()
        {
            // These fields stay null until Start runs; the Standby, Tare and Zero handlers call
            // ParameterHelper.ThrowIfNull on the service they need before using it.
            this._operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
            this._weighingTaskGuiService = ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>();
            this._weighingItemWorkflowGuiService = ServiceLocator.Default.GetInstance<IWeighingItemWorkflowGuiService>();
            this._weighingGuiService = ServiceLocator.Default.GetInstance<IWeighingGuiService>();
            this._applicationGuiService = ServiceLocator.Default.GetInstance<IApplicationGuiService>();
            this._commandExecutionHandler = ServiceLocator.Default.GetInstance<ICommandExecutionHandler>();
            this._weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            this._dosingJobListExecutor = ServiceLocator.Default.GetInstance<IDosingJobListExecutor>();
        }

        /// <summary>
        ///     Executes a key.
        /// </summary>
        /// <param name="key">The key that should be executed.</param>
        /// <param name="source">The source i.e. front panel or PC.</param>
        public void Execute(Key key, RequestSource source)
        {
            Log.DebugFormat("Execute key {0} from source {1}.", key, source);

            // Execution and notification are decided separately, so a key can be executed,
            // notified, both or neither. With mode NotifyOnly it is only notified. With Normal and
            // a permitting strategy it gets both. With Disabled it gets neither.
            if (this.IsExecutionEnabled(key))
            {
                Log.DebugFormat("Execution for key {0} is enabled. Calling OnExecute.", key);
                this.OnExecute(key, source);
            }

            // Checked after OnExecute has run, so state set by a handler is already visible here.
            // The LabX subclass relies on this: OnHandleAddResult stores whether the add-result
            // handler took the key, and that flag then suppresses the notification.
            if (this.IsNotificationEnabled(key))
            {
                Log.DebugFormat("Notification for key {0} is enabled. Calling OnNotify.", key);
                this.OnNotify(key);
            }
        }

        /// <summary>
        ///     On execution of a hardkey.
        /// </summary>
        /// <param name="key">The Key that should be executed.</param>
        /// <param name="source">The request source i.e. front panel or PC.</param>
        private void OnExecute(Key key, RequestSource source)
        {
            // Any key not listed below throws ArgumentOutOfRangeException. This includes a key
            // that IsExecutionEnabled lets through via its default branch.
            switch (key)
            {
                case Key.TopFlyIn:
                    this.OnHandleTopFlyIn();
                    break;
                case Key.RightFlyIn:
                    this.OnHandleRightFlyIn();
                    break;
                case Key.LeftFlyIn:
                    this.OnHandleLeftFlyIn();
                    break;
                case Key.Standby:
                    this.OnHandleStandby();
                    break;
                case Key.PowerOn:
                    this.OnHandlePowerOn();
                    break;
                case Key.Tare:
                    this.OnHandleTare();
                    break;
                case Key.Zero:
                    this.OnHandleZero();
                    break;
                case Key.Home:
                    this.OnHandleHome();
                    break;
                case Key.DoorLeft:
                case Key.DoorRight:
                case Key.WeighingChamberDoor:
                    this.OnHandleDoor(key, source);
                    break;
                case Key.AltDoor:
                    // AltDoor acts as the weighing chamber door. Like the other door keys, it is
                    // permitted by IsDoorAllowed.
                    this.OnHandleDoor(Key.WeighingChamberDoor, source);
                    break;
                case Key.AddResult:
                    this.OnHandleAddResult();
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("key");
            }
        }

        /// <summary>
        ///     Tests if the key should be notified.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the key should be notified. Otherwise false.</returns>
        protected virtual bool IsNotificationEnabled(Key key)
        {
            // Only the key mode counts here; the cancel list and the strategy checks apply to
            // execution alone.
            var mode = this.KeyConfigurator.GetKeyMode(key);
            return mode == KeyMode.NotifyOnly || mode == KeyMode.Normal;
        }

        /// <summary>
        ///     Tests if the execution should be performed.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the execution should be performed. Otherwise false.</returns>
        protected virtual bool IsExecutionEnabled(Key key)
        {
            // The cancel list is consulted first, so a cancelled key is refused before its mode or
            // strategy is looked at.
            lock (this._lock)
            {
                if (this._cancelExecution != null && this._cancelExecution.Contains(key))
                {
                    Log.DebugFormat("Execution of Key {0} is canceled", key);
                    return false;
                }
            }

            var mode = this.KeyConfigurator.GetKeyMode(key);

            // Both Disabled and NotifyOnly block execution, so a NotifyOnly key can still reach
            // OnNotify while its handler is skipped.
            if (mode == KeyMode.Disabled || mode == KeyMode.NotifyOnly)
            {
                Log.DebugFormat("Execution of key {0} is canceled in keyMode {1}.", key, mode);
                return false;
            }

            switch (key)
            {
                case Key.Standby:
                    return CommandExecutionStrategy.IsManualStandbyAllowed;
                case Key.PowerOn:
                    // PowerOn needs two conditions: manual standby must be allowed, and the device
                    // must already be in standby. For example, with IsStandbyActive false this
                    // returns false even if manual standby is allowed.
                    return CommandExecutionStrategy.IsManualStandbyAllowed && StandbyService.IsStandbyActive;
                case Key.Tare:
                    return CommandExecutionStrategy.IsTareAllowed;
                case Key.Zero:
                    return CommandExecutionStrategy.IsZeroAllowed;
                case Key.Home:
                    return CommandExecutionStrategy.IsHomeAllowed;
                case Key.DoorLeft:
                case Key.DoorRight:
                case Key.WeighingChamberDoor:
                case Key.AltDoor:
                    return CommandExecutionStrategy.IsDoorAllowed;
                case Key.TopFlyIn:
                    return CommandExecutionStrategy.IsTopFlyInAllowed;
                case Key.RightFlyIn:
                    return CommandExecutionStrategy.IsRightFlyInAllowed;
                case Key.LeftFlyIn:
                    return CommandExecutionStrategy.IsLeftFlyInAllowed;
                // Keys without a strategy check, for example AddResult, are always
                // allowed once the key mode permits them.
                default:
                    return true;
            }
        }

        /// <summary>
        ///     On notify event sends as KeyEvent.
        /// </summary>
        /// <param name="key">The key that should be notified.</param>
        protected virtual void OnNotify(Key key)
        {
            // Every notified key raises a Pressed event, whatever its type.
            this._keyEventHandlerService.RaiseKeyEvent(key, KeyEvent.Pressed);

            // Only Zero and Tare also get an Executing event. The matching Successful or
            // Unsuccessful event comes later from OnNotifyCommandTermination, when the weighing
            // service reports completion.
            if (ShouldNotifyCommandExecution(key))
            {
                this._keyEventHandlerService.RaiseZeroTareCommandExecutionEvent(key, CommandExecutionEvent.Executing);
            }
        }

        /// <summary>
        ///     Should the Key execution be notified via <see cref="IKeyEventHandlerService" />.
        /// </summary>
        /// <param name="key">Key executed.</param>
        /// <returns>true if the key execution should be notified, false otherwise.</returns>
        private static bool ShouldNotifyCommandExecution(Key key)
        {
            return key == Key.Zero || key == Key.Tare;
        }

        /// <summary>
        /// Invoked from the Tare and Zero completion callbacks. It rechecks IsNotificationEnabled,
        /// so a key whose mode blocks notification gets no termination event. The LabX subclass
        /// overrides this with an empty body.
        /// </summary>
        protected virtual void OnNotifyCommandTermination(Key key, bool successful)
        {
            if (this.IsNotificationEnabled(key) && ShouldNotifyCommandExecution(key))
            {
                this._keyEventHandlerService.RaiseZeroTareCommandExecutionEvent(
                    key,
                    successful ? CommandExecutionEvent.Successful : CommandExecutionEvent.Unsuccessful);
            }
        }

        /// <summary>
        /// Kbd_F2 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleTopFlyIn()
        {
            // Toggles the top fly-in. When it is hidden, any keyboard is hidden first and the top
            // fly-in is then shown alone; in any other state all fly-ins are hidden.
            if (this.FlyInGuiService.TopFlyInState == FlyInState.Hidden)
            {
                // The argument is true only when the application is not Busy. If HideAnyKeyboard
                // returns false, the method returns and every fly-in keeps its current state.
                if (!ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(
                    ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.Busy))
                {
                    return;
                }

                this.HideAllFlyIns();
                this.FlyInGuiService.TopFlyInState = FlyInState.Shown;
            }
            else
            {
                this.HideAllFlyIns();
            }
        }

        /// <summary>
        /// Kbd_F3 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleRightFlyIn()
        {
            // The right fly-in rests in LowDetail here, not Hidden. A press in LowDetail expands
            // it to HighDetail, and a press in any other state resets it to LowDetail through
            // HideAllFlyIns.
            if (this.FlyInGuiService.RightFlyInState == RightFlyInState.LowDetail)
            {
                if (!ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(
                    ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.Busy))
                {
                    return;
                }

                this.HideAllFlyIns();
                this.FlyInGuiService.RightFlyInState = RightFlyInState.HighDetail;
            }
            else
            {
                this.HideAllFlyIns();
            }
        }

        /// <summary>
        /// Kbd_F4 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleLeftFlyIn()
        {
            if (this.FlyInGuiService.LeftFlyInState == FlyInState.Hidden)
            {
                if (!ServiceLocator.Default.GetInstance<IKeyboardService>().HideAnyKeyboard(
                    ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.Busy))
                {
                    return;
                }

                this.HideAllFlyIns();
                this.FlyInGuiService.LeftFlyInState = FlyInState.Shown;
            }
            else
            {
                this.HideAllFlyIns();
            }
        }

        /// <summary>
        /// Defines the resting layout for standalone mode: top and left Hidden, right in LowDetail.
        /// The LabX subclass has its own version that sets the right fly-in to Hidden.
        /// </summary>
        private void HideAllFlyIns()
        {
            this.FlyInGuiService.TopFlyInState = FlyInState.Hidden;
            this.FlyInGuiService.LeftFlyInState = FlyInState.Hidden;
            this.FlyInGuiService.RightFlyInState = RightFlyInState.LowDetail;
        }

        /// <summary>
        /// Kbd_F5 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleStandby()
        {
            Log.Debug("OnHandleStandby()");
            // Works as a toggle. An active standby is simply left. Otherwise dosing is stopped,
            // running operations are cancelled and standby is entered.
            if (StandbyService.IsStandbyActive)
            {
                Log.Debug("OnHandleStandby() - TriggerStandby(false)");
                StandbyService.TriggerStandby(false);
            }
            else
            {
                // The dosing job list is stopped before the cancel request is queued.
                this._dosingJobListExecutor.StopExecuting();
                Log.Debug("OnHandleStandby() - Cancel running operations.");
                ParameterHelper.ThrowIfNull(this._operationControllerGuiService, "_operantionControllerGuiService");
                // The first callback triggers standby once the cancel request reaches the Dequeued
                // state. The precondition lambda may also trigger it straight away, as described
                // below.
                this._operationControllerGuiService.Cancel(
                    (state, preconditionResult) =>
                        {
                            if (state == RequestState.Dequeued)
                            {
                                Log.Debug("OnHandleStandby() - TriggerStandby(true)");
                                StandbyService.TriggerStandby(true);
                            }
                        },
                    false,
                    () =>
                        {
                            // True when a zero adjustment is in progress, when a routine test,
                            // weighing task or sample changer operation is running, or when user
                            // management is enabled. The null-conditional makes a missing
                            // adjustment count as false. Example: nothing running and user
                            // management off gives false, so standby is triggered at once.
                            var isAdjustmentRunning = ServiceLocator.Default.GetInstance<IAdjustmentService>().AdjustmentInExecution?.AdjustmentType == AdjustmentType.Zero
                                                      || this._operationControllerGuiService.IsOperationRunning<RoutineTestOperation>()
                                                      || this._operationControllerGuiService.IsOperationRunning<WeighingTaskOperation>()
                                                      || this._operationControllerGuiService.IsOperationRunning<SampleChangerProcessOperation>()
                                                      || SystemSettings.Security.UserManagementEnabled;

                            if (!isAdjustmentRunning)
                            {
                                Log.Debug("OnHandleStandby() - TriggerStandby(true) with running operation.");
                                StandbyService.TriggerStandby(true);
                            }

                            // At least the OperationControllerCallback must be executed to prevent blocking other Cancel requests
                            // thus allow to always run into normal callback flow.
                            return PreconditionResult.GetResult(isAdjustmentRunning);
                        },
                    null);
            }
        }

        /// <summary>
        /// Kbd_F6 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandlePowerOn()
        {
            Log.Debug("OnHandlePowerOn()");
            // Leaves standby without further checks; the gating already happened in
            // IsExecutionEnabled, which requires standby to be active and manual standby to be
            // allowed.
            StandbyService.TriggerStandby(false);
        }

        /// <summary>
        /// Kbd_F7 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleTare()
        {
            ParameterHelper.ThrowIfNull(this._weighingGuiService, "_weighingGuiService");
            // The tare result is not handled here. The callback passes the success flag to
            // OnNotifyCommandTermination, which raises Successful or Unsuccessful for Tare when
            // notification is enabled.
            this._weighingGuiService.Tare(success => { this.OnNotifyCommandTermination(Key.Tare, success); });
        }

        /// <summary>
        /// Kbd_F8 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleZero()
        {
            ParameterHelper.ThrowIfNull(this._weighingGuiService, "_weighingGuiService");
            // Same pattern as Tare: the zero outcome reaches listeners only through the completion
            // callback.
            this._weighingGuiService.Zero(success => { this.OnNotifyCommandTermination(Key.Zero, success); });
        }

        /// <summary>
        /// Kbd_F12 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleHome()
        {
            this._applicationGuiService.ResetStandaloneUi(ResetUiTrigger.Home, false);
        }

        /// <summary>
        /// DoorOpen / DoorClose key handler for standalone mode.
        /// </summary>
        /// <param name="key">Key to execute.</param>
        /// <param name="source">Source of request.</param>
        protected virtual void OnHandleDoor(Key key, RequestSource source)
        {
            // Door keys go to the command execution handler together with the original request
            // source. AltDoor arrives here already replaced by WeighingChamberDoor.
            this._commandExecutionHandler.ExecuteCommand(key, source);
        }

        /// <summary>
        /// Kbd_F11 key handler for standalone mode.
        /// </summary>
        protected virtual void OnHandleAddResult()
        {
            this.AddResultOrStartDosing();
        }

        private void AddResultOrStartDosing()
        {
            var sampleChangerWorkflow = this._weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;

            // While a sample changer workflow is current, AddResult does nothing at all.
            if (sampleChangerWorkflow != null)
            {
                return;
            }

            var weighingItemWorkflow = _weighingItemWorkflowGuiService.CurrentWeighingItemWorkflow;
            // A workflow counts as chemical when it is an automated dosing or a solution weighing
            // item workflow.
            var currentWorkflowIsChemicalWorkflow = weighingItemWorkflow is IAutomatedDosingWeighingItemWorkflow || weighingItemWorkflow is ISolutionWeighingItemWorkflow;
            // For an available chemical workflow, the key starts the workflow if possible,
            // otherwise advances it to its next state, and does nothing if neither is possible. In
            // every other case, including an available non-chemical workflow, a result is added to
            // the weighing task.
            if (_weighingItemWorkflowGuiService.IsWorkflowAvailable && currentWorkflowIsChemicalWorkflow)
            {
                if (_weighingItemWorkflowGuiService.IsWorkflowStartPossible)
                {
                    _weighingItemWorkflowGuiService.StartWorkflow();
                }
                else if (_weighingItemWorkflowGuiService.IsGoToNextWorkflowStatePossible)
                {
                    _weighingItemWorkflowGuiService.GoToNextWorkflowState();
                }
            }
            else
            {
                _weighingTaskGuiService.AddResult();
            }
        }
    }
}
