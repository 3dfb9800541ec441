using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// The <see cref="IWeighingTaskProcessController"/> interface defines a set of methods for start process, pause process,
  /// stop process and resume process including the change the states, so that after every call the o current state
  /// is accessible.
  /// It handles the OperationController calls and takes care about breaking the process up by OOC (for example alarm thrown cause
  /// hurst running)
  /// </summary>
  public interface IWeighingTaskProcessController : IDisposable, IActivatableService
  {
    /// <summary>
    /// Defines event about progress of weighing method process.
    /// </summary>
    event EventHandler<ProgressEventArgs> ProcessProgressChanged;

    /// <summary>
    /// Defines event about state changes of weighing method process.
    /// </summary>
    event EventHandler<WeighingTaskProcessStateChangedEventArgs> ProcessStateChanged;

    /// <summary>
    /// Defines event invoked when a cancel is requested and should be confirmed.
    /// </summary>
    event EventHandler<EventArgs> WeighingTaskProcessCancelRequested;

    /// <summary>
    /// Gets the type of the weighing process handled by this controller.
    /// </summary>
    /// <returns>
    /// The <see cref="WeighingTaskProcessType"/>.
    /// </returns>
    WeighingTaskProcessType ProcessType { get; }

    /// <summary>
    /// Gets the current state of the process.
    /// </summary>
    /// <returns>
    /// The <see cref="WeighingTaskProcessState"/>.
    /// </returns>
    WeighingTaskProcessState ProcessState { get; }

    /// <summary>
    /// Gets the error state of the controller.
    /// </summary>
    /// <returns>
    /// The <see cref="WeighingTaskProcessErrorState"/>.
    /// </returns>
    WeighingTaskProcessErrorState ProcessErrorState { get; }

    /// <summary>
    /// Gets the tare error.
    /// </summary>
    /// <returns>
    /// Indicating what caused the tare error (or null) if not set.
    /// </returns>
    WeighingTaskProcessTareError? ProcessTareError { get; }

    // The total count of all needed process steps.
    int? TotalWeighingTaskProcessSteps { get; }

    /// <summary>
    /// Start weighing process.
    /// </summary>
    /// <param name="startProcessCallback">Called whenever the process was stopped or started successfully or not.</param> 
    void StartProcessAsync(StartProcessCallback startProcessCallback);

    /// <summary>
    /// Pause weighing process.
    /// </summary>
    void PauseProcessAsync();

    /// <summary>
    /// Resume paused weighing process.
    /// </summary>
    void ResumeProcessAsync();

    /// <summary>
    /// Stop weighing process.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
    void StopProcessAsync();

    /// <summary>
    /// Answer the cancel request. The controller must be informed if the cancel confirmation may be done.
    /// </summary>
    /// <param name="isCancelConfirmed">The boolean indicating if weigh process is allowed to cancel.</param>
    void AnswerCancelRequest(bool isCancelConfirmed);
  }
}
