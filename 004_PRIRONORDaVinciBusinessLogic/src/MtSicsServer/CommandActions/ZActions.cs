using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using OperationRefusedException = PRIRONOR.DaVinci.Devices.Loadcell.OperationRefusedException;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    #region ZAction

    /// <summary>
    /// Allows the SICS client (DLC) to set the currently applied load to zero.
    /// </summary>
    /// <remarks>
    /// The command can be cancelled by the Z0 command before a response is sent.
    /// In this case no response is sent even if the cancelled command was still waiting
    /// to be processed.
    /// </remarks>
    public class ZAction : CancelableSicsCommandActionBase
    {
        private readonly IZeroStrategy _zeroStrategy;
        private readonly IBasicRemoteWeighingService _remoteWeighingService;
        private readonly IWeighingService _weighingService;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Is Immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("Z",
            0);

        private static readonly ILog Log = LogManager.GetLogger(typeof (SUAction));
        private CommandSender _responseSender;
        private EventHandler<HostWeightUpdateEventArgs> _weightCheckHandler;
        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="zeroStrategy">Strategy for zero</param>
        ///<param name="remoteWeighingService">Remote weighing service</param>
        ///<param name="weighingService">Weighing service</param>
        public ZAction(IZeroStrategy zeroStrategy, IBasicRemoteWeighingService remoteWeighingService, IWeighingService weighingService) :
            base(CommandDescriptor)
        {
            _zeroStrategy = zeroStrategy.ThrowIfNull("zeroStrategy");
            _remoteWeighingService = remoteWeighingService.ThrowIfNull("remoteWeighingService");
            _weighingService = weighingService.ThrowIfNull("weighingService");
        }
        /// <summary>
        /// Cancels the action if it is still waiting for response
        /// </summary>
        /// <param name="cancelCompletedCallback">Callback</param>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            // a cancellation is only possible when the zero command is waiting for
            // its response (i.e. because of underload or overload)
            // after a zero was performed the command is not really cancelable
            if (_responseSender != null)
            {
                // Clearing the sender before CancelZero means the completion callback from the
                // strategy finds null and sends nothing. This holds even when CancelZero refuses
                // because the zero is already running.
                try
                {
                    _responseSender = null; // prevent last response from being sent
                    _weighingService.HostWeightUpdate -= _weightCheckHandler; // a weight check still waiting neither answers nor zeroes
                    _zeroStrategy.CancelZero();
                }
                catch (Devices.Loadcell.OperationRefusedException)
                {
                    // cannot be aborted since zero operation is already in progress
                    // just do nothing
                }
            }

            // The callback runs whether or not anything was cancelled, so the cancel initiator is
            // always released.
            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }

        /// <summary>
        /// Executes the action
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="responseSender">Sender for the response</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            if (command.ParseArgumentList().Any())
            {
                responseSender(CommandDescriptor.CommandName, "L"); // only 'Z' and 'Z 0' command allowed
                return;
            }

            // A non-null sender marks a zero command still waiting for its reply. A second Z is
            // answered with "I" and does not replace the pending sender.
            if (_responseSender != null)
            {
                responseSender(CommandDescriptor.CommandName, "I"); // zero command already running
                return;
            }

            // The sender must be stored before any SendResponse call, because SendResponse treats
            // a null sender as cancelled and stays silent.
            _responseSender = responseSender;

            if (!_zeroStrategy.IsZeroPossible)
            {
                SendResponse(AdjustmentState.Undefined);
                return;
            }

            if (!_remoteWeighingService.IsTareOrZeroAllowed)
            {
                // zero is only possible if the weighing mode is in weigh or accumulate state
                SendResponse(AdjustmentState.Undefined);
                return;
            }

            StartZeroIfNotInUnderloadOrOverload();
        }

        /// <summary>
        /// Waits for the first host weight update that is not suspended and decides from its net
        /// status whether zeroing can start. The handler unsubscribes itself, so only one update is
        /// ever evaluated per command.
        /// </summary>
        private void StartZeroIfNotInUnderloadOrOverload()
        {
            bool processed = false;

            EventHandler<HostWeightUpdateEventArgs> handler = null;
            handler = (s, e) =>
            {
                // The processed flag guards against a second update arriving before the handler
                // has been removed. Suspended stream updates are ignored, so the handler stays
                // registered until a live value arrives.
                if (processed || e.StreamState == StreamState.Suspended)
                {
                    return;
                }
                processed = true;

                // Unsubscribing from inside the handler needs the handler variable to be declared
                // and assigned null before the lambda is built.
                _weighingService.HostWeightUpdate -= handler; // deregister again

                // A missing host weight cannot be classified, so the command completes with "I"
                // instead of waiting.
                if (e.HostWeight == null)
                {
                    SendResponse(AdjustmentState.Undefined);
                    return;
                }

                switch (e.HostWeight.NetValue.Status)
                {
                    // Both overload statuses are reported as "+". Only the plain under-range
                    // status maps to "-".
                    case WeightStatus.Overload:
                    case WeightStatus.TypeOver:
                        SendResponseAndComplete("+"); //overload - unable to zero
                        break;
                    case WeightStatus.UnderRange:
                        SendResponseAndComplete("-"); //underload - unable to zero
                        break;
                    case WeightStatus.WithinRange:
                        StartZero();
                        break;
                    // Any status not listed above is treated like within range and still starts
                    // the zero.
                    default:
                        StartZero();
                        break;
                }
            };
            // Subscribing last means no update can reach the handler before it is fully built.
            _weightCheckHandler = handler;
            _weighingService.HostWeightUpdate += handler;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Needed in order to release pending command")]
        private void StartZero()
        {
            try
            {
                // SendResponse is passed as the completion callback, so the final reply is sent
                // asynchronously once the strategy reports its state.
                _zeroStrategy.StartZero(SendResponse);
            }
            catch (Exception ex)
            {
                // Any failure still sends "I" through SendResponse, so the pending command is
                // released and a later Z is not rejected as already running.
                SendResponse(AdjustmentState.ProcessedWithError);
                Log.Error("StartZero failed.", ex);
            }
        }

        private void SendResponse(AdjustmentState adjustmentState)
        {
            // Null means either cancelled or already answered. Both cases must produce no further
            // reply.
            if (_responseSender == null)
            {
                return; // canceled
            }

            // States not listed here (a zero still running) send nothing and leave the sender set, so
            // the command stays pending.
            switch (adjustmentState)
            {
                case AdjustmentState.Done:
                    //A
                    SendResponseAndComplete("A");
                    break;
                case AdjustmentState.ProcessedButStabilityNotAchieved:
                case AdjustmentState.Undefined:
                    //I
                    SendResponseAndComplete("I");
                    break;
                case AdjustmentState.GravityCoefficientReadingFailed:
                case AdjustmentState.ProcessedWithError:
                case AdjustmentState.AdjustmentErrorZero:
                case AdjustmentState.InternalAdjustmentInProgress:
                    SendResponseAndComplete("I");
                    break;
                case AdjustmentState.AbortedOverload:
                case AdjustmentState.ExceedingGravityCoefficientMaxAbsoluteValue:
                    //+
                    SendResponseAndComplete("+");
                    break;
                case AdjustmentState.AbortedUnderload:
                case AdjustmentState.NotEnoughStatistics:
                case AdjustmentState.LoadNotWithinAdjustmentTolerance:
                    //-
                    SendResponseAndComplete("-");
                    break;
            }
        }

        /// <summary>
        /// Clearing the sender after sending ends the pending state. It keeps one Z command to
        /// exactly one reply.
        /// </summary>
        private void SendResponseAndComplete(string arguments)
        {
            _responseSender(CommandDescriptor.CommandName, arguments);
            _responseSender = null;
        }
    }

    #endregion

    #region ZIAction

    /// <summary>
    /// Allows the SICS client (DLC) to immediately set the currently applied load to zero.
    /// </summary>
    public class ZIAction : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Is Immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZI",
            0);

        private readonly IZeroStrategy _zeroStrategy;

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="zeroStrategy">Strategy for zero</param>
        public ZIAction(IZeroStrategy zeroStrategy)
        {
            _zeroStrategy = zeroStrategy;
        }

        /// <summary>
        /// Executes the action
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="responseSender">Sender for the response</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Any())
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            if (!_zeroStrategy.IsZeroPossible)
            {
                // zero not allowed, still send response but nothing happens
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }

            try
            {
                // True is answered with "S" and false with "D".
                bool zeroSuccessful = _zeroStrategy.ZeroImmediately();

                string response = zeroSuccessful ? "S" : "D";
                responseSender(CommandDescriptor.CommandName, response);
            }
            catch (OperationRefusedException)
            {
                responseSender(CommandDescriptor.CommandName, "I"); // already in operation or zero not possible
            }
            catch (OutOfLimitException ex)
            {
                // A lower-limit violation is answered with "-", and any other limit with "+".
                if (ex.Limit == Limit.Lower)
                {
                    responseSender(CommandDescriptor.CommandName, "-");
                }
                else
                {
                    responseSender(CommandDescriptor.CommandName, "+");
                }
            }
        }

        /// <summary>
        /// Gets the command descriptor identifying the command
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }

    #endregion
}
