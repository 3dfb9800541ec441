/*
 * Exposes the weighing task service to the application thread as a thin facade: most members pass
 * straight through to the service, usually through an IWeighingTaskServiceBase cast. Event
 * accessors attach handlers directly to the service, so subscribers receive the service's own
 * raises. SetCurrentItem is routed through the business worker, and StartTask and ContinueTask
 * first ask the operation controller to cancel the running operation, calling the service only
 * after that succeeds. The three injected dependencies are fixed at construction, and the lock
 * guards only WorkflowStateChanged subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Services;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods;

/// <summary>
///     Facade interface for accessing methods use cases via application (GUI) thread.
/// </summary>
public class WeighingTaskApplicationFacade: IWeighingTaskApplicationFacade
{
    /// <summary>
    /// Target of almost every member; explicit casts on it pick out the INotifyActivationChanged or
    /// IWeighingTaskServiceBase member being forwarded.
    /// </summary>
    private readonly IWeighingTaskService _weighingTaskService;
    /// <summary>
    /// Used only by StartTask and ContinueTask, which need the current operation cancelled before
    /// the service starts or resumes a task.
    /// </summary>
    private readonly IOperationController _operationController;
    /// <summary>
    /// Worker that runs SetCurrentItem's service call instead of the caller running it directly.
    /// </summary>
    private readonly IWorker              _businessWorker;

    /// <summary>
    /// Private lock object; it serializes only WorkflowStateChanged add and remove through this
    /// facade, not subscriptions made on the service elsewhere.
    /// </summary>
    private readonly object _lock = new();

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="weighingTaskService">Service for method management</param>
    public WeighingTaskApplicationFacade(IWeighingTaskService weighingTaskService,
                                         IOperationController operationController,
                                         IWorker             businessWorker)
    {
        // The value returned by ThrowIfNull is what gets stored, so every later member can
        // dereference these fields without checks.
        _weighingTaskService = weighingTaskService.ThrowIfNull(nameof(weighingTaskService));
        _operationController = operationController.ThrowIfNull(nameof(operationController));
        _businessWorker      = businessWorker.ThrowIfNull(nameof(businessWorker));
    }

    #region IWeighingTaskApplicationService Members

    /// <inheritdoc />
    public event EventHandler ActivationChanged
    {
        // The explicit cast throws InvalidCastException at subscribe time if the injected service
        // does not implement INotifyActivationChanged.
        add => ((INotifyActivationChanged) _weighingTaskService).ActivationChanged += value;
        // Removal only detaches a handler if the same delegate instance was added, because the
        // service, not the facade, holds the invocation list.
        remove => ((INotifyActivationChanged) _weighingTaskService).ActivationChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultReceived
    {
        // Handlers go straight onto the service's event; the facade keeps no copy, so
        // unsubscribing through either the facade or the service has the same effect.
        add => ((IWeighingTaskServiceBase) _weighingTaskService).WorkflowAddResultReceived += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).WorkflowAddResultReceived -= value;
    }

    /// <inheritdoc />
    public event EventHandler<ResultAddedEventArgs> ResultAdded
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).ResultAdded += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).ResultAdded -= value;
    }

    /// <inheritdoc />
    public event EventHandler<ResultDiscardedEventArgs> ResultDiscarded
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).ResultDiscarded += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).ResultDiscarded -= value;
    }

    /// <inheritdoc />
    public event EventHandler<ProgressEventArgs> OutputProgressChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).OutputProgressChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).OutputProgressChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler CurrentItemWorkflowChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentItemWorkflowChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentItemWorkflowChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler CurrentSampleChangerWorkflowChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentSampleChangerWorkflowChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentSampleChangerWorkflowChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler TaskCollectionChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).TaskCollectionChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).TaskCollectionChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler TaskStarted
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).TaskStarted += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).TaskStarted -= value;
    }

    /// <inheritdoc />
    public event EventHandler CurrentTaskChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentTaskChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentTaskChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler<PropertyChangedEventArgs> CurrentTasksPropertyChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentTasksPropertyChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentTasksPropertyChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler CurrentItemChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentItemChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentItemChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler<ItemChangedEventArgs> ItemChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).ItemChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).ItemChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler<TaskCompletionStateChangedEventArgs> TaskCompletionStateChanged
    {
        add => ((IWeighingTaskServiceBase) _weighingTaskService).TaskCompletionStateChanged += value;
        remove => ((IWeighingTaskServiceBase) _weighingTaskService).TaskCompletionStateChanged -= value;
    }

    /// <inheritdoc />
    public IEnumerable<IWeighingTask> Tasks => ((IWeighingTaskServiceBase) _weighingTaskService).Tasks;

    /// <inheritdoc />
    public IWeighingTask CurrentTask => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentTask;

    /// <inheritdoc />
    public bool TrySuspendExecution(out Guid suspendId)
    {
        // The suspend id comes from the service unchanged and is the key the caller later passes
        // to ResumeExecution.
        return ((IWeighingTaskServiceBase) _weighingTaskService).TrySuspendExecution(out suspendId);
    }

    /// <inheritdoc />
    public void ResumeExecution(Guid suspendId)
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).ResumeExecution(suspendId);
    }

    /// <inheritdoc />
    public bool CanSuspendExecution => ((IWeighingTaskServiceBase) _weighingTaskService).CanSuspendExecution;

    /// <inheritdoc />
    public void HandleAutomaticProceedAllowed(bool isAllowed)
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).HandleAutomaticProceedAllowed(isAllowed);
    }

    /// <inheritdoc />
    public WorkflowState WorkflowState => ((IWeighingTaskServiceBase) _weighingTaskService).WorkflowState;

    /// <inheritdoc />
    public event EventHandler<StateChangedEventArgs<WorkflowState>> WorkflowStateChanged
    {
        // This is the only event whose accessors reject a null handler and take _lock; the other
        // events forward null unchecked.
        add
        {
            // Validated before taking the lock so a null handler fails without blocking other
            // subscribers.
            value.ThrowIfNull(nameof(value));

            // Holding _lock keeps concurrent add and remove calls made through this facade from
            // interleaving on the service's event.
            lock (_lock)
            {
                ((IWeighingTaskServiceBase) _weighingTaskService).WorkflowStateChanged += value;
            }
        }
        remove
        {
            // Same null rule as add, so removing a null handler throws instead of being silently
            // ignored.
            value.ThrowIfNull(nameof(value));

            lock (_lock)
            {
                ((IWeighingTaskServiceBase) _weighingTaskService).WorkflowStateChanged -= value;
            }
        }
    }

    /// <inheritdoc />
    public IWeighingItem CurrentItem => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentItem;

    /// <inheritdoc />
    public void SetCurrentItem(IWeighingItem weighingItem)
    {
        // The service call is wrapped in a lambda for the business worker, so the new item is
        // applied on the worker's schedule and this method returns nothing about the outcome.
        _businessWorker.DoTask(() =>
        {
            ((IWeighingTaskServiceBase) _weighingTaskService).SetCurrentItem(weighingItem);
        });
    }

    /// <inheritdoc />
    public IWeighingItemWorkflow CurrentItemWorkflow => ((IWeighingTaskServiceBase) _weighingTaskService).CurrentItemWorkflow;

    /// <inheritdoc />
    public ISampleChangerWorkflow CurrentSampleChangerWorkflow =>
        ((IWeighingTaskServiceBase) _weighingTaskService).CurrentSampleChangerWorkflow;

    /// <inheritdoc />
    public bool IsActivated => ((IWeighingTaskServiceBase) _weighingTaskService).IsActivated;

    /// <inheritdoc />
    public bool CanSetPretareValue => ((IWeighingTaskServiceBase) _weighingTaskService).CanSetPretareValue;

    /// <inheritdoc />
    public void ContinueTask(IWeighingTask task,
                             Action<StartTaskPreventionReason?> callback,
                             bool forceCancel)
    {
        // Starting from the operation controller means whatever operation is running is cancelled
        // first; forceCancel is passed on to the controller unchanged.
        _operationController.Cancel((state) =>
                                    {
                                        // Only an Executed cancel lets the task continue; an
                                        // Accepted state passes both checks and this invocation
                                        // calls neither the service nor the callback.
                                        if (state == RequestState.Executed)
                                        {
                                            // Starts as null so the callback receives null if the
                                            // service assignment never happens.
                                            var   continueTaskPreventionReason = (StartTaskPreventionReason?) null;
                                            // The service result is captured through the closure
                                            // rather than taken from DoSafe's return value, and it
                                            // is read right after DoSafe returns, so the lambda
                                            // must have run by then.
                                            ServiceLock.Instance.DoSafe<StartTaskPreventionReason?>(
                                                () => continueTaskPreventionReason = _weighingTaskService.ContinueTask(task));

                                            // The callback receives exactly what the service
                                            // returned, including null.
                                            callback(continueTaskPreventionReason);
                                        }
                                        else if (IsCancelRefused(state))
                                        {
                                            // Any state other than Accepted or Executed reports
                                            // OperationCouldNotBeCanceled, and the service is not
                                            // called.
                                            callback(StartTaskPreventionReason.OperationCouldNotBeCanceled);
                                        }
                                    },
                                    forceCancel);
    }

    /// <inheritdoc />
    public void StartTask(IWeighingMethod method,
                          Action<StartTaskPreventionReason?> callback,
                          bool forceCancel)
    {
        // Same cancel-then-act sequence as ContinueTask, but the service starts a new task from
        // the method instead of resuming an existing task.
        _operationController.Cancel((state) =>
                                    {
                                        // Example: state Executed runs StartTask under
                                        // ServiceLock; state Accepted does nothing in this call;
                                        // any other state reports OperationCouldNotBeCanceled.
                                        if (state == RequestState.Executed)
                                        {
                                            var   startTaskPreventionReason = (StartTaskPreventionReason?) null;
                                            // Runs under ServiceLock like ContinueTask, and the
                                            // result is read back from the captured local
                                            // afterwards.
                                            ServiceLock.Instance.DoSafe<StartTaskPreventionReason?>(
                                                () => startTaskPreventionReason = _weighingTaskService.StartTask(method));

                                            callback(startTaskPreventionReason);
                                        }
                                        else if (IsCancelRefused(state))
                                        {
                                            callback(StartTaskPreventionReason.OperationCouldNotBeCanceled);
                                        }
                                    },
                                    forceCancel);
    }

    /// <summary>
    /// Accepted and Executed are the two states that do not count as refused, so IsCancelRefused is
    /// true for every other RequestState value.
    /// </summary>
    private static bool IsCancelRefused(RequestState state)
    {
        // Check if can be executed, otherwise return error
        return state != RequestState.Accepted
            && state != RequestState.Executed;
    }

    /// <inheritdoc />
    public FinishTaskPreventionReason? CancelAndStartTask()
    {
        // Unlike StartTask, this goes to the service directly, with no operation-controller
        // cancel, no ServiceLock and no cast, and returns its prevention reason as is.
        return _weighingTaskService.CancelAndStartTask();
    }

    /// <inheritdoc />
    public FinishTaskPreventionReason? CancelTask(IWeighingTask task)
    {
        // Direct call with the same return convention as CancelAndStartTask; the task argument is
        // passed through unchecked.
        return _weighingTaskService.CancelTask(task);
    }

    /// <inheritdoc />
    public FinishTaskPreventionReason? StartCompleteTask(Action completionCallback)
    {
        // The completion callback is handed to the service, so when it runs and on which thread is
        // decided there, not here.
        return _weighingTaskService.StartCompleteTask(completionCallback);
    }

    /// <inheritdoc />
    public void CancelCompleteTask()
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).CancelCompleteTask();
    }

    /// <inheritdoc />
    public void FinishCompleteAndStartTask()
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).FinishCompleteAndStartTask();
    }

    /// <inheritdoc />
    public void StartPrintTaskLabel(Action completionCallback)
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).StartPrintTaskLabel(completionCallback);
    }

    /// <inheritdoc />
    public void StartPrintProtocol(Action completionCallback)
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).StartPrintProtocol(completionCallback);
    }

    /// <inheritdoc />
    public void StartPrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier,
                                          Action completionCallback)
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).StartPrintBatchStatistics(batchStatisticsIdentifier, completionCallback);
    }

    /// <inheritdoc />
    public void CancelPrintOutput()
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).CancelPrintOutput();
    }

    /// <inheritdoc />
    public void SaveChanges(params IWeighingTask[] tasks)
    {
        ((IWeighingTaskServiceBase) _weighingTaskService).SaveChanges(tasks);
    }

    /// <inheritdoc />
    public IWeighingMethod? SaveTaskAs(IWeighingTask task, string methodName)
    {
        // Returns the service's result as is; the nullable return means callers must handle null.
        return ((IWeighingTaskServiceBase) _weighingTaskService).SaveTaskAs(task, methodName);
    }

    /// <inheritdoc />
    public IWeighingTask GetRunningTaskOfMethod(IWeighingMethod method)
    {
        // Pure lookup forwarded to the service; the facade adds no null check on the method
        // argument or the result.
        return ((IWeighingTaskServiceBase) _weighingTaskService).GetRunningTaskOfMethod(method);
    }

    #endregion
}
