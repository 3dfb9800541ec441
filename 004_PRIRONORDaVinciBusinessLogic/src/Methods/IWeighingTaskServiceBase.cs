using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Services;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides methods for executing workflows to produce results for a weighing method.
  /// </summary>
  public interface IWeighingTaskServiceBase : INotifyActivationChanged
  {
    // Provides an event raised when the completion state of the task has changed.
    event EventHandler<TaskCompletionStateChangedEventArgs> TaskCompletionStateChanged;

    // Provides an event raised when a result has been added to the current item of the currently running task.
    event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultReceived;

    // Provides an event raised when a valid result was added to the current item of the currently running task.
    event EventHandler<ResultAddedEventArgs> ResultAdded;

    // Provides an event raised when a valid result was discarded from the current item of the currently running task.
    event EventHandler<ResultDiscardedEventArgs> ResultDiscarded;

    // Provides an event raised to forward progress changes of lengthy processes while executing the output order of this weighing task.
    event EventHandler<ProgressEventArgs> OutputProgressChanged;

    // Provides an event raised when the current item workflow changed.
    event EventHandler CurrentItemWorkflowChanged;
    
    // Provides an event raised when the current sample changer workflow changed.
    event EventHandler CurrentSampleChangerWorkflowChanged;

    // Provides an event raised when a task was added or removed.
    event EventHandler TaskCollectionChanged;

    // Provides an event raised when the current task changing of any value of current tasks changed.
    event EventHandler<PropertyChangedEventArgs> CurrentTasksPropertyChanged;

    // Provides an event raised when a weighing task was started.
    event EventHandler TaskStarted;

    // Provides an event raised when the current weighing task started or stopped.
    event EventHandler CurrentTaskChanged;

    // Provides an event raised when the current item changed.
    // Sender is always this
    event EventHandler CurrentItemChanged;

    // Provides an event raised when the current item of the task changed.
    // Sender is the affected task
    event EventHandler<ItemChangedEventArgs> ItemChanged;

    /// <summary>
    /// Gets the existing weighing tasks.
    /// </summary>
    IEnumerable<IWeighingTask> Tasks { get; }

    // Gets the current task.
    IWeighingTask CurrentTask { get; }

    // Notifies the workflow that suspension is requested.
    // suspendId: contains a guid that needs to be provided if the suspension ended (see ResumeExecution)
    // If <code>True</code> is returned, a resume call ResumeExecution is requested and the suspend might have an influence on the current state of the current item of the #CurrentItemWorkflow..
    // If <code>False</code> is returned, the workflow is already in a user input state and no suspension occurs.
    // In that case no resume is expected and calls to ResumeExecution will be ignored and therefore do not need to be called.
    bool TrySuspendExecution(out Guid suspendId);

    // Suspends the workflow execution for example if a overload occurs.
    void ResumeExecution(Guid suspendId);

    // Indicates whether a execution is currently supended
    bool CanSuspendExecution { get; }

    // Indicates whether the workflow is allowed to automatically proceed in the next execution step.
    void HandleAutomaticProceedAllowed(bool isAllowed);

    // Gets the state of the currently running task.
    WorkflowState WorkflowState { get; }

    /// <summary>
    /// Provides an event raised when the state of the current weighing task changed.
    /// </summary>
    event EventHandler<StateChangedEventArgs<WorkflowState>> WorkflowStateChanged;

    // Gets the current item of the current task.
    IWeighingItem CurrentItem { get; }

    // Sets the item as current item of the current workflow. Is a item switch was applied task must changed to <code>TaskCompletionState.Incomplete</code>.
    // weighingItem: weihing item to be selected as current item
    void SetCurrentItem(IWeighingItem weighingItem);

    // Gets the current item workflow of the currently running task.
    IWeighingItemWorkflow CurrentItemWorkflow { get; }

    // Gets the current sample changer workflow of the sample changer (null, if no available sample changer is available).
    ISampleChangerWorkflow CurrentSampleChangerWorkflow { get; }

    // Indicates whether the weighing task service is activated.
    bool IsActivated { get; }

    // Indicates whether the pretare value can be set.
    bool CanSetPretareValue { get; }

    // Cancels the currently pending print job.
    void CancelCompleteTask();

    // Completes the current task and begins a new one.
    void FinishCompleteAndStartTask();

    // Prints the label of the weighing task.
    // callback: Defines a method that the output result is called with.
    void StartPrintTaskLabel(System.Action completionCallback);

    // Prints the protocol of the weighing task.
    // callback: Defines a method that the output result is called with.
    void StartPrintProtocol(System.Action completionCallback);

    // Prints the batch statistics of the given <see cref="BatchStatisticsIdentifier"/>.
    // batchStatisticsIdentifier: Identifier of the batch statistics that should be printed.
    // callback: Defines a method that the output result is called with.
    void StartPrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier, System.Action completionCallback);

    /// <summary>
    /// Cancels all currently pending print jobs.
    /// </summary>
    void CancelPrintOutput();

    // Commits the modified weighing tasks.
    // tasks: The weighing tasks to commit.
    void SaveChanges(params IWeighingTask[] tasks);

    // Prepares a ne method based on a running task. If the task is not running this case could be handled by <code>IWeighingMethodService.Save</code>.
    IWeighingMethod SaveTaskAs(IWeighingTask task, string methodName);

    // Gets the task of the specified method which is currently running.
    // method: The method to get the task from.
    // Returns: The task which is currently running of the specified method. Or null if no task is running.
    IWeighingTask GetRunningTaskOfMethod(IWeighingMethod method);
  }
}
