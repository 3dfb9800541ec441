using System;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods;

/// <summary>
/// Implementation of a <see cref="IWeighingTaskOperation"/>.
/// </summary>
public class WeighingTaskOperation : IWeighingTaskOperation
{
    /// <summary>
    /// Delegate that asks whether the task may be cancelled and replies through a callback with the
    /// answer.
    /// </summary>
    private readonly CancelWeighingTaskOperationHandler _cancelWeighingTaskOperationHandler;

    /// <summary>
    /// Constructor.
    /// </summary>
    public WeighingTaskOperation(CancelWeighingTaskOperationHandler cancelWeighingTaskOperationHandler)
    {
        _cancelWeighingTaskOperationHandler =
            cancelWeighingTaskOperationHandler.ThrowIfNull(nameof(cancelWeighingTaskOperationHandler));
    }

    #region IOperation Interface Implementation

    /// <inheritdoc />
    public event EventHandler<EventArgs>? Finished;

    /// <inheritdoc />
    public void Start(OperationStartCallback? startCallback)
    {
        // Starting reports success at once, because the task is already running when this
        // operation exists.
        Logger.Debug("Start operation.");

        // There is nothing to start for a task. A task is always running.
        startCallback?.Invoke(true);
    }

    /// <inheritdoc />
    public void Cancel(OperationCancelCallback? cancelCallback,
                       bool forceCancel)
    {
        Logger.Debug("Cancel operation.");

        // Try to cancel the task gracefully or forced.
        _cancelWeighingTaskOperationHandler(forceCancel,
                                            isCancelConfirmed =>
                                            {
                                                // A forced cancel counts as cancelled even when the
                                                // handler does not confirm it.
                                                HandleCancelWeighingTaskOperationHandlerReply(isCancelConfirmed || forceCancel, cancelCallback);
                                            });
    }

    /// <summary>
    /// Handles the reply from the handler used for cancel operation.
    /// </summary>
    private void HandleCancelWeighingTaskOperationHandlerReply(bool                      isOperationCancelled,
                                                               OperationCancelCallback? cancelCallback)
    {
        // Inform operation controller about cancellation result
        cancelCallback?.Invoke(isOperationCancelled, isOperationCancelled);

        // Finished is raised only after the controller has been told the result, so it sees the
        // cancel reply first.
        if (isOperationCancelled)
        {
            // Task is finished and allowed to stop
            FireFinished();
        }
    }

    /// <inheritdoc />
    public void Stop()
    {
        // Stop never fails and always raises Finished, so the controller can release this
        // operation.
        Logger.Debug("Stop operation.");

        // There is nothing to stop for a task. A task is always running.

        // Fire finished to inform operation controller about completed operation
        FireFinished();
    }

    #endregion

    #region Private Members

    /// <summary>
    ///     Raised when the operation has finished.
    /// </summary>
    private void FireFinished()
    {
        // Subscribers run synchronously on the thread that called Cancel's reply or Stop.
        Finished?.Invoke(this, new EventArgs());
    }

    private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingTaskOperation));

    #endregion
}
