/*
 * Moves the sample changer rotor to a vial position, or reports where it currently stands. A read
 * is answered synchronously. A move reserves the changer, sends "B", and starts the move. Its
 * final response goes through SendResponseAndResetCommandExecution, which also releases the
 * reservation. The fields guarded by _lock hold the state of the single move that can run at a
 * time, and a non-null _responseSender marks a move in progress. RequestCancel uses that state to
 * cancel the running move and holds back its callback until the final response has been sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implements the PRIRONOR-SICS P-command XM0055: set or read current rotor position
    /// </summary>
    public class XM0055Action : CancelableSicsCommandActionBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0055Action));
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0055");

        /// <summary>
        /// Timeout handed to the service's Reserve call; its unit is whatever that service expects.
        /// </summary>
        private const int ReservationTimeout = 1000;
        /// <summary>
        /// Status number sent after the position in a read answer. Positioned is also the lowest
        /// vial position ValidateAndGetArguments accepts.
        /// </summary>
        private const int Positioned = 0;
        private const int IntermediatePosition = 1;

        private readonly ISampleChangerService _sampleChangerService;

        private readonly object _lock = new object();

        /// <summary>
        /// Guid.Empty means no reservation is held. MoveToPosition sets the id, and
        /// SendResponseAndResetCommandExecution releases and clears it.
        /// </summary>
        private Guid _reservationId = Guid.Empty;      // SYNCHRONIZED Get Set XM0055Action.this._lock
        private CommandSender _responseSender;          // SYNCHRONIZED Get Set XM0055Action.this._lock, should only be accessed while executing a command

        /// <summary>
        /// A non-empty list also signals that a cancel was requested for the running move.
        /// </summary>
        private readonly List<Action> _cancelCompletedCallbacks = new List<Action>();  // SYNCHRONIZED Get Add Clear XM0055Action.this._lock

        /// <summary>
        /// Creates a new <see cref="XM0055Action" />.
        /// </summary>
        public XM0055Action(ISampleChangerService sampleChangerService)
            : base(CommandDescriptor)
        {
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
        }

        /// <summary>
        /// With no move active, or when the changer refuses to cancel, the callback runs at once.
        /// Otherwise it is stored and runs only after the move's final response.
        /// </summary>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            Logger.Debug("RequestCancel");

            // A null callback becomes a no-op so it can be stored and invoked without further
            // checks.
            cancelCompletedCallback = cancelCompletedCallback ?? (() => { });

            bool shouldCancelImmediately = true;

            lock (_lock)
            {
                if (_responseSender != null)
                {
                    shouldCancelImmediately = false;

                    // Before a reservation exists, no cancel call is made and the callback is only
                    // stored. MoveToPosition later finds it and ends the request with "I" instead
                    // of moving.
                    if (_reservationId != Guid.Empty && !_cancelCompletedCallbacks.Any())  // do not start multiple cancel operations
                    {
                        // try to cancel
                        try
                        {
                            _sampleChangerService.CancelAndStay(_reservationId);
                            // callback is called by SendResponseAndResetCommandExecution
                        }
                        catch (DaVinci.Base.Exceptions.SpectraOperationRefusedException sampleChangerException)
                        {
                            Logger.Debug(StringHelper.Format("Cancel operation on sample changer refused."), sampleChangerException);
                            shouldCancelImmediately = true;
                        }
                    }

                    // The check of _responseSender and the add happen under the same lock that
                    // SendResponseAndResetCommandExecution uses to copy and clear the list. A
                    // stored callback is therefore picked up by that method.
                    if (!shouldCancelImmediately)
                    {
                        _cancelCompletedCallbacks.Add(cancelCompletedCallback);
                    }
                }
            }

            // call callback if _responseSender was not set at all or canceling failed
            if (shouldCancelImmediately)
            {
                Logger.Debug("RequestCancel with immediate callback.");

                // Invoked after the lock is left, so the callback runs without _lock held.
                cancelCompletedCallback();
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            int? vialPosition;
            // Zero arguments means read. One integer from 0 to the rotor size means move.
            if (!ValidateAndGetArguments(command, out vialPosition))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");  // command, error
                return;
            }

            // Readiness is checked before any state changes, so a changer that is not ready
            // answers "I" to both reads and moves.
            if (!_sampleChangerService.IsReady)
            {
                Logger.Error("Sample changer is not ready.");
                responseSender.Invoke(CommandDescriptor.CommandName, "I");  // command, info
                return;
            }

            // A move request claims _responseSender in the same lock as the busy check, so only one
            // of two requests arriving together can pass this check.
            lock (_lock)
            {
                if (_responseSender != null)
                {
                    Logger.Warn("Another request is in process.");
                    responseSender.Invoke(CommandDescriptor.CommandName, "I");  // command, info
                    return;
                }
                // Only a move claims the sender. A read does not occupy it, but is still refused
                // while a move is running.
                if (vialPosition != null)
                {
                    _responseSender = responseSender;
                }
            }

            if (vialPosition == null)
            {
                GetCurrentPosition(responseSender);
            }
            else
            {
                // set the response sender, so that this command can be aborted
                // this is a bit aside the rest of the command (for the other command steps it
                // is not set directly but returned by _sampleChangerService)
                lock (_lock)
                {
                    _responseSender = responseSender;
                    // The reservation result arrives through a callback. Success leads to
                    // MoveToPosition, and failure ends the request with "I".
                    ReserveAndMoveToPosition(vialPosition.Value);
                }
            }
        }

        /// <summary>
        /// Reads the position synchronously. A positioned rotor answers "A &lt;position&gt; 0", for
        /// example "A 5 0"; an intermediate one answers just "I".
        /// </summary>
        private void GetCurrentPosition(CommandSender responseSender)
        {
            try
            {
                SampleChangerPositionAndStatus sampleChangerPositionAndStatus = _sampleChangerService.GetCurrentPosition();

                string arguments;
                switch (sampleChangerPositionAndStatus.Status)
                {
                    case SampleChangerVialPositionStatus.Positioned:
                        arguments = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} {1} {2}",
                            "A",  // info
                            sampleChangerPositionAndStatus.Position,
                            Positioned);
                        break;
                    case SampleChangerVialPositionStatus.Intermediate:
                        arguments = "I";  // info
                        break;
                    default:
                        string msg =
                            string.Format(CultureInfo.InvariantCulture,
                                          "SampleChangerVialPositionStatus {0} is not supported.",
                                          sampleChangerPositionAndStatus.Status);
                        throw new NotSupportedException(msg);
                }

                responseSender.Invoke(CommandDescriptor.CommandName, arguments);  // command, info
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException spectraException)
            {
                // Framework failures during the read are logged and answered with "I".
                Logger.Error("Sample changer get current position has failed.", spectraException);
                responseSender.Invoke(CommandDescriptor.CommandName, "I");  // command, info
            }
        }

        private void ReserveAndMoveToPosition(int vialPosition)
        {
            _sampleChangerService.Reserve(
                ReservationTimeout,
                result =>
                result.HandleWithNotCompleted(
                    completedResult => MoveToPosition(vialPosition, completedResult.Result),
                    notCompletedResult =>
                    {
                        try
                        {
                            // The exception is rethrown only to log it. Every reservation that
                            // does not complete ends with "I", which frees the command for the
                            // next request.
                            notCompletedResult.RethrowException();
                        }
                        catch (Spectra.BaseFramework.Exceptions.SpectraException spectraException)
                        {
                            Logger.Error("Reservation of sample changer has failed.", spectraException);
                        }
                        SendResponseAndResetCommandExecution("I"); // command, info
                    })
                );
        }

        /// <summary>
        /// Runs after a successful reservation. The id is stored first so that a later cancel or
        /// the final response can refer to it.
        /// </summary>
        private void MoveToPosition(int vialPosition, Guid reservationId)
        {
            bool mustReset;
            lock (_lock)
            {
                _reservationId = reservationId;

                // A cancel that arrived before the reservation made no service call. The move is
                // then skipped, and the request ends with "I", which releases the reservation and
                // runs the stored callbacks.
                mustReset = _cancelCompletedCallbacks.Any();
                if (!mustReset)
                {
                    // "B" is sent only once the changer is reserved, so a failed reservation never
                    // produces a busy response.
                    _responseSender.Invoke(CommandDescriptor.CommandName, "B");  // command, busy

                    _sampleChangerService.MoveToVialPosition(
                        reservationId,
                        vialPosition,
                        result => result.HandleWithNotCompleted(
                            completedResult => OnMoveToPositionFinished(vialPosition, completedResult),
                            notCompletedResult => OnMoveToPositionFinished(vialPosition, notCompletedResult)
                            )
                        );
                }
            }
            if (mustReset)
            {
                // Called after the lock is released, so the stored callbacks run without _lock
                // held.
                SendResponseAndResetCommandExecution("I");
            }
        }

        /// <summary>
        /// Turns the move outcome into the final response. Completed gives "A &lt;position&gt;",
        /// for example "A 7"; MissingVial gives "E 1"; Canceled gives "I". Any result that did not
        /// complete is logged and answered with "I".
        /// </summary>
        private void OnMoveToPositionFinished(int vialPosition, AsyncResult<SampleChangerMoveResult> asyncResult)
        {
            string arguments;
            if (asyncResult.Status == AsyncResultStatus.Completed)
            {
                switch (asyncResult.Result)
                {
                    case SampleChangerMoveResult.Completed:
                        arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "A", vialPosition);  // command, info, positions
                        break;
                    case SampleChangerMoveResult.MissingVial:
                        arguments = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "E", 1);  // command, error, 1: Missing Vial
                        break;
                    case SampleChangerMoveResult.Canceled:
                        arguments = "I";  // command, info
                        break;
                    default:
                        string msg = string.Format(CultureInfo.InvariantCulture, "SampleChangerMoveResult {0} is not supported.", asyncResult);
                        throw new NotSupportedException(msg);
                }
            }
            else
            {
                try
                {
                    asyncResult.RethrowException();
                }
                catch (Spectra.BaseFramework.Exceptions.SpectraException spectraException)
                {
                    Logger.Error("Sample changer move to vial position has failed.", spectraException);
                }
                arguments = "I";  // command, info
            }

            SendResponseAndResetCommandExecution(arguments);
        }

        /// <summary>
        /// Single exit for a move. Under _lock it releases any reservation, sends the final
        /// response and clears the busy marker. It then runs the cancel callbacks gathered during
        /// the move. A second call finds _responseSender null and returns, so only the first
        /// outcome is ever sent.
        /// </summary>
        private void SendResponseAndResetCommandExecution(string arguments)
        {
            List<Action> cancelCompletedCallbacks;
            lock (_lock)
            {
                if (_responseSender == null)
                {
                    Logger.Info("Request already finished.");
                    return;
                }

                if (!_reservationId.Equals(Guid.Empty))
                {
                    // The release is requested before the response goes out.
                    _sampleChangerService.Release(_reservationId);
                    _reservationId = Guid.Empty;
                }

                _responseSender.Invoke(CommandDescriptor.CommandName, arguments);

                _responseSender = null;

                // Clone the list so that it can be cleared inside the lock and callbacks can be called outside of lock.
                cancelCompletedCallbacks = new List<Action>(_cancelCompletedCallbacks);
                _cancelCompletedCallbacks.Clear();
            }
            foreach (Action callback in cancelCompletedCallbacks)
            {
                callback();
            }
        }

        /// <summary>
        /// Accepts positions from 0 to the rotor size, both inclusive. With 12 positions, 0 and 12
        /// pass, while -1 and 13 return false and lead to "L".
        /// </summary>
        private bool ValidateAndGetArguments(SicsCommand command, out int? vialPosition)
        {
            vialPosition = null;

            IList<string> commandArguments = command.ParseArgumentList();
            switch (commandArguments.Count)
            {
                case 0:
                    return true;  // Get current position
                case 1:
                    int vialPositionArgument;
                    if (command.TryGetIntArgument(0, out vialPositionArgument))
                    {
                        // The rotor size is queried only after the argument parsed as an integer.
                        int rotorSize = _sampleChangerService.GetNumberOfSampleChangerPositions();
                        if (vialPositionArgument >= Positioned && vialPositionArgument <= rotorSize)
                        {
                            vialPosition = vialPositionArgument;
                            return true;  // Move to position if argument is valid
                        }
                    }
                    break;
            }
            return false;
        }
    }
}
