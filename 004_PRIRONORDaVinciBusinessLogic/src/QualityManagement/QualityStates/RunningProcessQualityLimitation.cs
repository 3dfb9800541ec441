/*
 * Tracks whether a weighing task on a scale, a workflow or a dosing job is running, and turns that
 * into a quality limitation that is met while work runs. The constructor works out the starting
 * state and then subscribes to the state-change events of all three sources. Each handler ignores
 * its event arguments and re-runs Update, which polls all three sources. Update sets IsMet from
 * IsExecuting and picks the status light from IsPaused. It raises OnChanged only when either value
 * really differs, and ReleaseResources removes the three subscriptions.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Quality limitation that is met while a weighing task, a workflow or a dosing job is running.
    /// </summary>
    public class RunningProcessQualityLimitation : BaseQualityLimitation
    {
        #region Fields
        private readonly IWeighingTaskProcessController _weighingTaskProcessController;
        /// <summary>
        /// Its WorkflowState is read only under ServiceLock.Instance, both in IsExecuting and in
        /// IsPaused.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        /// <summary>
        /// Counts only toward IsMet, because IsPaused does not check it, so a dosing job alone
        /// never sets the light to BusyWithActionRequired.
        /// </summary>
        private readonly IDosingJobListExecutor _dosingJobListExecutor;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RunningProcessQualityLimitation" /> class.
        /// </summary>
        /// <param name="weighingTaskProcessController">Weighing task process controller.</param>
        /// <param name="weighingTaskApplicationFacade">Weighing task application facade.</param>
        /// <param name="dosingJobListExecutor">Dosing job process executor.</param>
        public RunningProcessQualityLimitation(IWeighingTaskProcessController weighingTaskProcessController,
                                               IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                               IDosingJobListExecutor dosingJobListExecutor)
        {
            _weighingTaskProcessController = ParameterHelper.ThrowIfNull(weighingTaskProcessController, "weighingTaskProcessController");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _dosingJobListExecutor = ParameterHelper.ThrowIfNull(dosingJobListExecutor, "dosingJobListExecutor");

            // Default light before the first Update, which replaces it only when it finds a paused
            // process.
            StatusLightState = StatusLightState.Busy;

            // Sets the starting IsMet and light from the sources' current state before any event
            // has fired, so a process already running at construction is reflected.
            Update();

            // Subscribed after the first Update, and each handler re-polls every source whatever
            // its event carries.
            _weighingTaskProcessController.ProcessStateChanged += WeighingTaskProcessControllerOnProcessStateChanged;
            _weighingTaskApplicationFacade.WorkflowStateChanged += WeighingTaskApplicationFacadeOnWorkflowStateChanged;
            _dosingJobListExecutor.ProcessStateChanged += DosingJobListExecutorOnProcessStateChanged;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Releases all instances and event handler that are used in this instance.
        /// </summary>
        protected override void ReleaseResources()
        {
            // Removes the same three handlers the constructor added, so the sources stop calling
            // Update on this instance.
            _weighingTaskProcessController.ProcessStateChanged -= WeighingTaskProcessControllerOnProcessStateChanged;
            _weighingTaskApplicationFacade.WorkflowStateChanged -= WeighingTaskApplicationFacadeOnWorkflowStateChanged;
            _dosingJobListExecutor.ProcessStateChanged -= DosingJobListExecutorOnProcessStateChanged;
        }

        private void WeighingTaskProcessControllerOnProcessStateChanged(object sender, WeighingTaskProcessStateChangedEventArgs weighingTaskProcessStateChangedEventArgs)
        {
            Update();
        }

        private void WeighingTaskApplicationFacadeOnWorkflowStateChanged(object sender, Base.Events.StateChangedEventArgs<WorkflowState> stateChangedEventArgs)
        {
            Update();
        }

        private void DosingJobListExecutorOnProcessStateChanged(object sender, System.EventArgs e)
        {
            Update();
        }

        private void Update()
        {
            var somethingChanged = false;
            // Both checks run on every call, even when only one source raised an event, so the
            // result reflects all three sources together.
            var isExecuting = IsExecuting();
            var isPaused = IsPaused();

            if (IsMet != isExecuting)
            {
                IsMet = isExecuting;
                somethingChanged = true;
            }

            // The light depends only on pause, not on IsMet. For example, a paused scale gives
            // isPaused true and BusyWithActionRequired, while a running dosing job alone gives
            // IsMet true with Busy.
            var stateLightState = (isPaused) ? StatusLightState.BusyWithActionRequired : StatusLightState.Busy;
            if (StatusLightState != stateLightState)
            {
                StatusLightState = stateLightState;
                somethingChanged = true;
            }

            // Listeners are told at most once per Update, and not at all when a repeated event
            // leaves both values unchanged.
            if (somethingChanged)
            {
                OnChanged();
            }
        }

        /// <summary>
        /// Determines if a work process is executing.
        /// </summary>
        /// <returns>
        /// True if a work process is executing, otherwise false.
        /// </returns>
        private bool IsExecuting()
        {
            var isAnyScaleExecuting = _weighingTaskProcessController.IsExecuting();
            bool isWorkFlowExecuting;
            // The workflow state is read under the shared service lock, while the scale and dosing
            // checks run outside it.
            using (new LockScope(ServiceLock.Instance))
            {
                // Any workflow process state except NotAvailable counts as executing, Paused
                // included.
                isWorkFlowExecuting = _weighingTaskApplicationFacade.WorkflowState.ProcessState != TaskProcessState.NotAvailable;
            }
            var isDosingJobExecuting = _dosingJobListExecutor.IsProcessRunning;

            var isExecuting = isAnyScaleExecuting || isWorkFlowExecuting || isDosingJobExecuting;
            return isExecuting;
        }

        /// <summary>
        /// Determines if a work process is paused.
        /// </summary>
        /// <returns>
        /// True if a work process is paused, otherwise false.
        /// </returns>
        private bool IsPaused()
        {
            var isAnyScaleExecuting = _weighingTaskProcessController.IsPaused();
            bool isWorkFlowExecuting;
            using (new LockScope(ServiceLock.Instance))
            {
                // Only the Paused workflow state counts here, and the dosing job executor is not
                // asked.
                isWorkFlowExecuting = _weighingTaskApplicationFacade.WorkflowState.ProcessState == TaskProcessState.Paused;
            }

            var isExecuting = isAnyScaleExecuting || isWorkFlowExecuting;
            return isExecuting;
        }
        #endregion
    }
}
