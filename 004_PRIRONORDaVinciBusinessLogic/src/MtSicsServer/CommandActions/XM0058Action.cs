/*
 * Runs the XM0058 SICS command, which moves the dosing lift to a requested position (Home, Bottom,
 * SafePos or Dosing) and answers the sender once the move or vial detection ends. Execute
 * validates the request and reserves the lift. Each asynchronous step (reservation, move or vial
 * detection, optional follow-up move) then continues through HandleAsyncResult until
 * SendResponseAndResetCommandExecution sends the final answer, releases the reservation and clears
 * state. Every read and write of _responseSender, _reservationId and _cancelCompletedCallbacks
 * happens inside lambdas passed to _dispatcher. A non-null _responseSender marks a run in
 * progress, and RequestCancel queues callbacks that fire only when that run ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Each instance handles one XM0058 run at a time; an Execute that arrives while a run is in
    /// progress is answered with Ignored.
    /// </summary>
    public class XM0058Action : CancelableSicsCommandActionBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0058Action));
        /// <summary>
        /// Supplies the command name placed in the responses this action sends.
        /// </summary>
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0058");

        /// <summary>
        /// Timeout argument handed to _dosingLiftService.Reserve for each run.
        /// </summary>
        private const int ReservationTimeout = 1000;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IWorkerDispatcher _dispatcher;

        /// <summary>
        /// Id of the lift reservation held by the current run; Guid.Empty means none is held,
        /// either before Reserve completes or after Release.
        /// </summary>
        private Guid _reservationId = Guid.Empty;
        /// <summary>
        /// Response callback of the running command; non-null means a run is in progress, which
        /// makes a second Execute answer Ignored, and it is cleared in
        /// SendResponseAndResetCommandExecution.
        /// </summary>
        private CommandSender _responseSender;
        /// <summary>
        /// Callbacks from RequestCancel that wait for the current run to finish; a non-empty list
        /// means a cancel is pending, and each async continuation checks this before going on.
        /// </summary>
        private readonly List<Action> _cancelCompletedCallbacks = new List<Action>();

        public XM0058Action(IDosingModuleService dosingModuleService,
                            IDosingLiftService dosingLiftService,
                            IWorker worker)
            : base(CommandDescriptor)
        {
            _dosingModuleService = dosingModuleService.ThrowIfNull("dosingModuleService");
            _dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
            // All state changes happen in lambdas passed to this dispatcher, so the callbacks of
            // the lift service never touch the fields directly.
            _dispatcher = new WorkerDispatcher(worker.ThrowIfNull("worker"), () => false);
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Disposal is checked twice: here for the caller, and again inside the dispatched
            // lambda, because disposal can happen before that lambda runs.
            EnsureNotDisposed();
            _dispatcher.DispatchToWorker(
                () =>
                    {
                        if (IsDisposed)
                        {
                            return; // just ignore this execution request if was already disposed.
                        }

                        XM0058Position position;
                        // The checks run in this order: arguments, run in progress, module type,
                        // lift initialization; each failure answers at once and changes no state.
                        if (!ValidateAndGetArguments(command, out position))
                        {
                            // behavior as described in: 4.17 - XM0058 - Dosing lift positionierung - Invalid Command
                            responseSender(CommandDescriptor.CommandName, SicsResponseArgument.InvalidCommand);
                            return;
                        }

                        if (_responseSender != null)
                        {
                            // command is currently executing.
                            responseSender(CommandDescriptor.CommandName, SicsResponseArgument.Ignored);
                            return;
                        }

                        // Only the small dosing module supports this command; every other module
                        // type gets Ignored.
                        if (_dosingModuleService.ModuleType != DosingModuleType.SmallDosingModule)
                        {
                            responseSender(CommandDescriptor.CommandName, SicsResponseArgument.Ignored);
                            return;
                        }

                        // A lift in initialization error is reported as a command-specific error,
                        // and no reservation is attempted.
                        if (_dosingLiftService.GetStatus() == DosingLiftStatus.InitializationError)
                        {
                            var responseArgument = XM0058ErrorConverter.CreateErrorResponseArguments(
                                XM0058Error.DosingLiftInitializationError);
                            responseSender(CommandDescriptor.CommandName, responseArgument);
                            return;
                        }

                        // Set before Reserve so that the run counts as in progress at once:
                        // another Execute gets Ignored, and RequestCancel queues its callback
                        // instead of calling it right away.
                        _responseSender = responseSender;
                        // The reservation id arrives in the completed branch and drives the move;
                        // a canceled reservation ends the run with Ignored.
                        _dosingLiftService.Reserve(
                            ReservationTimeout,
                            reservationResult =>
                                reservationResult.Handle(
                                    completedResult => ExecuteDosingLiftCommand(completedResult.Result, position),
                                    canceledResult => SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored),
                                    failedResult =>
                                    {
                                        // Only SpectraException and RpcException are caught here;
                                        // any other failure is rethrown out of the callback, and no
                                        // response is sent for it.
                                        try
                                        {
                                            failedResult.RethrowException();
                                        }
                                        catch (SpectraException spectraException)
                                        {
                                            Logger.Error("Reservation of dosing lift has failed.", spectraException);
                                        }
                                        catch (RpcException rpcException)
                                        {
                                            Logger.Error("Reservation of dosing lift has failed.", rpcException);
                                        }

                                        // Reached only after one of the two caught exception
                                        // types; it ends the run with Ignored, which also fires
                                        // any pending cancel callbacks.
                                        SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                                    }));
                    });
        }

        /// <summary>
        /// Cancellation never stops the run synchronously. The callback is called once the run has
        /// ended and sent its answer, or at once if nothing is running.
        /// </summary>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            Logger.Debug("RequestCancel()");
            EnsureNotDisposed();
            if (cancelCompletedCallback == null)
            {
                // A null callback is replaced by an empty one, so the list and the loop that calls
                // the callbacks need no null checks.
                cancelCompletedCallback = () =>
                                              {
                                              };
            }
            _dispatcher.DispatchToWorker(
                () =>
                {
                    if (_responseSender == null)
                    {
                        // command isn't executing...
                        cancelCompletedCallback();   
                        return;
                    }

                    _cancelCompletedCallbacks.Add(cancelCompletedCallback);

                    // only request cancel once. If multiple cancel requests come in while
                    // waiting for one of these callbacks, keep track of each of them but don't 
                    // ask for more cancels.
                    if (_reservationId != Guid.Empty && _cancelCompletedCallbacks.Count == 1)
                    {
                        // While the reservation is still pending (_reservationId empty), no Cancel
                        // is sent; ExecuteDosingLiftCommand sees CancelPending once the id arrives
                        // and ends the run. Otherwise the lift operation is cancelled, and its
                        // outcome, whichever branch it takes, ends the run with Ignored.
                        _dosingLiftService.Cancel(_reservationId,
                                                  asyncResult => HandleAsyncResult("Cancel", asyncResult,
                                                                                   sendCompletedResult:
                                                                                   () =>
                                                                                   SendResponseAndResetCommandExecution(
                                                                                       SicsResponseArgument
                                                                                           .Ignored)));
                    }
                });
        }

        private bool CancelPending
        {
            get { return _cancelCompletedCallbacks.Any(); }
        }

        /// <summary>
        /// Ends the current run: releases any reservation, sends the final response, clears
        /// _responseSender and then fires all queued cancel callbacks. Every path that finishes a
        /// run goes through here.
        /// </summary>
        private void SendResponseAndResetCommandExecution(string responseArguments)
        {
            _dispatcher.DispatchToWorker(
                () =>
                    {
                        Logger.Debug("SendResponseAndResetCommandExecution with response arguments " + responseArguments);

                        // Release is issued before the response is sent, and the id is reset so
                        // that the next run starts with no reservation.
                        if (!_reservationId.Equals(Guid.Empty))
                        {
                            _dosingLiftService.Release(_reservationId);
                            _reservationId = Guid.Empty;
                        }
                        // After disposal the response is dropped, but state is still reset and the
                        // cancel callbacks still fire.
                        if (_responseSender != null && !IsDisposed)
                        {
                            _responseSender(CommandDescriptor.CommandName, responseArguments);
                        }
                        // Cleared before the callbacks run, so a cancel callback that calls
                        // Execute or RequestCancel sees no run in progress.
                        _responseSender = null;

                        if (CancelPending)
                        {
                            Logger.Debug("Command canceled.");
                            // notify each RequestCancel...
                            foreach (var requestCancel in _cancelCompletedCallbacks)
                            {
                                requestCancel();
                            }
                            // Clearing after the loop makes CancelPending false for the next run.
                            _cancelCompletedCallbacks.Clear();
                        }
                    });
        }

        /// <summary>
        /// Runs once the reservation is granted: it stores the id, honours a cancel that arrived in
        /// the meantime, answers Busy, then starts the lift operation for the requested position.
        /// </summary>
        private void ExecuteDosingLiftCommand(Guid reservationId, XM0058Position position)
        {
            _dispatcher.DispatchToWorker(
                () =>
                    {
                        _reservationId = reservationId;

                        // A cancel that came while the reservation was pending sent no Cancel
                        // request, because the id was still empty, so it is honoured here; the
                        // Ignored path releases the fresh reservation.
                        if (CancelPending)
                        {
                            SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                            return;
                        }
                        // Busy is an intermediate answer; the final Processed, Ignored or error
                        // answer follows later from SendResponseAndResetCommandExecution.
                        _responseSender(Descriptor.CommandName, SicsResponseArgument.Busy);
                        decimal maxPosition;
                        try
                        {
                            // The maximum position is the target for Bottom and the upper clamp
                            // for Dosing; if it can't be read, the run ends with Ignored after the
                            // Busy already sent.
                            maxPosition = _dosingLiftService.GetMaximumPosition();
                        }
                        catch (SpectraException spectraException)
                        {
                            Logger.LogSpectraException(Level.Error, "Dosing lift error", spectraException);
                            SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                            return;
                        }

                        switch (position)
                        {
                            case XM0058Position.Home:
                                _dosingLiftService.GoToHomePosition(_reservationId,
                                                                    asyncResult =>
                                                                    HandleAsyncResult("GoToHomePosition", asyncResult,
                                                                                      (DosingLiftResult result) =>
                                                                                      HandleMovementFinished(result)));
                                break;

                            case XM0058Position.Bottom:
                                _dosingLiftService.GoToPosition(_reservationId, maxPosition,
                                                                asyncResult =>
                                                                HandleAsyncResult("GoToPosition", asyncResult,
                                                                                  (DosingLiftResult result) =>
                                                                                  HandleMovementFinished(result)));
                                break;

                            // SafePos only detects the vial: moveOffset 0 makes
                            // HandleVialDetectionFinished answer Processed without moving any
                            // further.
                            case XM0058Position.SafePos:
                                _dosingLiftService.DetectVial(_reservationId,
                                                              asyncResult =>
                                                              HandleAsyncResult("DetectVial", asyncResult,
                                                                                (VialDetectionResult result) =>
                                                                                HandleVialDetectionFinished(result,
                                                                                                            moveOffset: 0,
                                                                                                            maxPosition:
                                                                                                                maxPosition)));
                                break;

                            // Dosing detects the vial, then moves 15.0 beyond the detected
                            // position, capped at maxPosition.
                            case XM0058Position.Dosing:
                                _dosingLiftService.DetectVial(_reservationId,
                                                              asyncResult =>
                                                              HandleAsyncResult("DetectVial", asyncResult,
                                                                                (VialDetectionResult result) =>
                                                                                HandleVialDetectionFinished(result,
                                                                                                            moveOffset:15.0M,
                                                                                                            maxPosition:
                                                                                                                maxPosition)));
                                break;

                            default:
                                var errorMessage = "{0}.{1} is not supported".FormatInvariant(
                                    typeof(XM0058Position).Name, position);
                                throw new NotSupportedException(errorMessage);
                        }
                    });
        }

        /// <summary>
        /// Shared completion handling for lift operations that return no value. On completion, a
        /// pending cancel takes precedence over sendCompletedResult. A canceled operation, or a
        /// SpectraException or RpcException failure, is logged and ends the run with Ignored.
        /// </summary>
        private void HandleAsyncResult(string dosingLiftCommand, AsyncResult asyncResult, Action sendCompletedResult)
        {
            asyncResult.Handle(
                completedResult =>
                _dispatcher.DispatchToWorker(
                    () =>
                        {
                            // Checked inside the dispatched lambda, so it sees every callback that
                            // RequestCancel has queued up to this point.
                            if (CancelPending)
                            {
                                SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                                return;
                            }
                            sendCompletedResult();
                        }),
                canceledResult => SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored),
                failedResult =>
                {
                    try
                    {
                        failedResult.RethrowException();
                    }
                    catch (SpectraException spectraException)
                    {
                        Logger.LogSpectraException(Level.Error, StringHelper.Format("{0} has failed", dosingLiftCommand), spectraException);
                        SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                    }
                    catch (RpcException rpcException)
                    {
                        Logger.Error(StringHelper.Format("{0} has failed", dosingLiftCommand), rpcException);
                        SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                    }
                });
        }

        /// <summary>
        /// Same flow as the overload without a result, except that the completed value is passed
        /// on: the DosingLiftResult of a move or the VialDetectionResult of DetectVial.
        /// </summary>
        private void HandleAsyncResult<TResult>(string dosingLiftCommand, AsyncResult<TResult> asyncResult,
                                                Action<TResult> sendCompletedResult)
        {
            asyncResult.Handle(
                completedResult =>
                _dispatcher.DispatchToWorker(
                    () =>
                        {
                            if (CancelPending)
                            {
                                SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                                return;
                            }
                            sendCompletedResult(completedResult.Result);
                        }),
                canceledResult => SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored),
                failedResult =>
                {
                    try
                    {
                        failedResult.RethrowException();
                    }
                    catch (SpectraException spectraException)
                    {
                        Logger.LogSpectraException(Level.Error, StringHelper.Format("{0} has failed", dosingLiftCommand),
                                                   spectraException);
                        SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                    }
                    catch (RpcException rpcException)
                    {
                        Logger.Error(StringHelper.Format("{0} has failed", dosingLiftCommand), rpcException);
                        SendResponseAndResetCommandExecution(SicsResponseArgument.Ignored);
                    }
                });
        }

        /// <summary>
        /// Maps the outcome of the move to the final answer; for example, BlockageError becomes the
        /// DosingLiftBlocked error response.
        /// </summary>
        private void HandleMovementFinished(DosingLiftResult result)
        {
            var responseArguments = XM0058DosingLiftResultConverter.GetResponseArguments(result);
            SendResponseAndResetCommandExecution(responseArguments);
        }

        /// <summary>
        /// Finishes vial detection for SafePos and Dosing; only a successful detection goes on to
        /// compute a target position.
        /// </summary>
        private void HandleVialDetectionFinished(VialDetectionResult vialDetectionResult,
                                                 decimal moveOffset, decimal maxPosition)
        {
            // A failed detection ends the run with the mapped answer; for example, VialNotDetected
            // becomes the NoVialDetected error.
            if (vialDetectionResult.DosingLiftResult != DosingLiftResult.SequenceSucceeded)
            {
                var responseArguments = XM0058DosingLiftResultConverter.GetResponseArguments(vialDetectionResult.DosingLiftResult);
                SendResponseAndResetCommandExecution(responseArguments);
                return;
            }

            // found vial without movement request
            if (moveOffset == 0)
            {
                SendResponseAndResetCommandExecution(SicsResponseArgument.Processed);
                return;
            }

            // detected vial opening
            var goToPosition = vialDetectionResult.VialDetectPosition.Value + moveOffset;

            // ensure GoToPosition limits
            if (goToPosition > maxPosition)
            {
                // Example: a vial detected at 40.0 with offset 15.0 gives 55.0; with maxPosition
                // 50.0, the target is clamped to 50.0.
                goToPosition = maxPosition;
            }

            // The follow-up move reuses the same reservation and ends through
            // HandleMovementFinished, like a Home or Bottom move.
            _dosingLiftService.GoToPosition(_reservationId, goToPosition,
                                            asyncResult => HandleAsyncResult<DosingLiftResult>("GoToPosition",asyncResult,
                                                                                               HandleMovementFinished));
        }

        /// <summary>
        /// Requires exactly one argument that parses as an XM0058Position; anything else, including
        /// no argument or two, makes Execute answer InvalidCommand.
        /// </summary>
        private static bool ValidateAndGetArguments(SicsCommand command, out XM0058Position position)
        {
            // This default only satisfies the out parameter; callers use position only when the
            // method returns true.
            position = XM0058Position.Home;

            var arguments = command.ParseArgumentList();
            if (arguments.Count != 1 ||
                !command.TryGetEnumArgument(0, out position))
            {
                return false;
            }

            return true;
        }
    }
}
