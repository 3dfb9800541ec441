/*
 * Runs a list of dosing jobs one at a time through a Stateless state machine whose state lives in
 * _internalState under _lockObject. StartExecuting suspends the weighing task service, builds a
 * DosingJobQueue and fires Start. From then on, each state's entry action calls the dosing
 * executor or the adjustment services with success and failure callbacks, and those callbacks or
 * the user's Confirm calls fire the next trigger. Each job goes through a vial check, a head check
 * and dosing, with detours to swap the vial or head or to run an internal adjustment. Stopping and
 * failures lead through Cancel and ResetBalance into Finish, which reports the outcome, drops the
 * queue, resumes the weighing task service and returns to Initial.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Accessors;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.HardwareAbstraction;
using PRIRONOR.DaVinci.BusinessLogic.InterventionProcessing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ResultManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Enumerations;
using PRIRONOR.Spectra.BaseFramework;
using log4net;
using Stateless;
using PhysicalValues;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    /// <summary>
    /// The DosingJobListExecutor handles batch processing of <see cref="IDosingJob"/>. 
    /// The <see cref="IDosingJob"/>s are handled one after another in the queue.
    /// </summary>
    public class DosingJobListExecutor : IDosingJobListExecutor, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingJobListExecutor));

        /// <summary>
        /// Guards the queue reference, the machine state, the suspend id and every Fire call; C#
        /// Monitor locks are reentrant, so triggers fired from entry actions on the same thread
        /// nest inside the outer Fire instead of blocking.
        /// </summary>
        private readonly object _lockObject = new object();

        private readonly IWeighingTaskService _weighingTaskService;
        private readonly IDosingJobExecutor _dosingJobExecutor;
        private readonly IAdjustmentLauncher _adjustmentLauncher;
        private readonly IAdjustmentTriggerHandler _adjustmentTriggerHandler;
        private readonly IAdjustmentExecutionStateProvider _adjustmentExecutionStateProvider;
        
        private StateMachine<InternalState, Trigger> _stateMachine;
        /// <summary>
        /// Id returned by TrySuspendExecution; Guid.Empty means there is nothing to resume, which
        /// lets UnRegisterDosingJobQueue resume at most once.
        /// </summary>
        private Guid _weighingTaskServiceSuspendId;
        /// <summary>
        /// Non-null only while a list is registered; IsProcessRunning and the entry actions depend
        /// on it.
        /// </summary>
        private DosingJobQueue _dosingJobQueue;
        /// <summary>
        /// Backing store for the state machine through StateGetter and StateSetter, which is why
        /// RegisterDosingJobQueue can reset it to Initial directly.
        /// </summary>
        private volatile InternalState _internalState;
        /// <summary>
        /// Set at the start of Dispose so that FireTrigger drops any callback arriving afterwards.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Access to dosing job queue with lock
        /// </summary>
        private DosingJobQueue DosingJobList
        {
            // Returns a snapshot of the reference; callers copy it into a local before
            // null-checking because UnRegisterDosingJobQueue can set the field to null between two
            // reads.
            get 
            {
                DosingJobQueue retVal;
                lock (_lockObject)
                {
                    retVal = _dosingJobQueue;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reserves the single queue slot while TrySuspendExecution runs outside _lockObject, so a
        /// second StartExecuting is refused during that window.
        /// </summary>
        private volatile bool _registering;

        public DosingJobListExecutor(
            IDosingJobExecutor dosingJobExecutor,
            IWeighingTaskService weighingTaskService,
            IAdjustmentLauncher adjustmentLauncher,
            IAdjustmentTriggerHandler adjustmentTriggerHandler,
            IAdjustmentExecutionStateProvider adjustmentExecutionStateProvider)
        {
            _weighingTaskService = weighingTaskService.ThrowIfNull("weighingTaskService");
            _dosingJobExecutor = dosingJobExecutor.ThrowIfNull("dosingJobExecutor");
            _adjustmentLauncher = adjustmentLauncher.ThrowIfNull("adjustmentLauncher");
            _adjustmentTriggerHandler = adjustmentTriggerHandler.ThrowIfNull("adjustmentTriggerHandler");
            _adjustmentExecutionStateProvider = adjustmentExecutionStateProvider.ThrowIfNull("adjustmentExecutionStateProvider");

            // The machine is configured once and reused by every run, each run starting from the
            // Initial state set during registration.
            CreateStateMachine();
        }

        // events

        public event EventHandler<DosingJobListExecutionEventArgs> DosingJobListExecutionEvent;

        /// <summary>
        /// Raised synchronously whenever a queue is registered or unregistered, that is, whenever
        /// IsProcessRunning changes.
        /// </summary>
        public event EventHandler ProcessStateChanged;

        // properties

        public bool IsProcessRunning
        {
            // True from registration until FinishJobList unregisters the queue, so it stays true
            // through Cancel, ResetBalance and the reporting in Finish.
            get { return this.DosingJobList != null; }
        }

        // public interface

        /// <summary>
        /// Start executing all the <see cref="IDosingJob"/>s in the list.
        /// </summary>
        /// <param name="dosingJobList"><see cref="IDosingJob"/>s to execute sequently.</param>
        public void StartExecuting(IEnumerable<IDosingJob> dosingJobList)
        {
            Logger.Info("Start executing dosing job list.");
            // Registration comes first because it can throw before any trigger fires, and because
            // StartStateSelector reads the new queue when Start is handled.
            RegisterDosingJobQueue(dosingJobList);
            FireTrigger(Trigger.Start);
        }

        /// <summary>
        /// Stop executing all further weighings.
        /// </summary>
        public void StopExecuting()
        {
            Logger.Info("Stop executing.");
            // In any Execution substate this leads to Cancel; Initial, Cancel, ResetBalance and
            // Finish ignore it, so repeated calls change nothing.
            FireTrigger(Trigger.CancelExecution);
        }

        /// <summary>
        /// Each Confirm call is accepted only in the state that asked for it; at any other moment
        /// HandleUnhandledTriggerAction treats it as a refused interaction.
        /// </summary>
        public void ConfirmVialPlaced(string vialName)
        {
            Logger.InfoFormat("Confirm vial placed: '{0}'", vialName);
            // The vial name is stored before the trigger so the PlaceVial guards validate the vial
            // just placed; with no registered list UpdateVial throws and no trigger fires.
            UpdateVial(vialName);
            FireTrigger(Trigger.VialPlacedConfirmed);
        }

        public void ConfirmVialRemoved()
        {
            Logger.Info("Confirm vial removed.");
            // Clearing the name makes HasVial false, which later ChangeVial and
            // HandlePendingAdjustment decisions rely on.
            UpdateVial(null);
            FireTrigger(Trigger.VialRemovedConfirmed);
        }

        public void ConfirmDosingHeadPlaced()
        {
            Logger.Info("Confirm dosing head placed.");
            // Head details are not taken from the user; this trigger leads back to CheckVial, and
            // CheckHead then reads the head info from the executor again.
            FireTrigger(Trigger.DosingHeadPlacedConfirmed);
        }

        public void ConfirmDosingHeadRemoved()
        {
            Logger.Info("Confirm dosing head removed.");
            FireTrigger(Trigger.DosingHeadRemovedConfirmed);
        }

        // IDisposable

        /// <summary>
        /// Resets the executor.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Only the first explicit call acts. _disposed is set before the queue is unregistered so
        /// FireTrigger ignores callbacks raised during teardown, and UnRegisterDosingJobQueue then
        /// skips ProcessStateChanged.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if(disposing)
                {
                    _disposed = true;
                    // Resumes the weighing task service if it is still suspended; after that the
                    // executor is disposed and the machine is dropped.
                    UnRegisterDosingJobQueue();
                    UnRegisterJobExecutor();
                    _stateMachine = null;
                }
            }
        }

        // state machine

        private enum InternalState
        {
            /// <summary>
            /// Initial is the idle state between runs; Execution is a superstate whose Cancel,
            /// Error and LiftOrDoorError transitions every working substate inherits.
            /// </summary>
            Initial,
            Execution,
            CheckVial,
            CheckHead,
            Dose,
            HandleRunningAdjustment,
            HandlePendingAdjustment,
            RemoveVialToPerformAdjustment,
            PrepareForAdjustment,
            PerformAdjustment,
            ChangeVial,
            RemoveVial,
            PlaceVial,
            ChangeHead,
            RemoveHead,
            PlaceHead,
            /// <summary>
            /// Cancel, ResetBalance and Finish sit outside Execution, so the shutdown path does not
            /// inherit its cancel and error exits.
            /// </summary>
            Cancel,
            ResetBalance,
            Finish
        }

        private enum Trigger
        {
            /// <summary>
            /// Triggers come from public calls (Start, CancelExecution and the Confirm triggers),
            /// from executor and adjustment callbacks, and from entry actions that decide a branch
            /// at once.
            /// </summary>
            Start,
            DoorOpened,
            LiftMovedToHome,
            VialValid,
            VialInvalid,
            HeadValid,
            HeadInvalid,
            PreparedForAdjustment,
            AdjustmentPerformed,
            VialPlacedConfirmed,
            VialRemovedConfirmed,
            DosingHeadPlacedConfirmed,
            DosingHeadRemovedConfirmed,
            DosingHeadRecoverableError,
            NoVialDetected,
            CancelExecution,
            Cancelled,
            Error,
            LiftOrDoorError,
            BalanceReset,
            Finished
        }

        private void CreateStateMachine()
        {
            // The getter/setter constructor keeps the state in _internalState under _lockObject
            // rather than inside the Stateless object.
            _stateMachine = new StateMachine<InternalState, Trigger>(StateGetter, StateSetter);

            // A trigger with no transition in the current state, typically a Confirm call at the
            // wrong moment, becomes an AbortedDueToRefusedInteraction failure instead of an
            // exception.
            _stateMachine.OnUnhandledTrigger(HandleUnhandledTriggerAction);

            // When idle, a stop request is ignored, an Error (for example from a refused
            // interaction) just re-enters Initial, and Start picks the first step through
            // StartStateSelector.
            _stateMachine.Configure(InternalState.Initial)
                .Ignore(Trigger.CancelExecution)
                .PermitReentry(Trigger.Error)
                .PermitDynamic(Trigger.Start, StartStateSelector);

            // Shared exits for every working state: ordinary errors go through Cancel and the
            // balance reset, while lift or door errors go straight to Finish.
            _stateMachine.Configure(InternalState.Execution)
                .Permit(Trigger.CancelExecution, InternalState.Cancel)
                .Permit(Trigger.Error, InternalState.Cancel)
                .Permit(Trigger.LiftOrDoorError, InternalState.Finish);
            
            // Entered when an adjustment is already running; it leaves only on
            // AdjustmentPerformed, which HandleRunningAdjustment or OnAdjustmentStateChanged fires
            // once the adjustment is no longer executing.
            _stateMachine.Configure(InternalState.HandleRunningAdjustment)
                .SubstateOf(InternalState.Execution)
                .OnEntry(HandleRunningAdjustment)
                .PermitDynamic(Trigger.AdjustmentPerformed, StartStateSelector);
            
            // A due internal adjustment needs the vial out first. With a vial present the door is
            // opened and the user is asked to remove it; otherwise VialRemovedConfirmed is fired
            // at once to go straight to preparation.
            _stateMachine.Configure(InternalState.HandlePendingAdjustment)
                .SubstateOf(InternalState.Execution)
                .OnEntry(HandlePendingAdjustment)
                .Permit(Trigger.DoorOpened, InternalState.RemoveVialToPerformAdjustment)
                .Permit(Trigger.VialRemovedConfirmed, InternalState.PrepareForAdjustment);

            _stateMachine.Configure(InternalState.RemoveVialToPerformAdjustment)
                .SubstateOf(InternalState.HandlePendingAdjustment)
                .OnEntry(() => RegisterError(new DosingJobError(DosingJobErrorState.AdjustmentPending, string.Empty)))
                .OnEntry(RequestVialRemovement)
                .Permit(Trigger.VialRemovedConfirmed, InternalState.PrepareForAdjustment);

            // The balance is prepared, the adjustment is run, and then StartStateSelector picks
            // the next step; a failed preparation or adjustment ends the run through the error
            // path.
            _stateMachine.Configure(InternalState.PrepareForAdjustment)
                .SubstateOf(InternalState.HandlePendingAdjustment)
                .OnEntry(PrepareForAdjustment)
                .Permit(Trigger.PreparedForAdjustment, InternalState.PerformAdjustment);
            _stateMachine.Configure(InternalState.PerformAdjustment)
                .SubstateOf(InternalState.HandlePendingAdjustment)
                .OnEntry(PerformAdjustment)
                .PermitDynamic(Trigger.AdjustmentPerformed, StartStateSelector);

            // Each job starts with the vial check; a valid vial continues to the head check, and
            // an invalid one leads to a vial swap.
            _stateMachine.Configure(InternalState.CheckVial)
                .SubstateOf(InternalState.Execution)
                .OnEntry(CheckVial)
                .Permit(Trigger.VialInvalid, InternalState.ChangeVial)
                .Permit(Trigger.VialValid, InternalState.CheckHead);

            // The door is opened first, and the guards then split on the recorded vial: for
            // example, CurrentVial "A1" leads to RemoveVial, and an empty name leads straight to
            // PlaceVial.
            _stateMachine.Configure(InternalState.ChangeVial)
                .SubstateOf(InternalState.Execution)
                .OnEntry(OpenDoor)
                .PermitIf(Trigger.DoorOpened, InternalState.RemoveVial, () => this.DosingJobList.HasVial)
                .PermitIf(Trigger.DoorOpened, InternalState.PlaceVial, () => !this.DosingJobList.HasVial);

            _stateMachine.Configure(InternalState.RemoveVial)
                .SubstateOf(InternalState.ChangeVial)
                .OnEntry(RequestVialRemovement)
                .Permit(Trigger.VialRemovedConfirmed, InternalState.PlaceVial);

            // Both guards check the vial just confirmed. A match continues to CheckHead; a
            // mismatch records PlacedVialInvalid and ends the list via ResetBalance and Finish
            // without a retry.
            _stateMachine.Configure(InternalState.PlaceVial)
                .SubstateOf(InternalState.ChangeVial)
                .OnEntry(RequestVialPlacement)
                .PermitIf(Trigger.VialPlacedConfirmed, InternalState.CheckHead, IsVialValid)
                .PermitIf(Trigger.VialPlacedConfirmed, InternalState.ResetBalance, () =>
                {
                    // This guard has a side effect; RegisterError keeps only the first pending
                    // error, so evaluating it more than once overwrites nothing.
                    if(IsVialValid())
                    {
                        return false;
                    }
                    RegisterError(new DosingJobError(DosingJobErrorState.PlacedVialInvalid, string.Empty));
                    return true;
                });

            // A valid head leads to dosing; an invalid one has its validation error stored and
            // leads to a head swap.
            _stateMachine.Configure(InternalState.CheckHead)
                .SubstateOf(InternalState.Execution)
                .OnEntry(CheckHead)
                .Permit(Trigger.HeadInvalid, InternalState.ChangeHead)
                .Permit(Trigger.HeadValid, InternalState.Dose);

            // The lift is homed before any head handling. The guards choose removal when CheckHead
            // registered a head with a non-empty HeadId, and placement otherwise.
            _stateMachine.Configure(InternalState.ChangeHead)
                .SubstateOf(InternalState.Execution)
                .OnEntry(MoveToHome)
                .PermitIf(Trigger.LiftMovedToHome, InternalState.RemoveHead, () => this.DosingJobList.HasDosingHead)
                .PermitIf(Trigger.LiftMovedToHome, InternalState.PlaceHead, () => !this.DosingJobList.HasDosingHead);

            _stateMachine.Configure(InternalState.RemoveHead)
                .SubstateOf(InternalState.ChangeHead)
                .OnEntry(RequestHeadRemovement)
                .Permit(Trigger.DosingHeadRemovedConfirmed, InternalState.PlaceHead);

            // After a new head is placed the machine returns to CheckVial, so both vial and head
            // are validated again before dosing.
            _stateMachine.Configure(InternalState.PlaceHead)
                .SubstateOf(InternalState.ChangeHead)
                .OnEntry(RequestHeadPlacement)
                .Permit(Trigger.DosingHeadPlacedConfirmed, InternalState.CheckVial);

            // NoVialDetected leads to a vial swap for the same job, DosingHeadRecoverableError to
            // a head swap before the next job, and Start, fired after a job finishes, selects the
            // next step.
            _stateMachine.Configure(InternalState.Dose)
                .SubstateOf(InternalState.Execution)
                .OnEntry(Dose)
                .Permit(Trigger.DosingHeadRecoverableError, InternalState.ChangeHead)
                .Permit(Trigger.NoVialDetected, InternalState.ChangeVial)
                .PermitDynamic(Trigger.Start, StartStateSelector);

            // Cancel waits for the executor's cancel callback. An Error while cancelling still
            // resets the balance; a lift or door error skips the reset.
            _stateMachine.Configure(InternalState.Cancel)
                .OnEntry(Cancel)
                .Ignore(Trigger.CancelExecution)
                .Permit(Trigger.Cancelled, InternalState.ResetBalance)
                .Permit(Trigger.Error, InternalState.ResetBalance)
                .Permit(Trigger.LiftOrDoorError, InternalState.Finish);

            // Every run that reaches this state resets the balance, and any outcome, success or
            // failure, then moves to Finish.
            _stateMachine.Configure(InternalState.ResetBalance)
                .OnEntry(ResetBalance)
                .Ignore(Trigger.CancelExecution)
                .Permit(Trigger.Error, InternalState.Finish)
                .Permit(Trigger.LiftOrDoorError, InternalState.Finish)
                .Permit(Trigger.BalanceReset, InternalState.Finish);

            // Finish ignores late failures and stop requests so its reporting runs once; Finished,
            // fired by FinishJobList, returns to Initial.
            _stateMachine.Configure(InternalState.Finish)
                .OnEntry(FinishJobList)
                .Ignore(Trigger.CancelExecution)
                .Ignore(Trigger.Error)
                .Ignore(Trigger.LiftOrDoorError)
                .Permit(Trigger.Finished, InternalState.Initial);
        }

        /// <summary>
        /// Decides where Start and AdjustmentPerformed lead. A running adjustment comes first;
        /// otherwise, with jobs left and the list not cancelled, a due internal adjustment comes
        /// before the next vial check. Example: two jobs queued with no adjustment running or due
        /// gives CheckVial, while an empty or cancelled queue gives ResetBalance.
        /// </summary>
        private InternalState StartStateSelector()
        {
            if (_adjustmentExecutionStateProvider.IsExecuting)
            {
                return InternalState.HandleRunningAdjustment;
            }
            if (this.DosingJobList.HasNextJob)
            {
                if (_adjustmentTriggerHandler.IsInternalAdjustmentDue)
                {
                    return InternalState.HandlePendingAdjustment;
                }
                return InternalState.CheckVial;
            }
            return InternalState.ResetBalance;
        }

        /// <summary>
        /// Every trigger passes through here. Firing under _lockObject serialises callbacks from
        /// different threads, and after Dispose the trigger is silently dropped.
        /// </summary>
        private void FireTrigger(Trigger trigger)
        {
            lock (_lockObject)
            {
                if(!_disposed)
                {
                    _stateMachine.Fire(trigger);
                }
            }
        }
        
        /// <summary>
        /// Example: ConfirmVialPlaced while in Dose has no transition, so the run fails through the
        /// Error path, or through LiftOrDoorError if the error reports one.
        /// </summary>
        private void HandleUnhandledTriggerAction(InternalState internalState, Trigger trigger)
        {
            Logger.InfoFormat("Unhandled Trigger: currentState={0}, trigger={1}",
                internalState,
                trigger);

            DosingJobError dosingJobError = new DosingJobError(DosingJobErrorState.AbortedDueToRefusedInteraction, string.Empty);
            HandleUnrecoverableExecutionFailure(dosingJobError);

        }

        /// <summary>
        /// Stateless calls this for every state query and transition; the reentrant lock means
        /// calls made inside FireTrigger do not block.
        /// </summary>
        private InternalState StateGetter()
        {
            InternalState retVal;

            lock (_lockObject)
            {
                retVal = _internalState;
            }

            return retVal;
        }

        private void StateSetter(InternalState newState)
        {
            lock (_lockObject)
            {
                _internalState = newState;
            }
        }

        /// <summary>
        /// Decides on entry and fires the result right away, so the next transition follows
        /// directly on the one that entered CheckVial.
        /// </summary>
        private void CheckVial()
        {
            if (IsVialValid())
            {
                FireTrigger(Trigger.VialValid);
            }
            else
            {
                FireTrigger(Trigger.VialInvalid);
            }
        }

        /// <summary>
        /// Passes the job at the head of the queue and the vial name recorded by ConfirmVialPlaced
        /// to the static DosingJobExecutor.IsVialValid.
        /// </summary>
        private bool IsVialValid()
        {
            IDosingJob dosingJob = this.DosingJobList.TryGetCurrentJob();
            return DosingJobExecutor.IsVialValid(dosingJob, this.DosingJobList.CurrentVial);
        }
        
        /// <summary>
        /// Shared by ChangeVial and HandlePendingAdjustment, which handle DoorOpened differently; a
        /// failure to open takes the unrecoverable path.
        /// </summary>
        private void OpenDoor()
        {
            _dosingJobExecutor.EnsureDoorsOpen(
                () => FireTrigger(Trigger.DoorOpened), 
                HandleUnrecoverableExecutionFailure);
        }

        private void RequestVialRemovement()
        {
            // Names the vial the user should take out, which is the last one confirmed as placed.
            NotifyUserInteraction(DosingJobListExecutionEventType.RemoveVialRequested, this.DosingJobList.CurrentVial);
        }

        private void RequestVialPlacement()
        {
            IDosingJob dosingJob = this.DosingJobList.TryGetCurrentJob();
            // Names the vial the current job expects.
            NotifyUserInteraction(DosingJobListExecutionEventType.PlaceVialRequested, dosingJob.VialName);
        }
        
        private void CheckHead()
        {
            // The job is captured before the head query so validation uses the job that was
            // current on entry.
            IDosingJob currentJob = this.DosingJobList.TryGetCurrentJob();
            _dosingJobExecutor.EnsureCurrentDosingHeadInfo(
                (dosingHeadInfo) =>
                {
                    // The head is recorded even when it is invalid, so ChangeHead knows a head is
                    // mounted and RequestHeadRemovement can name its substance.
                    this.DosingJobList.RegisterDosingHead(dosingHeadInfo);

                    DosingJobError error = _dosingJobExecutor.ValidateDosingHead(currentJob, dosingHeadInfo);
                    if (error != null)
                    {
                        HandleRecoverableError(error, Trigger.HeadInvalid);
                    }
                    else
                    {
                        FireTrigger(Trigger.HeadValid);
                    }
                },
                HandleUnrecoverableExecutionFailure);
        }

        private void MoveToHome()
        {
            _dosingJobExecutor.EnsureLiftOnHomePosition(
                () => FireTrigger(Trigger.LiftMovedToHome),
                HandleUnrecoverableExecutionFailure);
        }

        private void RequestHeadRemovement()
        {
            // SubstanceName comes from the mounted head and is empty when no head info or
            // substance data is known.
            NotifyUserInteraction(DosingJobListExecutionEventType.RemoveDosingHeadRequested, this.DosingJobList.SubstanceName);
        }

        private void RequestHeadPlacement()
        {
            IDosingJob dosingJob = this.DosingJobList.TryGetCurrentJob();
            // Asks for the head carrying the current job's substance.
            NotifyUserInteraction(DosingJobListExecutionEventType.PlaceDosingHeadRequested, dosingJob.SubstanceName);            
        }

        private void Dose()
        {
            // Dosing uses the head info that CheckHead stored in the queue.
            IDosingJob currentJob = this.DosingJobList.TryGetCurrentJob();
            _dosingJobExecutor.Dose(currentJob, 
                this.DosingJobList.DosingHeadInfo, 
                (dosingResult) => FinishDosingJob(currentJob, dosingResult, null),
                (dosingError) =>
                    {
                        // An error that allows continuing with the current job keeps the job
                        // queued and leads to ChangeVial; any other error finishes the job with
                        // that error.
                        if (dosingError.CanContinueWithCurrentJob())
                        {
                            HandleRecoverableError(dosingError, Trigger.NoVialDetected);
                        }
                        else
                        {
                            FinishDosingJob(currentJob, null, dosingError);
                        }
                    });
        }

        /// <summary>
        /// Runs from dosing callbacks; the queue snapshot may be null if the list was unregistered
        /// in the meantime, and then the result is dropped without an event.
        /// </summary>
        private void FinishDosingJob(IDosingJob dosingJob, DosingProcessResult dosingProcessResult, DosingJobError error)
        {
            DosingJobQueue dosingJobQueue = this.DosingJobList;
            if (dosingJobQueue != null)
            {
                // The job is removed before the result is reported, so HasNextJob below counts
                // only the remaining jobs.
                dosingJobQueue.FinishJob(dosingJob);
                NotifyResult(DosingJobListExecutionEventType.ExecutionOfJobFinished, dosingJob, dosingProcessResult, error);

                if (error != null)
                {
                    // Example: with three jobs, the first fails with an error that allows the next
                    // job; two jobs remain, so DosingHeadRecoverableError leads to ChangeHead. If
                    // it was the last job, Start leads to ResetBalance via StartStateSelector.
                    if (error.CanContinueWithNextJob())
                    {
                        if(dosingJobQueue.HasNextJob)
                        {
                            FireTrigger(Trigger.DosingHeadRecoverableError);
                        }
                        else
                        {
                            FireTrigger(Trigger.Start);
                        }
                    }
                    else
                    {
                        HandleUnrecoverableExecutionFailure(error);
                    }
                }
                else
                {
                    FireTrigger(Trigger.Start);
                }
            }
        }
        
        /// <summary>
        /// Runs on entry, under the lock so it cannot interleave with OnAdjustmentStateChanged. A
        /// completed adjustment is stopped, a running one makes the user wait, and one no longer
        /// executing lets StartStateSelector choose the next step.
        /// </summary>
        private void HandleRunningAdjustment()
        {
            lock (_lockObject)
            {
                if (_adjustmentExecutionStateProvider.IsExecuting)
                {
                    if (_adjustmentExecutionStateProvider.IsExecutingAndCompleted)
                    {
                        StopAdjustment();
                    }
                    else
                    {
                        NotifyUserInteraction(DosingJobListExecutionEventType.WaitForAdjustmentToFinish, string.Empty);
                    }
                }
                else
                {
                    FireTrigger(Trigger.AdjustmentPerformed);
                }
            }
        }

        private void StopAdjustment()
        {
            _adjustmentLauncher.AnswerCancelRequest(false);
            _adjustmentLauncher.StopAdjustment(null);
        }

        private void HandlePendingAdjustment()
        {
            if (_dosingJobQueue.HasVial)
            {
                OpenDoor();
            }
            else
            {
                FireTrigger(Trigger.VialRemovedConfirmed);
            }
        }

        /// <summary>
        /// Subscribed only while a list is registered and acts only in HandleRunningAdjustment.
        /// There it stops a completed adjustment or, once the adjustment has ended, fires
        /// AdjustmentPerformed to resume the list.
        /// </summary>
        private void OnAdjustmentStateChanged(object sender, EventArgs e)
        {
            lock (_lockObject)
            {
                if (_stateMachine.IsInState(InternalState.HandleRunningAdjustment))
                {
                    if (_adjustmentExecutionStateProvider.IsExecuting)
                    {
                        if (_adjustmentExecutionStateProvider.IsExecutingAndCompleted)
                        {
                            StopAdjustment();
                        }
                    }
                    else
                    {
                        FireTrigger(Trigger.AdjustmentPerformed);
                    }
                }
            }
        }

        /// <summary>
        /// Any failure while preparing the balance ends the run.
        /// </summary>
        private void PrepareForAdjustment()
        {
            _dosingJobExecutor.ResetBalanceForAdjustment(() => FireTrigger(Trigger.PreparedForAdjustment),
                (error) => HandleUnrecoverableExecutionFailure(error));
        }

        private void PerformAdjustment()
        {
            NotifyUserInteraction(DosingJobListExecutionEventType.WaitForAdjustmentToFinish, string.Empty);
            _adjustmentLauncher.StartInternalAdjustmentWithLimitedPreconditionCheck(AdjustmentTrigger.Scheduled,
                                                       SuppressUserInteractions.All,
                                                       (adjustmentOutcome) =>
                                                           {
                                                               // Passed and SuccessWithException both count as
                                                               // success; every other outcome fails the run with
                                                               // AdjustmentFailed.
                                                               if (adjustmentOutcome == AdjustmentOutcome.Passed ||
                                                                   adjustmentOutcome == AdjustmentOutcome.SuccessWithException)
                                                               {
                                                                   FireTrigger(Trigger.AdjustmentPerformed);
                                                               }
                                                               else
                                                               {
                                                                   DosingJobError error = new DosingJobError(DosingJobErrorState.AdjustmentFailed, String.Empty);
                                                                   HandleUnrecoverableExecutionFailure(error);
                                                               }
                                                           });
        }

        /// <summary>
        /// Runs on entering Cancel. The IsCancelled flag makes it act once per list and makes
        /// HasNextJob false, so no further job can be picked.
        /// </summary>
        private void Cancel()
        {
            DosingJobQueue dosingJobQueue;
            IDosingJobExecutor dosingJobExecutor;

            lock (_lockObject)
            {
                dosingJobQueue = this.DosingJobList;
                if (dosingJobQueue != null)
                {
                    if (dosingJobQueue.IsCancelled)
                    {
                        // Already cancelling
                        return;
                    }
                    dosingJobQueue.IsCancelled = true;
                }
            }
            
            dosingJobExecutor = _dosingJobExecutor;
            if (dosingJobExecutor != null)
            {
                // The executor reports completion through this callback, which fires Cancelled and
                // moves to ResetBalance.
                dosingJobExecutor.Cancel(() => FireTrigger(Trigger.Cancelled));
            }
        }

        /// <summary>
        /// BalanceReset moves on to Finish; a failure fires Error or LiftOrDoorError, and from this
        /// state both of those also lead to Finish.
        /// </summary>
        private void ResetBalance()
        {
            IDosingJobExecutor dosingJobExecutor;
            dosingJobExecutor = _dosingJobExecutor;
            if (dosingJobExecutor != null)
            {
                dosingJobExecutor.ResetBalance(() => FireTrigger(Trigger.BalanceReset), HandleUnrecoverableExecutionFailure);
            }
        }

        /// <summary>
        /// Reports cancelled or finished depending on IsCancelled, with any error still pending in
        /// the queue. It unregisters before firing Finished, so IsProcessRunning is already false
        /// when Initial is reached.
        /// </summary>
        private void FinishJobList()
        {
            Logger.Info("Finish executing dosing job list.");
            DosingJobQueue dosingJobQueue = this.DosingJobList;
            if (dosingJobQueue != null)
            {
                if (dosingJobQueue.IsCancelled)
                {
                    NotifyFinish(DosingJobListExecutionEventType.ExecutionOfJobListCancelled, dosingJobQueue.Error);
                }
                else
                {
                    NotifyFinish(DosingJobListExecutionEventType.ExecutionOfJobListFinished, dosingJobQueue.Error);
                }
            }
            UnRegisterDosingJobQueue();
            FireTrigger(Trigger.Finished);
        }
        
        /// <summary>
        /// The error is stored first so the next user request raised along the recovery path, such
        /// as the head or vial swap prompt, carries it to the user.
        /// </summary>
        private void HandleRecoverableError(DosingJobError error, Trigger recoverTrigger)
        {
            RegisterError(error);
            FireTrigger(recoverTrigger);
        }

        /// <summary>
        /// Lift or door errors use their own trigger so the machine skips the balance reset and
        /// goes straight to Finish; other errors pass through Cancel and ResetBalance first,
        /// depending on the current state.
        /// </summary>
        private void HandleUnrecoverableExecutionFailure(DosingJobError error)
        {
            Logger.ErrorFormat("Dosing job list execution failure: {0}: {1}", error, error.ErrorDescription);
            RegisterError(error);

            if (error.HasLiftOrDoorError())
            {
                FireTrigger(Trigger.LiftOrDoorError);
            }
            else
            {
                FireTrigger(Trigger.Error);
            }
        }

        private void NotifyUserInteraction(DosingJobListExecutionEventType eventType, string actionItem)
        {
            // user interaction: send the last error and reset for the next error
            DosingJobListExecutionEventArgs dosingJobListExecutionEventArgs = new DosingJobListExecutionEventArgs(eventType, actionItem);

            // Each stored error is reported once, with the first user request after it was
            // registered; clearing it lets RegisterError store the next one.
            DosingJobQueue dosingJobQueue = this.DosingJobList;
            if (dosingJobQueue != null)
            {
                if (dosingJobQueue.Error != null)
                {
                    dosingJobListExecutionEventArgs.Error = dosingJobQueue.Error;
                    dosingJobQueue.Error = null;
                }
            }

            Notify(dosingJobListExecutionEventArgs);
        }

        private void NotifyFinish(DosingJobListExecutionEventType eventType, DosingJobError error)
        {
            DosingJobListExecutionEventArgs eventArgs = new DosingJobListExecutionEventArgs(eventType, error);

            Notify(eventArgs);
        }

        private void NotifyResult(DosingJobListExecutionEventType eventType, IDosingJob dosingJob, DosingProcessResult dosingProcessResult, DosingJobError error)
        {
            // The result is null when the job failed; the error is passed alongside it.
            KeyValuePair<IDosingJob, DosingProcessResult> result = new KeyValuePair<IDosingJob, DosingProcessResult>(dosingJob, dosingProcessResult);
            DosingJobListExecutionEventArgs eventArgs = new DosingJobListExecutionEventArgs(eventType, result, error);
            
            Notify(eventArgs);
        }

        /// <summary>
        /// The handler delegate is read once, and its invocation is handed to
        /// BlUtilities.Task.QueueBackgroundTask instead of calling listeners inline.
        /// </summary>
        private void Notify(DosingJobListExecutionEventArgs eventArgs)
        {
            EventHandler<DosingJobListExecutionEventArgs> notifier = DosingJobListExecutionEvent;
            if (notifier != null)
            {
                BlUtilities.Task.QueueBackgroundTask(() => notifier(this, eventArgs), "DosingJobListExecutor.Notify");
            }
        }

        /// <summary>
        /// Throws SpectraOperationRefusedException when no list is registered, which stops the
        /// Confirm call before its trigger fires.
        /// </summary>
        private void UpdateVial(string vialName)
        {
            DosingJobQueue dosingJobQueue;
            lock (_lockObject)
            { 
                dosingJobQueue = this.DosingJobList;
                if (dosingJobQueue == null)
                {
                    throw new SpectraOperationRefusedException("The DosingJobListExecutor has no pending job list!");
                }
                dosingJobQueue.CurrentVial = vialName;
            }
        }

        /// <summary>
        /// The first error wins: a new error is kept only when none is pending, and
        /// NotifyUserInteraction clears the slot after reporting it.
        /// </summary>
        private void RegisterError(DosingJobError dosingJobError)
        {
            DosingJobQueue dosingJobQueue = this.DosingJobList;
            if(dosingJobQueue != null && dosingJobQueue.Error == null)
            {
                dosingJobQueue.Error = dosingJobError;
            }
        }

        private void UnRegisterJobExecutor()
        {
            IDosingJobExecutor dosingJobExecutor = _dosingJobExecutor;
            if(dosingJobExecutor != null)
            {
                dosingJobExecutor.Dispose();
            }
        }

        /// <summary>
        /// Works in three steps: reserve the slot under _lockObject, suspend the weighing task
        /// service under ServiceLock without holding _lockObject, then commit the queue under
        /// _lockObject. Any refusal throws before the state machine sees a trigger.
        /// </summary>
        private void RegisterDosingJobQueue(IEnumerable<IDosingJob> dosingJobList)
        {
            bool suspended;

            lock (_lockObject)
            {
                if(_dosingJobQueue != null || _registering)
                {
                    throw new SpectraOperationRefusedException("The DosingJobListExecutor has already a pending job list and cannot be started with a new job list!");
                }

                _registering = true;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                try
                {
                    suspended = _weighingTaskService.TrySuspendExecution(out _weighingTaskServiceSuspendId);
                }
                catch (Exception)
                {
                    // Releases the reservation so a later StartExecuting can try again.
                    _registering = false;
                    throw;
                }
            }

            lock (_lockObject)
            {
                _registering = false;

                // On refusal the reservation is already released and no queue exists, so the
                // executor stays idle.
                if (!suspended)
                {
                    throw new SpectraOperationRefusedException("The DosingJobListExecutor cannot be started because the current task cannot be suspended!");
                }

                // Resetting to Initial here lets Start be handled even if the machine was left in
                // another state.
                _internalState = InternalState.Initial;
                _dosingJobQueue = new DosingJobQueue(dosingJobList);

                // register for adjustment state changes
                _adjustmentExecutionStateProvider.AdjustmentInExecutionStateChanged += OnAdjustmentStateChanged;
            }

            // Raised outside _lockObject, once the queue is visible to IsProcessRunning.
            FireProcessStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called from FinishJobList and Dispose; whichever runs second finds the suspend id empty
        /// and does not resume again.
        /// </summary>
        private void UnRegisterDosingJobQueue()
        {
            Guid oldSuspendGuid = Guid.Empty;

            lock (_lockObject)
            {
                _adjustmentExecutionStateProvider.AdjustmentInExecutionStateChanged -= OnAdjustmentStateChanged;

                _dosingJobQueue = null;

                oldSuspendGuid = _weighingTaskServiceSuspendId;
                _weighingTaskServiceSuspendId = Guid.Empty; // prevent event handling from trying to resume again
            }

            if (oldSuspendGuid != Guid.Empty)
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Resumes outside _lockObject, under the same ServiceLock used for suspension.
                    _weighingTaskService.ResumeExecution(oldSuspendGuid);
                }
            }

            lock (_lockObject)
            {
                if (_disposed)
                {
                    return;
                }
            }

            FireProcessStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invokes listeners synchronously on the calling thread, unlike Notify.
        /// </summary>
        private void FireProcessStateChanged(object sender, EventArgs e)
        {
            EventHandler handler = ProcessStateChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        // queue

        /// <summary>
        /// Simple wrapper class around Queue container which also contains a current jn 
        /// for dispensing.
        /// </summary>
        private class DosingJobQueue: Queue<IDosingJob>
        {
            /// <summary>
            /// Holds the jobs still to run, current job first, plus the run's shared context: the
            /// mounted head, the recorded vial, the pending error and the cancel flag.
            /// </summary>
            private volatile bool _isCancelled;

            /// <summary>
            /// Set only through RegisterDosingHead, which CheckHead calls.
            /// </summary>
            public DosingHeadInfo DosingHeadInfo { get; private set; }

            public string SubstanceName
            {
                get 
                {
                    if(this.DosingHeadInfo == null || this.DosingHeadInfo.DosingHeadSubstanceData == null)
                    {
                        return string.Empty;
                    }
                    return this.DosingHeadInfo.DosingHeadSubstanceData.SubstanceName;
                }
            }

            public string CurrentVial { get; set; }

            public DosingJobError Error { get; set; }

            public DosingJobQueue(IEnumerable<IDosingJob> dosingJobList)
                : base(dosingJobList)
            {
                // empty body
            }

            public bool IsCancelled
            {
                get { return _isCancelled; }
                set { _isCancelled = value; }
            }

            public bool HasNextJob
            {
                // Cancelling hides the remaining jobs without removing them.
                get { return this.Count > 0 && !IsCancelled; }
            }

            public bool HasVial
            {
                get { return !string.IsNullOrEmpty(CurrentVial); }
            }

            public bool HasDosingHead
            {
                // A head info with an empty HeadId counts as no head.
                get { return this.DosingHeadInfo != null && this.DosingHeadInfo.HeadId != Guid.Empty; }
            }

            // public interface

            public IDosingJob TryGetCurrentJob()
            {
                // Returns null instead of throwing on an empty queue; the current job stays queued
                // until FinishJob.
                if (this.Count < 1)
                {
                    return null;   
                }
                IDosingJob retVal = Peek();
                return retVal;
            }

            /// <summary>
            /// Example: with queue [A, B], FinishJob(A) removes A and leaves [B], while FinishJob
            /// for a job not in the queue does nothing. The InvalidOperationException is thrown
            /// when the dequeued job is not the one passed in.
            /// </summary>
            public void FinishJob(IDosingJob dosingJob)
            {
                if (Contains(dosingJob))
                {
                    IDosingJob currentJobHandle = Dequeue();
                    if (!ReferenceEquals(dosingJob, currentJobHandle))
                    {
                        throw new InvalidOperationException("Wrong current dosing job!");
                    }
                }
            }

            public void RegisterDosingHead(DosingHeadInfo dosingHeadInfo)
            {
                this.DosingHeadInfo = dosingHeadInfo;
            }
        }
    }
}
