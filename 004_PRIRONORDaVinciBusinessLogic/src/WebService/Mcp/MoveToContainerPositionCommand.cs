/*
 * Moves the container to a requested position and blocks until the outcome is known or the timeout
 * passes. Execute checks the position range and starts the asynchronous move with a completion
 * callback, then waits on an AutoResetEvent. OnMoveFinished, OnMoveFailed and the cancel paths
 * each write into the shared _moveResult and set the event, which releases Execute to return that
 * object. Because the result and event belong to the instance, each instance serves one move.
 */
using System;
using System.Threading;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.Mcp;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Mcp
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class MoveToContainerPositionCommand : SyncCommand<MoveToContainerPositionRequest, MoveToContainerPositionResponse>
    {
        /// <summary>
        /// Seconds; multiplied by 1000 at the wait, giving 60000 ms.
        /// </summary>
        private const int DefaultMoveTimeoutInSeconds = 60;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(MoveToContainerPositionCommand));

        private readonly IRemoteMcpService _remoteMcpService;

        /// <summary>
        /// Single response filled in by whichever callback or cancel path finishes first; Execute
        /// returns this same instance once the event is signaled.
        /// </summary>
        private readonly MoveToContainerPositionResponse _moveResult;

        /// <summary>
        /// Starts unsignaled. A Set releases one waiter and then resets automatically.
        /// </summary>
        private readonly AutoResetEvent _moveResetEvent;

        /// <summary>
        /// Only OnMoveFinished takes this lock; the other writers to _moveResult do not.
        /// </summary>
        private readonly object _lockObject = new object();

        public MoveToContainerPositionCommand(IRemoteMcpService remoteMcpService)
        {
            _remoteMcpService = remoteMcpService;
            _moveResult = new MoveToContainerPositionResponse();
            _moveResetEvent = new AutoResetEvent(false);
        }

        public override MoveToContainerPositionResponse Execute(MoveToContainerPositionRequest moveToContainerPositionRequest)
        {
            // Valid positions are 0 to 12 inclusive; for example 13 or -1 returns InvalidPosition
            // without contacting the device.
            if (moveToContainerPositionRequest.ContainerPosition < 0 || moveToContainerPositionRequest.ContainerPosition > 12)
            {
                return CreateErrorResponse(McpDeviceMoveError.InvalidPosition);
            }

            try
            {
                // The completion callback passes the async result through HandleWithNotCompleted,
                // which is given OnMoveFinished with the McpMoveResult value and OnMoveFailed as
                // the other handler.
                _remoteMcpService.MoveToContainerPosition(
                    moveToContainerPositionRequest.ContainerPosition,
                    result => result.HandleWithNotCompleted(asyncResult => OnMoveFinished(asyncResult.Result), OnMoveFailed));
            }
            catch (InvalidOperationException exception)
            {
                LogError("MoveToContainerPosition", exception);
                        
                return CreateErrorResponse(McpDeviceMoveError.Unspecified);
            }
            catch (SpectraException exception)
            {
                LogError("MoveToContainerPosition", exception);
                        
                return CreateErrorResponse(McpDeviceMoveError.Communication);
            }

            // Waits at most 60 * 1000 = 60000 ms.
            bool moveFinished = _moveResetEvent.WaitOne(MoveToContainerPositionCommand.DefaultMoveTimeoutInSeconds * 1000, false);

            if (!moveFinished)
            {
                // A timeout returns a new response from the base class. The move may still be
                // running, and a later callback would write only into _moveResult, which is no
                // longer returned.
                return CreateTimeoutResponse();
            }

            return _moveResult;
        }

        public override void RequestCancel()
        {
            try
            {
                // When this returns true nothing is signaled here; the move callback is left to
                // report MovementCancelled, which maps to Canceled. A false return marks the
                // response Canceled and releases Execute directly.
                bool SucceedCancel = _remoteMcpService.CancelMovement();

                if (!SucceedCancel)
                {
                    OnCancelFinished();
                }
            }
            catch (InvalidOperationException exception)
            {
                LogError("RequestCancel", exception);

                // A failed cancel marks the shared response as Error with the exception message
                // and releases the waiting Execute.
                OnFinishFailed(exception);
            }
            catch (SpectraException exception)
            {
                LogError("RequestCancel", exception);

                OnFinishFailed(exception);
            }
        }

        private void OnMoveFinished(McpMoveResult moveResult)
        {
            lock (_lockObject)
            {
                // PositionNotReached maps to WrongContainerPosition and DeviceInUse to
                // Communication, both as Error. Any unlisted value throws before Set, so Execute
                // is then released only by the timeout.
                switch (moveResult)
                {
                    case McpMoveResult.PositionNotReached:
                        _moveResult.Outcome = Outcome.Error;
                        _moveResult.McpDeviceMoveError = McpDeviceMoveError.WrongContainerPosition;
                        break;
                    case McpMoveResult.DeviceInUse:
                        _moveResult.Outcome = Outcome.Error;
                        _moveResult.McpDeviceMoveError = McpDeviceMoveError.Communication;
                        break;
                    case McpMoveResult.MovementCancelled:
                        _moveResult.Outcome = Outcome.Canceled;
                        break;
                    case McpMoveResult.Success:
                        _moveResult.Outcome = Outcome.Success;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("moveResult");
                }

                _moveResetEvent.Set();
            }
        }

        private void OnMoveFailed(AsyncResult notCompletedResult)
        {
            try
            {
                // Rethrowing the stored exception lets it be caught by type. Only SpectraException
                // is handled; anything else propagates out of the callback without signaling the
                // event.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException spectraException)
            {
                // Cancellations are not logged as warnings but are still recorded through
                // OnFinishFailed, so their outcome is Error, not Canceled.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.LogSpectraException(log4net.Core.Level.Warn, "MoveToContainerPosition failed.", spectraException);
                }

                OnFinishFailed(spectraException);
            }
        }

        private void OnCancelFinished()
        {
            // Leaves McpDeviceMoveError and ErrorMessage untouched.
            _moveResult.Outcome = Outcome.Canceled;
            _moveResetEvent.Set();
        }

        private void OnFinishFailed(Exception exception)
        {
            // McpDeviceMoveError is not set on this path; only the message and Outcome change.
            _moveResult.ErrorMessage = exception.Message;
            _moveResult.Outcome = Outcome.Error;

            _moveResetEvent.Set();
        }

        private static MoveToContainerPositionResponse CreateErrorResponse(McpDeviceMoveError error)
        {
            // Same pattern as GetContainerPositionCommand: an empty message from the base helper,
            // plus the move-specific error code.
            MoveToContainerPositionResponse errorResponse = CreateErrorResponse(string.Empty);

            errorResponse.McpDeviceMoveError = error;

            return errorResponse;
        }

        private static void LogError(string failingOperation, Exception exception)
        {
            Logger.Error(StringHelper.Format("{0} failed with the following error: {1}", failingOperation, exception.Message), exception);
        }
    }
}
