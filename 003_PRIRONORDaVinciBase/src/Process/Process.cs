namespace PRIRONOR.DaVinci.Base.Process
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.Base.Exceptions;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    /// <summary>
    /// Defines the structure of a process that can be executed on a machine.
    /// </summary>
    /// <typeparam name="TStepIdentifier">Enumeration type of the steps.</typeparam>
    /// <typeparam name="TAbortReason">Enumeration type of the abort reasons.</typeparam>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "The module does not currently contain multiple versions of this type so there should be no clash in any code using this module.")]
    public class Process<TAbortReason, TStepIdentifier> : IProcess<TAbortReason, TStepIdentifier>
        where TAbortReason : struct
        where TStepIdentifier : struct
    {
        /// <summary>
        /// Holds ordered steps.
        /// </summary>
        private readonly StepStore _stepStore;

        /// <summary>
        /// Holds the store of post abort steps.
        /// </summary>
        private readonly StepStore _postAbortStepStore;

        /// <summary>
        /// Holds the reservation handler that reservers the resources that are needed
        /// for the process to execute.
        /// </summary>
        private readonly IResourcesReserver _resourcesReserver;

        /// <summary>
        /// The background worker raising events without causing deadlocks.
        /// </summary>
        private readonly IWorker _backgroundWorker;

        /// <summary>
        /// Gets or sets the current sequence of steps, depending on whether the pre or post abort list is being used.
        /// </summary>
        private StepStore _currentStepStore;

        /// <summary>
        /// Holds the logger to use for this process.
        /// </summary>
        private readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(Process<TAbortReason, TStepIdentifier>));

        /// <summary>
        /// Locks this process.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Holds a list of callbacks that are fired when the process
        /// is canceled.
        /// </summary>
        private readonly IList<Action> _processCancelationFinishedCallbacks = new List<Action>();

        /// <summary>
        /// Indicates whether the process has been canceled.
        /// </summary>
        private bool _processCanceled;

        /// <summary>
        /// Indicates whether the process has been finished.
        /// </summary>
        private bool _processFinished;

        /// <summary>
        /// Gets or sets the current process outcome.
        /// </summary>
        private ProcessOutcome? _processOutcome;

        /// <summary>
        /// Gets or sets the current process execution finished callback.
        /// </summary>
        private Action<ProcessOutcome> _processExecutionFinishedCallback;

        /// <summary>
        /// Holds the state of the past executed steps.
        /// </summary>
        private readonly IList<ExecutedStepState<TStepIdentifier, TAbortReason>> _executedStepsHistory = new List<ExecutedStepState<TStepIdentifier, TAbortReason>>();

        /// <summary>
        /// Holds the exception that occurred in the process.
        /// </summary>
        private Exception _exception;

        /// <summary>
        /// Holds the reason that caused the process to abort.
        /// </summary>
        private TAbortReason? _abortReason;

        /// <summary>
        /// Holds the identifier of the current step when the process aborted or stopped due to an exception.
        /// </summary>
        private TStepIdentifier? _notFinishedStepIdentifier;

        #region Event field

        /// <summary>
        /// Fired when the current step is changed.
        /// </summary>
        private EventHandler currentStepChanged;

        /// <summary>
        /// Fired when the state of the current step is changed.
        /// </summary>
        private EventHandler currentStepsStateChanged;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Process{TAbortReason, TStepIdentifier}" /> class.
        /// </summary>
        /// <param name="processSteps">The steps.</param>
        /// <param name="resourcesReserver">The resources reserver.</param>
        /// <param name="backgroundWorker">The background worker.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "A nested generic is needed to use the native collection interface so the process is not limited regarding the collection type. Adding another generic type parameter only to solve this seems a bit much.")]
        public Process(IList<KeyValuePair<TStepIdentifier, object>> processSteps, IResourcesReserver resourcesReserver, IWorker backgroundWorker)
        {
            // The null checks run before the step store is built, so a failing argument leaves no
            // partly set up process.
            this._resourcesReserver = ParameterHelper.ThrowIfNull(resourcesReserver, "resourcesReserver");
            this._backgroundWorker = ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");

            this._stepStore = new StepStore(ParameterHelper.ThrowIfNull(processSteps, "processSteps"));
            // The run starts in the main list. ExecutePostAbortionStepsOrFinish is the only place
            // that switches it.
            this._currentStepStore = this._stepStore;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Process{TAbortReason, TStepIdentifier}" /> class.
        /// </summary>
        /// <param name="processSteps">The steps to be executed.</param>
        /// <param name="postAbortSteps">The steps to be executed after an abort has occurred.</param>
        /// <param name="resourcesReserver">The resources reserver.</param>
        /// <param name="backgroundWorker">The background worker to avoid deadlocks.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "A nested generic is needed to use the native collection interface so the process is not limited regarding the collection type. Adding another generic type parameter only to solve this seems a bit much.")]
        public Process(IList<KeyValuePair<TStepIdentifier, object>> processSteps, IList<KeyValuePair<TStepIdentifier, object>> postAbortSteps, IResourcesReserver resourcesReserver, IWorker backgroundWorker)
            : this(processSteps, resourcesReserver, backgroundWorker)
        {
            // With this constructor, an abort or cancel runs these steps before the process
            // finishes. Without it, the store stays null and the process finishes at once.
            this._postAbortStepStore = new StepStore(ParameterHelper.ThrowIfNull(postAbortSteps, "postAbortSteps"));
        }

        /// <summary>
        /// Called when the current step changed.
        /// </summary>
        public event EventHandler CurrentStepChanged
        {
            // Synchronized accessors lock on this instance, not on _lock, so adding or removing
            // handlers never waits on process state.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.currentStepChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.currentStepChanged -= value;
            }
        }

        /// <summary>
        /// Called when the current step state changed.
        /// </summary>
        public event EventHandler CurrentStepsStateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.currentStepsStateChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.currentStepsStateChanged -= value;
            }
        }

        /// <summary>
        /// Gets the current step.
        /// </summary>
        public IStep<TAbortReason> CurrentStep
        {
            get
            {
                lock (this._lock)
                {
                    return this._currentStepStore.CurrentStep;
                }
            }
        }

        /// <summary>
        /// Gets the identifier of the step that is being executed.
        /// </summary>
        public TStepIdentifier? CurrentStepIdentifier
        {
            get
            {
                lock (this._lock)
                {
                    return this._currentStepStore.CurrentStepIdentifier;
                }
            }
        }

        /// <summary>
        /// Gets the identifier of the step that was not finished when the process aborted or finished unexpectedly.
        /// </summary>
        public TStepIdentifier? NotFinishedStepIdentifier
        {
            get
            {
                lock (this._lock)
                {
                    return this._notFinishedStepIdentifier;
                }
            }
        }

        /// <summary>
        /// Gets the reason the process was aborted. When the process has not been aborted, <c>null</c> is returned.
        /// </summary>
        public TAbortReason? AbortReason
        {
            get
            {
                lock (this._lock)
                {
                    return this._abortReason;
                }
            }
        }

        /// <summary>
        /// Gets the exception that caused the abort of the process. When the process was not aborted, <c>null</c> is returned.
        /// </summary>
        public Exception Exception
        {
            get
            {
                lock (this._lock)
                {
                    return this._exception;
                }
            }

            private set
            {
                lock (this._lock)
                {
                    this._exception = value;
                }
            }
        }

        /// <summary>
        /// Executes this process, calling the callback when it is finished.
        /// </summary>
        /// <param name="onExecutionFinished">The call back.</param>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            ParameterHelper.ThrowIfNull(onExecutionFinished, "onExecutionFinished");

            bool alreadyExecuted;
            lock (this._lock)
            {
                // A process runs once. A stored callback means Execute has already been called,
                // and _processFinished covers a process that has already ended.
                alreadyExecuted = this._processFinished || this._processExecutionFinishedCallback != null;
            }

            if (alreadyExecuted)
            {
                throw new InvalidOperationException("A process can only be executed once!");
            }

            lock (this._lock)
            {
                // The callback must be stored before reservation starts, because FinishProcess
                // invokes it and may run from inside ReserveResources.
                this._processExecutionFinishedCallback = onExecutionFinished;
            }

            this._resourcesReserver.ReserveResources(reservationResult =>
                reservationResult.Handle(
                    completed =>
                    {
                        // Execute the first step.
                        this.ExecuteNextStepOrFinish();
                    },
                    canceled =>
                    {
                        // Execution has stopped and no resources have been reserved.
                        this.FinishProcessWithOutcome(ProcessOutcome.Canceled);
                    },
                    faulted =>
                    {
                        try
                        {
                            // RethrowException lets the catch filter on the type. Only
                            // SpectraException is turned into an outcome; any other exception
                            // leaves this handler.
                            faulted.RethrowException();
                        }
                        catch (SpectraException exception)
                        {
                            // Callers always see a SpectraOperationRefusedException. Any other
                            // Spectra exception is wrapped as the inner exception.
                            this.Exception = exception as SpectraOperationRefusedException ?? new SpectraOperationRefusedException("Resource reservation has failed.", exception);
                            this.FinishProcessWithOutcome(ProcessOutcome.Exception);
                        }
                    }));
        }

        /// <summary>
        /// Executes the process asynchronously. The return value is the abort reason.
        /// </summary>
        /// <param name="onExecutionFinished">The call back for process execution finished.</param>
        public void ExecuteWithAsyncCallback(AsyncCallback<TAbortReason?> onExecutionFinished)
        {
            this.Execute(processOutcome =>
            {
                switch (processOutcome)
                {
                    case ProcessOutcome.Success:
                    // An abort still completes the async result, with the abort reason as its
                    // value. A success completes it with null, because no reason was set.
                    case ProcessOutcome.Abort:
                        // Notify AsyncCalback of TAbortReason.
                        AsyncResult<TAbortReason?>.NotifyCompleted(onExecutionFinished, this.AbortReason);
                        break;
                    case ProcessOutcome.Canceled:
                        AsyncResult<TAbortReason?>.NotifyCanceled(onExecutionFinished);
                        break;
                    case ProcessOutcome.Exception:
                        AsyncResult<TAbortReason?>.NotifyFaulted(onExecutionFinished, this.Exception);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("processOutcome", StringHelper.Format("Unexpected {0}", processOutcome));
                }
            });
        }

        /// <summary>
        /// Cancels this process asynchronously.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "We do not only want to rethrow the exception but also log it here and then leave it to the caller to handle the exception as it sees fit.")]
        public void Cancel()
        {
            // In some cases Cancel() could be called when the process has already finished.
            lock (this._lock)
            {
                // We return in case a different thread cancels the process because in this case the cancelation operation has already been started.
                // Also, if the process has finished, we do not need to call the cancel on the current step.
                if (this._processCanceled || this._processFinished)
                {
                    return;
                }

                this._processCanceled = true;
            }

            // Nobody waits on this overload, so a failed cancel is only logged.
            this.CancelCurrentStep(this.LogSpectraExceptionIfFailed);
        }

        /// <summary>
        /// Logs SpectraException when AsyncResult has a fault.
        /// </summary>
        /// <param name="canceledResult">Canceled result.</param>
        private void LogSpectraExceptionIfFailed(AsyncResult canceledResult)
        {
            try
            {
                canceledResult.RethrowException();
            }
            catch (SpectraException exception)
            {
                // The identifier is read without the lock, so it is a best-effort value for the
                // log message.
                var errorString = StringHelper.Format("Cancel failed (current step: '{0}').", this._currentStepStore.CurrentStepIdentifier);

                this._logger.Error(errorString, exception);
            }

            return;
        }

        /// <summary>
        /// Cancels this process asynchronously.
        /// </summary>
        /// <param name="onCancelStarted">Fired when the process has started cancelation.</param>
        /// <param name="onCancelFinished">Fired when the process has finished the cancelation.</param>
        public void Cancel(AsyncCallback onCancelStarted, Action onCancelFinished)
        {
            ParameterHelper.ThrowIfNull(onCancelFinished, "onCancelFinished");

            lock (this._lock)
            {
                // A finished process will not call FinishProcess again. Both callbacks are
                // therefore queued here directly, or onCancelFinished would never run.
                if (this._processFinished)
                {
                    this._backgroundWorker.DoTask(() =>
                    {
                        // Nothing to do, we are already finished,
                        AsyncResult.NotifyCompleted(onCancelStarted);
                    });

                    this._backgroundWorker.DoTask(onCancelFinished);

                    return;
                }

                // In some cases Cancel() could be called when the process has already finished.
                if (this._processCanceled)
                {
                    this._backgroundWorker.DoTask(() =>
                    {
                        // Another thread has already started process cancellation.
                        AsyncResult.NotifyCompleted(onCancelStarted);
                    });

                    // Later cancel requests share the running cancelation. Their finish callback
                    // is queued and invoked when FinishProcess runs.
                    this._processCancelationFinishedCallbacks.Add(onCancelFinished);

                    return;
                }

                this._processCanceled = true;

                // The callback is added under the same lock that FinishProcess uses to take its
                // snapshot, so it is either in the snapshot or handled by the finished branch
                // above.
                this._processCancelationFinishedCallbacks.Add(onCancelFinished);
            }

            // Cancelling the step runs outside the lock, because the step may call back into this
            // process synchronously.
            this.CancelCurrentStep(onCancelStarted);
        }

        /// <summary>
        /// Gets the results of the process steps.
        /// </summary>
        /// <param name="resultType">The result type.</param>
        /// <returns>Returns the list of step results.</returns>
        public IEnumerable<object> GetResults(Type resultType)
        {
            var results = new List<object>();

            // Only the main step list is searched. Results from post-abort steps are not returned,
            // and neither are nulls.
            foreach (var step in this._stepStore.Steps)
            {
                var stepResult = step.Value as IStepResult;
                if (stepResult != null)
                {
                    var result = stepResult.GetResult(resultType);
                    if (result != null)
                    {
                        results.Add(result);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Cancels the current step.
        /// </summary>
        /// <param name="onCancelStarted">Called when the cancelation is started.</param>
        private void CancelCurrentStep(AsyncCallback onCancelStarted)
        {
            IStep<TAbortReason> currentStep;
            lock (this._lock)
            {
                // This reads the main store. After the switch to the post-abort steps, its index
                // has been reset and this yields null.
                currentStep = this._stepStore.CurrentStep;
            }

            if (currentStep != null)
            {
                // Now start cancel on the current step.
                try
                {
                    // Cancel the current step.
                    currentStep.Cancel();

                    this._backgroundWorker.DoTask(() =>
                    {
                        // Cancel started, nothing to do.
                        AsyncResult.NotifyCompleted(onCancelStarted);
                    });
                }
                catch (SpectraException spectraException)
                {
                    // A failed cancel is reported to onCancelStarted. The process still waits for
                    // the step to finish on its own.
                    this._backgroundWorker.DoTask(() => AsyncResult.NotifyFaulted(onCancelStarted, spectraException));
                }
            }
            else
            {
                // No ongoing step so done.
                this._backgroundWorker.DoTask(() =>
                {
                    // Nothing to do, we are already finished,
                    AsyncResult.NotifyCompleted(onCancelStarted);
                });
            }
        }

        /// <summary>
        /// Executes the next step or finishes if there is no next.
        /// </summary>
        private void ExecuteNextStepOrFinish()
        {
            var currentStep = this.GetNextStep();
            if (currentStep == null)
            {
                this.FinishProcessWithOutcome(ProcessOutcome.Success);
                return;
            }

            bool isCanceled;
            lock (this._lock)
            {
                isCanceled = this._processCanceled;
            }

            // The cancel flag is checked between steps, so a cancel that arrives while no step is
            // running stops the process before the next step. It is routed through the step
            // handler so that the recovery steps still run.
            if (isCanceled)
            {
                this.HandleStepExecutionFinished(ProcessOutcome.Canceled);
                return;
            }

            this.ExecuteStep(currentStep, this.HandleStepExecutionFinished);
        }

        /// <summary>
        /// Gets the next step.
        /// </summary>
        /// <returns>Returns the next step.</returns>
        private IStep<TAbortReason> GetNextStep()
        {
            IStep<TAbortReason> currentStep;
            lock (this._lock)
            {
                ////step might raise state change before process announce that the step is 
                ////about to start or it's too early to let us subscribe, means that we might no receive notification about state change
                ////that was raised after this step
                ////that  was announced
                var previousStepState = this._currentStepStore.CurrentStep as IStepState;
                if (previousStepState != null)
                {
                    // The handler is detached from the step that just finished, so its later state
                    // changes are no longer reported as the current step's state.
                    previousStepState.StateChanged -= this.OnCurrentStepStateChanged;
                }

                // The history is passed in so that decisions met while advancing can redirect the
                // index before the step is handed back.
                currentStep = this._currentStepStore.GetNextStepOrDefault(this._executedStepsHistory);

                var currentStepState = currentStep as IStepState;
                if (currentStepState != null)
                {
                    // The handler is attached under the lock, before CurrentStepChanged is raised
                    // and before the step runs. A state change raised at the start of the step
                    // therefore still reaches subscribers.
                    currentStepState.StateChanged += this.OnCurrentStepStateChanged;
                }
            }

            // This is raised outside the lock, so a handler that reads CurrentStep or
            // CurrentStepIdentifier cannot deadlock. It is raised even when no step follows, and
            // then those properties report null.
            this.FireCurrentStepChanged();

            return currentStep;
        }

        /// <summary>
        /// Executes the given step.
        /// </summary>
        /// <param name="step">The step to execute.</param>
        /// <param name="handleStepExecutionFinished">The handle step execution finished.</param>
        private void ExecuteStep(IStep<TAbortReason> step, Action<ProcessOutcome> handleStepExecutionFinished)
        {
            try
            {
                // A step may call the handler synchronously, so the whole chain of steps can run
                // on the calling thread.
                step.Execute(handleStepExecutionFinished);
            }
            catch (SpectraException exception)
            {
                // A Spectra exception thrown synchronously by a step skips the history and the
                // recovery steps and ends the process at once.
                this.FinishProcessWithException(exception);
            }
        }

        /// <summary>
        /// Handles the step execution finished callback.
        /// </summary>
        /// <param name="outcome">The outcome of the execution.</param>
        private void HandleStepExecutionFinished(ProcessOutcome outcome)
        {
            // The history must be updated before moving on, so that the decisions evaluated by the
            // next GetNextStep can see this outcome.
            this.AddExecutedStepToHistory(outcome);

            switch (outcome)
            {
                case ProcessOutcome.Success:
                    this.ExecuteNextStepOrFinish();
                    break;
                case ProcessOutcome.Canceled:
                    lock (this._lock)
                    {
                        this._processOutcome = ProcessOutcome.Canceled;

                        // If a step was cancelled, save the indentifier of interupted step.
                        this._notFinishedStepIdentifier = this.CurrentStepIdentifier;
                    }

                    this.ExecutePostAbortionStepsOrFinish();
                    break;
                case ProcessOutcome.Abort:
                    lock (this._lock)
                    {
                        this._processOutcome = ProcessOutcome.Abort;
                        // The reason is read from the step that aborted. Decisions and callers
                        // read it later through AbortReason.
                        this._abortReason = this.CurrentStep.AbortReason;

                        // Save the indentifier of the step which leads to abortion.
                        this._notFinishedStepIdentifier = this.CurrentStepIdentifier;
                    }

                    this.ExecutePostAbortionStepsOrFinish();
                    break;
                case ProcessOutcome.Exception:
                    this.FinishProcessWithException();
                    break;
                default:
                    throw new InvalidOperationException("Unknown process outcome: " + outcome);
            }
        }

        /// <summary>
        /// Saves the executed step for further decisions.
        /// </summary>
        /// <param name="outcome">The outcome with which step finished.</param>
        private void AddExecutedStepToHistory(ProcessOutcome outcome)
        {
            lock (this._lock)
            {
                // Add executed step to executed history for further decisions.
                if (this.CurrentStepIdentifier.HasValue)
                {
                    var executedStep = new ExecutedStepState<TStepIdentifier, TAbortReason>(
                        this.CurrentStepIdentifier.Value,
                        this.CurrentStep,
                        outcome);

                    this._executedStepsHistory.Add(executedStep);
                }
            }
        }

        /// <summary>
        /// Finishes the process with an exception.
        /// </summary>
        private void FinishProcessWithException()
        {
            Exception exception;

            lock (this._lock)
            {
                // The step that reported Exception is expected to expose it here. The process
                // outcome carries whatever the step returns.
                exception = this._currentStepStore.CurrentStep.Exception;
            }

            this.FinishProcessWithException(exception);
        }

        /// <summary>
        /// Finishes the process with an exception.
        /// </summary>
        /// <param name="exception">The exception to finish the process with.</param>
        private void FinishProcessWithException(Exception exception)
        {
            lock (this._lock)
            {
                // Save the stop reason by exception.
                this._processOutcome = ProcessOutcome.Exception;
                this.Exception = exception;
            }

            this.FinishProcess();
        }

        /// <summary>
        /// Finishes the process with the given the outcome.
        /// </summary>
        /// <param name="processOutcome">The outcome with which the process finished.</param>
        private void FinishProcessWithOutcome(ProcessOutcome processOutcome)
        {
            lock (this._lock)
            {
                this._processOutcome = processOutcome;
            }

            this.FinishProcess();
        }

        /// <summary>
        /// Finishes this process. Releases any held resources and fires the corresponding events.
        /// </summary>
        private void FinishProcess()
        {
            Action<ProcessOutcome> processExecutionFinishedCallback;
            List<Action> processCancelationFinishedCallbacks;
            bool wasProcessFinished;
            ProcessOutcome processOutcome;

            lock (this._lock)
            {
                ////step might raise state change before process announce that the step is   
                ////about to start or it's too early to let us subscribe, means that we might no receive notification about state change
                ////that was raised after this step
                ////that  was announced
                var previousStepState = this._currentStepStore.CurrentStep as IStepState;
                if (previousStepState != null)
                {
                    previousStepState.StateChanged -= this.OnCurrentStepStateChanged;
                }

                // Keep the callback.
                processExecutionFinishedCallback = this._processExecutionFinishedCallback;
                // The callback is cleared under the lock, so it is taken once only.
                this._processExecutionFinishedCallback = null;

                wasProcessFinished = this._processFinished;
                // The flag is set inside the lock, but the duplicate check happens after the lock
                // is released, so the state is already marked finished when this throws.
                this._processFinished = true;

                // Create a snapshot of the Stop callbacks.
                processCancelationFinishedCallbacks = new List<Action>(this._processCancelationFinishedCallbacks);

                if (!this._processOutcome.HasValue)
                {
                    // Each path into this method must set _processOutcome first. A successful
                    // post-abort run keeps the Canceled or Abort outcome that was recorded
                    // earlier.
                    throw new InvalidOperationException("Process outcome must have a value when process finished.");
                }

                processOutcome = this._processOutcome.Value;
            }

            if (wasProcessFinished)
            {
                throw new InvalidOperationException("The process must only finish once!");
            }

            // Release any held resources
            this._resourcesReserver.ReleaseReservations();

            // Fire callbacks.
            processExecutionFinishedCallback.Invoke(processOutcome);

            foreach (var processCancelationFinishedCallback in processCancelationFinishedCallbacks)
            {
                // Cancel-finished callbacks run on the worker, after the execution callback, so
                // they cannot deadlock with the thread that finished the process.
                this._backgroundWorker.DoTask(processCancelationFinishedCallback);
            }
        }

        /// <summary>
        /// Executes the post abortion steps or finishes the process.
        /// </summary>
        private void ExecutePostAbortionStepsOrFinish()
        {
            StepStore postAbortionSteps;

            lock (this._lock)
            {
                var previousStepState = this._currentStepStore.CurrentStep as IStepState;
                if (previousStepState != null)
                {
                    previousStepState.StateChanged -= this.OnCurrentStepStateChanged;
                }

                // Decisions in post abortion steps may redirect to steps independent of the original place it was called some other step.
                this._stepStore.ResetStepIndex();

                // Use the post abort steps if any have been configured.
                postAbortionSteps = this._postAbortStepStore;

                if (postAbortionSteps != null)
                {
                    // Replacing the current steps with the post abort equivalents.
                    this._currentStepStore = this._postAbortStepStore;
                }
            }

            if (postAbortionSteps != null)
            {
                this.ExecuteNextPostAbortStepOrFinish();
            }
            else
            {
                // Without recovery steps, the outcome recorded by the caller (Canceled or Abort)
                // is reported as it is.
                this.FinishProcess();
            }
        }

        /// <summary>
        /// Executes the next post abortion step or finishes the process.
        /// </summary>
        private void ExecuteNextPostAbortStepOrFinish()
        {
            var currentStep = this.GetNextStep();
            if (currentStep == null)
            {
                this.FinishProcess();
                return;
            }

            this.ExecuteStep(currentStep, this.HandlePostAbortStepExecutionFinished);
        }

        /// <summary>
        /// Handles the step execution finished callback.
        /// </summary>
        /// <param name="outcome">The outcome of the execution.</param>
        private void HandlePostAbortStepExecutionFinished(ProcessOutcome outcome)
        {
            this.AddExecutedStepToHistory(outcome);

            switch (outcome)
            {
                case ProcessOutcome.Success:
                    this.ExecuteNextPostAbortStepOrFinish();
                    break;
                case ProcessOutcome.Abort:
                    // An abort in a recovery step ends recovery. The outcome recorded for the
                    // first interruption is kept, and its abort reason is not overwritten.
                    this.FinishProcess();
                    break;
                case ProcessOutcome.Exception:
                    this.FinishProcessWithException();
                    break;
                default:
                    // Canceled is not handled here, so a recovery step that reports Canceled ends
                    // up in this branch.
                    throw new InvalidOperationException("Unknown process outcome: " + outcome);
            }
        }

        /// <summary>
        /// Handles the event raised by the current step indicating that its state has changed.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void OnCurrentStepStateChanged(object sender, EventArgs e)
        {
            this.FireCurrentStepsStateChanged();
        }

        /// <summary>
        /// Raises the event that the current step has changed.
        /// </summary>
        private void FireCurrentStepChanged()
        {
            var eventHandler = this.currentStepChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the event that the current step has changed state.
        /// </summary>
        private void FireCurrentStepsStateChanged()
        {
            EventHandler eventHandler = this.currentStepsStateChanged;
            // The delegate is copied to a local first, so a handler removed meanwhile on another
            // thread cannot cause a null call.
            eventHandler.WhenNotNull(h => h(this, EventArgs.Empty));
        }

        /// <summary>
        /// Stores the steps.
        /// </summary>
        private class StepStore
        {
            /// <summary>
            /// Defines the constant for the current state before getting next step.
            /// </summary>
            private const int NoCurrentStepIndex = -1;

            /// <summary>
            /// The list of steps.
            /// </summary>
            private readonly IList<KeyValuePair<TStepIdentifier, object>> _steps;

            /// <summary>
            /// Holds the index of the step being executed.
            /// </summary>
            private int _indexOfCurrentStep;

            /// <summary>
            /// Initializes a new instance of the <see cref="StepStore"/> class.
            /// </summary>
            /// <param name="steps">The steps.</param>
            public StepStore(IList<KeyValuePair<TStepIdentifier, object>> steps)
            {
                this._steps = steps;
                this._indexOfCurrentStep = NoCurrentStepIndex;
            }

            /// <summary>
            /// Gets all steps.
            /// </summary>
            public IList<KeyValuePair<TStepIdentifier, object>> Steps
            {
                // Returns a copy, so callers can enumerate it while a decision moves the index or
                // the process runs on another thread.
                get { return this._steps.ToList(); }
            }

            /// <summary>
            /// Gets the current step.
            /// </summary>
            public IStep<TAbortReason> CurrentStep
            {
                get
                {
                    if (this._indexOfCurrentStep == NoCurrentStepIndex)
                    {
                        return null;
                    }

                    // Every non-decision entry must implement IStep; any other object fails this
                    // cast when it becomes current.
                    return (IStep<TAbortReason>)this._steps[this._indexOfCurrentStep].Value;
                }
            }

            /// <summary>
            /// Gets the step identifier.
            /// </summary>
            public TStepIdentifier? CurrentStepIdentifier
            {
                get
                {
                    if (this._indexOfCurrentStep == NoCurrentStepIndex)
                    {
                        return null;
                    }

                    return this._steps[this._indexOfCurrentStep].Key;
                }
            }

            /// <summary>
            /// Gets the next step or sets it to default if there is no next step.
            /// </summary>
            /// <param name="executedStepsHistory">The executed steps history.</param>
            /// <returns>Returns the next step.</returns>
            public IStep<TAbortReason> GetNextStepOrDefault(IList<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory)
            {
                // Increment the step.
                this._indexOfCurrentStep++;

                // Past the last step, the index goes back to -1 so that CurrentStep and
                // CurrentStepIdentifier report no step instead of reading out of range. With 3
                // steps, the fourth call moves the index from 2 to 3, and 3 >= 3 gives null.
                var isTheEndOfSteps = this._indexOfCurrentStep >= this._steps.Count;
                if (isTheEndOfSteps)
                {
                    this._indexOfCurrentStep = NoCurrentStepIndex;
                    return null;
                }

                this.ExecuteDecisionsIfNecessary(executedStepsHistory);

                return this.CurrentStep;
            }

            /// <summary>
            /// Executes the decisions if there are any.
            /// </summary>
            /// <param name="executedStepsHistory">The list of executed steps.</param>
            private void ExecuteDecisionsIfNecessary(IList<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory)
            {
                var step = this._steps[this._indexOfCurrentStep].Value;
                // A decision is never returned as a step; the loop keeps following decisions until
                // it reaches a step that is not one, or until a decision returns null. Decisions
                // may point backwards in the list, so a step can run more than once, and a chain
                // of decisions that point at one another never leaves this loop.
                while (step is IDecision<TStepIdentifier, TAbortReason>)
                {
                    var decision = (IDecision<TStepIdentifier, TAbortReason>)step;

                    // The decision sees the whole history, including steps from the main list,
                    // when it runs inside the post-abort list, so it can base its choice on how
                    // the process got there.
                    var identifierOfNextStep = decision.NextStep(executedStepsHistory);
                    if (identifierOfNextStep != null)
                    {
                        this._indexOfCurrentStep = this._steps.IndexOf(entry => entry.Key.Equals(identifierOfNextStep));
                        step = this._steps[this._indexOfCurrentStep].Value;
                    }
                    else
                    {
                        // A null target ends the list. CurrentStep then returns null, and the
                        // caller treats that exactly like running past the last step.
                        this._indexOfCurrentStep = NoCurrentStepIndex;
                        step = null;
                    }
                }
            }

            /// <summary>
            /// Resets the current step to the default state.
            /// </summary>
            public void ResetStepIndex()
            {
                this._indexOfCurrentStep = NoCurrentStepIndex;
            }
        }
    }
}
