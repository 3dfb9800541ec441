/*
 * Handles the SICS T command, which starts a tare and replies once the tare strategy reports how
 * it ended. A non-null _responseSender marks one tare in progress. Execute sets it;
 * SendResponseAndComplete, a non-normal weight check or RequestCancel clear it, and late callbacks
 * are then ignored. Before taring, the tare strategy and the remote weighing service must allow
 * it, and the host weight must be neither underloaded nor overloaded. The final adjustment state
 * maps to S with the tare value, to +, to - or to I.
 */
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>T</c>.
    /// </summary>
    public class TAction : CancelableSicsCommandActionBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TAction));

        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is Immutable")] 
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("T", 1);

        /// <summary>
        /// Starts, cancels and reads the tare; SendResponse is passed to StartTare as its callback.
        /// </summary>
        private readonly ITareStrategy _tareStrategy;

        /// <summary>
        /// Used only to ask whether tare or zero is currently allowed.
        /// </summary>
        private readonly IBasicRemoteWeighingService _remoteWeighingService;

        /// <summary>
        /// Used for the host-weight underload and overload check.
        /// </summary>
        private readonly IWeighingService _weighingService;

        /// <summary>
        /// Non-null only while a T command is pending; it serves both as the busy flag and as the
        /// channel for the single reply.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Initializes a new instance of the <see cref="TAction"/> class.
        /// </summary>
        /// <param name="tareStrategy">Start strategies for tare.</param>
        /// <param name="remoteWeighingService">The weighing service.</param>
        /// <param name="weighingService">The host based weighing service.</param>
        public TAction(ITareStrategy tareStrategy, IBasicRemoteWeighingService remoteWeighingService, IWeighingService weighingService)
            : base(CommandDescriptor)
        {
            _tareStrategy = ParameterHelper.ThrowIfNull(tareStrategy, "tareStrategy");
            _remoteWeighingService = ParameterHelper.ThrowIfNull(remoteWeighingService, "remoteWeighingService");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        /// <inheritdoc />
        public override void RequestCancel(System.Action cancelCompletedCallback)
        {
            if (_responseSender != null)
            {
                try
                {
                    // Cleared before CancelTare, so any state the strategy reports while
                    // cancelling is dropped by SendResponse.
                    _responseSender = null;
                    _tareStrategy.CancelTare();
                }
                catch (OperationRefusedException)
                {
                    // Execution already completed: _responseSender response will be discarded somewhere else
                }
            }

            // Cancel always completes at once, whether or not a tare was pending.
            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }

        /// <inheritdoc />
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            if (_responseSender != null)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                return;
            }

            // Stored before the checks, so SendResponse can answer through it even when a check
            // fails.
            _responseSender = responseSender;

            if (!_tareStrategy.IsTarePossible)
            {
                SendResponse(AdjustmentState.Undefined);
                return;
            }

            if (!_remoteWeighingService.IsTareOrZeroAllowed)
            {
                SendResponse(AdjustmentState.Undefined);
                return;
            }

            StartTareIfNotInUnderloadOrOverload();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed in order to release pending command")]
        private void StartTareIfNotInUnderloadOrOverload()
        {
            UnderloadOverloadPrecondition.CheckHostWeight(
                _weighingService,
                _responseSender,
                CommandDescriptor.CommandName,
                hostWeightCondition =>
                {
                    if (hostWeightCondition == WeightCondition.Normal)
                    {
                        try
                        {
                            // The strategy calls SendResponse with each state it reports; states
                            // not listed in that switch leave the command pending.
                            _tareStrategy.StartTare(SendResponse);
                        }
                        catch (System.Exception e)
                        {
                            SendResponse(AdjustmentState.SystemError);
                            Log.Error("StartTare failed.", e);
                        }
                    }
                    else
                    {
                        // to prevent sending response after cancel
                        _responseSender = null;
                    }
                });
        }

        private void SendResponse(AdjustmentState adjustmentState)
        {
            // if the command was canceled or even completed there have been sent a SICS response to the host and _responseSender will be null.
            if (_responseSender == null)
            {
                return;
            }

            switch (adjustmentState)
            {
                case AdjustmentState.Done:
                    try
                    {
                        // Done reads the resulting tare from the strategy; if that read is
                        // refused, the success is reported as I.
                        var pretareWeight = _tareStrategy.GetTare().TareWeight;
                        SendResponseAndComplete(SicsResponseArgument.CreateForTareValue("S", pretareWeight));
                    }
                    catch (OperationRefusedException)
                    {
                        SendResponseAndComplete("I");
                    }

                    break;
                case AdjustmentState.FinishedUnitOverload:
                case AdjustmentState.FinishedRangeOverload:
                    // Both overload states give +.
                    SendResponseAndComplete("+");
                    break;
                case AdjustmentState.FinishedUnitUnderload:
                case AdjustmentState.FinishedOutOfLimit:
                case AdjustmentState.FinishedRangeUnderload:
                case AdjustmentState.TareRefusedNetZeroUnderflow:
                    // Underload, out of limit and net-zero underflow all give -.
                    SendResponseAndComplete("-");
                    break;

                case AdjustmentState.Undefined:
                case AdjustmentState.SystemError:
                case AdjustmentState.SystemNotReady:
                case AdjustmentState.LoadNotStable:
                case AdjustmentState.InvalidState:
                case AdjustmentState.AdjustmentErrorZero:
                    // Errors, an unstable load and Undefined all give I.
                    SendResponseAndComplete("I");
                    break;
                    // don't respond if still running
            }
        }

        private void SendResponseAndComplete(string arguments)
        {
            _responseSender.Invoke(CommandDescriptor.CommandName, arguments);
            // Cleared after the single reply, which ends the pending state so the next T is
            // accepted.
            _responseSender = null;
        }
    }
}
