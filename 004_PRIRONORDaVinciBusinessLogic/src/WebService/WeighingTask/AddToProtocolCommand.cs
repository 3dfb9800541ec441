using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using PRIRONOR.Spectra.BaseFramework;
using ResultState = PRIRONOR.DaVinci.Devices.Loadcell.Generated.ResultState;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
  /// <summary>
  /// Command for AddToProtocol call.
  /// </summary>
  internal class AddToProtocolCommand : SyncCommand<AddToProtocolRequest, AddToProtocolResponse>, IDisposable
  {
    /// <summary>
    /// Weighing task application facade.
    /// </summary>
    private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

    /// <summary>
    /// Converter for weighing result items.
    /// </summary>
    private readonly IWeighingResultItemConverter _weighingResultItemConverter;

    /// <summary>
    /// Event to wait until the weighing process for adding ends.
    /// </summary>
    private volatile ManualResetEvent _startAddResultEvent = new ManualResetEvent(false);

    /// <summary>
    /// Flag determining whether this instance is disposed respectively in the process of getting disposed.
    /// </summary>
    private volatile bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="AddToProtocolCommand"/> class.
    /// </summary>
    /// <param name="weighingTaskApplicationFacade">Weighing task application facade used in command.</param>
    /// <param name="weighingResultItemConverter">Converter for weighing result items.</param>
    /// <exception cref="ArgumentNullException"><paramref name="weighingTaskApplicationFacade"/> is <c>null</c></exception>
    public AddToProtocolCommand(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWeighingResultItemConverter weighingResultItemConverter)
    {
      _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
      _weighingResultItemConverter = weighingResultItemConverter.ThrowIfNull("weighingResultItemConverter");
    }

    /// <summary>
    /// Executes AddToProtocol command.
    /// </summary>
    /// <param name="request">AddToProtocol command.</param>
    /// <returns>Response for request.</returns>
    public override AddToProtocolResponse Execute(AddToProtocolRequest request)
    {
      // Clear any signal left from an earlier call, or this wait would pass at once.
      _startAddResultEvent.Reset();

      AddToProtocolResponse response = null;
      IWeighingItem item;
      using (new LockScope(ServiceLock.Instance))
      {
        // A task without a method is treated the same as no active task.
        if (_weighingTaskApplicationFacade.CurrentTask == null || _weighingTaskApplicationFacade.CurrentTask.Method == null)
        {
          //E_LCSERVER_INVALID_OPERATION
          return CreateErrorResponse(WebServiceValidationResources.NoneWeighingTaskActive);
        }

        var weighingTaskWithResult = _weighingTaskApplicationFacade.CurrentTask as IWeighingTaskWithResults;

        if (weighingTaskWithResult == null)
        {
          //E_LCSERVER_INVALID_OPERATION
          return CreateErrorResponse(WebServiceValidationResources.MethodTypeDoesNotSupportAddingResultToProtocol);
        }

        if (!weighingTaskWithResult.AllowAddResult)
        {
          //E_LCSERVER_INVALID_OPERATION
          return CreateErrorResponse(WebServiceValidationResources.AddingToResultNotAllowed);
        }

        // With no item workflow this check is skipped. Unlike the checks above, it sets
        // ResultOutput.AddingToResultNotAllowed and not None.
        if (_weighingTaskApplicationFacade.CurrentItemWorkflow != null && !_weighingTaskApplicationFacade.CurrentItemWorkflow.IsAddResultPossible)
        {
          //R_LCSERVER_ADDINGTORESULT_INVALID_STATE
          return CreateErrorResponse(WebServiceValidationResources.AddingToResultNotAllowed, ResultOutput.AddingToResultNotAllowed);
        }

        // Capture the item while the lock is held and before the step starts. With predefined
        // items, this is the item reported back, not whatever is current afterwards.
        item = weighingTaskWithResult.CurrentItem;

        ProcessProgress<EnvironmentAwareWeighingState, AddToProtocolResult, WeighingProcessAbortReason>.ProcessFinishedNotifier finishedNotifier =
            (progress, outcome) =>
            {
              response = CreateAddToProtocolResponse((IWeighingProcessProgress<AddToProtocolResult>)progress, outcome);
              _startAddResultEvent.Set();
            };

        var weighingProcessProgress = new WeighingProcessProgress<AddToProtocolResult>(finishedNotifier, true, true);

        weighingTaskWithResult.StartAddResult(weighingProcessProgress, PRIRONOR.DaVinci.Devices.Loadcell.Initiator.AddToResultCommand);
      }

      // Wait outside the service lock so it is not held for the whole weighing step. The notifier
      // assigns the response before it signals, so it is visible once this returns.
      _startAddResultEvent.WaitOne();

      // A cancel request releases the wait before the notifier has assigned a response.
      if (response == null)
      {
        return CreateErrorResponse(WebServiceValidationResources.AddingToResultFailed);
      }

      //Error or success
      if (response.Outcome != Outcome.Success)
      {
        // Non-success responses carry no weighing item.
        return response;
      }

      // Take the lock again because the current task may have changed or ended during the wait.
      // With no task, the success response goes back without a weighing item.
      using (new LockScope(ServiceLock.Instance))
      {
        var weighingTask = (IWeighingTaskWithResults)_weighingTaskApplicationFacade.CurrentTask;
        if (weighingTask == null)
        {
          return response;
        }

        // Without predefined items, report the last item that has a result. This is null when no
        // item has one.
        var weighingItem = weighingTask.Method.PredefinedItems ? (IWeighingResultItem)item : weighingTask.Items.Cast<IWeighingResultItem>().LastOrDefault(i => i.HasResult);

        response.WeighingItem = _weighingResultItemConverter.Convert(weighingItem);
      }

      return response;
    }

    /// <summary>
    /// Creates add to protocol response.
    /// </summary>
    /// <param name="processProgress">Process progress.</param>
    /// <param name="processOutcome">Process outcome.</param>
    /// <returns>Create add to protocol response.</returns>
    private static AddToProtocolResponse CreateAddToProtocolResponse(IWeighingProcessProgress<AddToProtocolResult> processProgress, ProcessOutcome processOutcome)
    {
      // && binds tighter than ||. Abort is always an error, but StopExternal is an error only when
      // no result was produced. Every other outcome goes on to HandleResult.
      if (processOutcome == ProcessOutcome.Abort || processOutcome == ProcessOutcome.StopExternal && processProgress.ProcessResult == null)
      {
        // With no abort reason, the error message is null.
        string abortReason = processProgress.AbortReason != null ? processProgress.AbortReason.ToString() : null;
        return CreateErrorResponse(abortReason);
      }

      return HandleResult(processProgress.ProcessResult);
    }

    /// <summary>
    /// Requests the cancellation of the command.
    /// </summary>
    public override void RequestCancel()
    {
      // Releases the wait in Execute without waiting for the weighing step to finish.
      _startAddResultEvent.Set();
    }

    #region IDisposable implementation

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_startAddResultEvent")]
    private void Dispose(bool disposing)
    {
      // Repeated Dispose calls do nothing.
      if (_disposed)
      {
        return;
      }

      if (disposing)
      {
        // The flag is set only on the disposing path. The finalizer path releases nothing.
        _disposed = true;

        //Managed Objects
        DisposeHelper.Dispose(_startAddResultEvent);
      }
    }
    #endregion

    /// <summary>
    /// Convert the result to a corresponding response.
    /// </summary>
    /// <param name="addToProtocolResult">Result to convert.</param>
    /// <returns>Response.</returns>
    private static AddToProtocolResponse HandleResult(AddToProtocolResult addToProtocolResult)
    {
      // A static detection state other than Ok overrides ResultState. The response says the result
      // expired and carries no error message.
      if (addToProtocolResult.StaticDetectionState.HasValue && addToProtocolResult.StaticDetectionState.Value != StaticDetectionResultState.Ok)
      {
        return new AddToProtocolResponse
        {
          Outcome = Outcome.Error,
          ResultOutput = ResultOutput.ResultExpired
        };
      }

      // Resource texts read in this scope follow the English culture rather than the thread's
      // current one.
      using (new EnglishCultureScope())
      {
        switch (addToProtocolResult.ResultState)
        {
          case ResultState.Ok:
            return new AddToProtocolResponse
            {
              Outcome = Outcome.Success,
              ResultOutput = ResultOutput.ResultAddedToProtocol
            };

          case ResultState.Terminated:
            return new AddToProtocolResponse
            {
              Outcome = Outcome.Success,
              ResultOutput = ResultOutput.ResultTerminatedButAccepted,
            };
          case ResultState.Failed:
            // An error with a gross weight status still counts as accepted. Any other weight
            // status is a plain failure.
            if (addToProtocolResult.WeightStatus == WeightStatus.Gross || addToProtocolResult.WeightStatus == WeightStatus.GrossStable)
            {
              return new AddToProtocolResponse
              {
                Outcome = Outcome.Success,
                ResultOutput = ResultOutput.ResultCalculatedButAccepted
              };
            }

            return CreateErrorResponse(WebServiceValidationResources.AddingToResultFailed);

          case ResultState.Cancel:
            return CreateErrorResponse(WebServiceValidationResources.AddingToResultFailed);

          // Countdown and protocollizing in progress both report that adding took too long.
          case ResultState.Countdown:
            return CreateErrorResponse(WebServiceValidationResources.AddingToResultFailed, ResultOutput.AddingToResultTakingTooLong);

          case ResultState.ProtocollizingInProgress:
            return CreateErrorResponse(WebServiceValidationResources.AddingToResultFailed, ResultOutput.AddingToResultTakingTooLong);

          default:
            // Every ResultState must be mapped above, otherwise the command throws.
            throw new InvalidOperationException("Unknown result state received: " + addToProtocolResult.ResultState);
        }
      }
    }

    /// <summary>
    /// Creates a standard error response.
    /// </summary>
    /// <param name="errorMessage">Error message.</param>
    /// <returns>Response.</returns>
    private static AddToProtocolResponse CreateErrorResponse(string errorMessage)
    {
      // Plain errors carry ResultOutput.None.
      return CreateErrorResponse(errorMessage, ResultOutput.None);
    }

    /// <summary>
    /// Creates a standard error response.
    /// </summary>
    /// <param name="errorMessage">Error message.</param>
    /// <returns>Response.</returns>
    private static AddToProtocolResponse CreateErrorResponse(string errorMessage, ResultOutput resultOutput)
    {
      return new AddToProtocolResponse
      {
        Outcome = Outcome.Error,
        ResultOutput = resultOutput,
        ErrorMessage = errorMessage
      };
    }
  }
}
