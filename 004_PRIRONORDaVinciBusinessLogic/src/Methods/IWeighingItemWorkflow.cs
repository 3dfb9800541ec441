using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides the weighing item workflow with different states.
  /// </summary>
  /// <remarkrs>
  /// Workflow never gets destroyed, even if weighing items gets deleted or new weighing items are received from database. You must not assume anything about the workflows lifetime.
  /// </remarkrs>
  public interface IWeighingItemWorkflow : IWorkflowState, IDisposable
  {
    /// <summary>
    /// Raised after the workflow has finished adding a result to the current item. Because the
    /// workflow outlives its items, subscribers must read the item from the event arguments or the
    /// task service, not from a cached reference. Handlers should not assume the item still exists
    /// later. The workflow is never destroyed while the task runs, so subscriptions are not dropped
    /// automatically; unsubscribe explicitly when the listener goes away. Check IsAddResultPossible
    /// before asking for a result, because adding is only allowed in certain process states.
    /// </summary>
    event EventHandler<WeighingResultAddedEventArgs> WorkflowAddResultFinished;

    // Indicates whether the workflow is started.
    bool IsStarted { get; }

    // Indicates whether a workflow start is allowed in current process state.
    bool IsStartPossible { get; }

    // Indicates whether a go to next state is allowed in current process state.
    bool IsGoToNextStatePossible { get; }

    // Indicates whether this workflow is expecting goToNextStateAsync to be called by user interface in automatic mode.
    bool IsAutomaticGoToNextStateByUserInterfaceExpected { get; }

    // Indicates whether a retry is allowed in current process state.
    bool IsRetryPossible { get; }

    // Indicates whether a cancel is allowed in current process state.
    bool IsCancelPossible { get; }

    // Indicates whether a add result is allowed in current process state.
    bool IsAddResultPossible { get; }

    // Indicates whether a zero is allowed in current process state.
    bool IsZeroPossible { get; }

    // Indicates whether a tare is allowed in current process state.
    bool IsTarePossible { get; }

    //  Indicates whether a suspend execution is allowed in current process state.
    bool CanSuspendExecution { get; }

    //  Indicates whether the workflow is processing an action like proceeding to next state.
    bool IsProcessing { get; }

    // Changes the start state.
    // validationFailedCallback: only called if item validation fails, parameter is of type <see cref="ValidationResult"/>
    void StartAsync(Action<object> validationFailedCallback);

    // Rejects the current validation and cancels the start.
    void CancelAsync();

    // Forwards to next state.    
    // validationFailedCallback: only called if item validation fails, parameter is of type <see cref="ValidationResult"/>
    void GoToNextStateAsync(Action<object> validationFailedCallback);

    // Forwards to retry state.
    void RetryAsync();

    /// <summary>
    /// Updates automatic proceed allowed flag.
    /// </summary>
    /// <param name="value">False for automatic mode only. True is always proceeding automatic.</param>
    /// <remarks>
    /// If set to <c>False</c>, the workflow will go to the <see cref=";WeighingItemWorkflowState.ReadyForProceedByUserInterface"/> state
    /// before proceeding to the next state.
    /// This could also be used for updating the same value of the internal workflows
    /// To use in GWW only, @see PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.GwwWeighingItemWorkflow#HandleAutomaticProceedAllowed 
    /// </remarks>
    void UpdateAutomaticProceedAllowed(bool value);
  }
}
