/*
 * Handles the XM0041 position command. With no arguments it reports the current position of every
 * available positioning device. With a device number it reports that device's position, and with a
 * device number plus a target it starts an asynchronous move. Execute validates the arguments
 * through ValidateAndGetArguments. It then either sends an immediate B reply and hands off to
 * MoveToPosition, whose completion callback sends the final reply, or reads positions
 * synchronously in GetActualPosition. RequestCancel is independent of Execute: it walks the
 * available devices one at a time, issuing each cancel only after the previous one reports back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.PellaLix.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions
{
    #region Using Directives

    using System.Globalization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    #endregion // Using Directives

    #region Using Directives

    using System;

    using ILog = log4net.ILog;
    using LogManager = log4net.LogManager;

    using PRIRONOR.Spectra.PellaLix.Core;
    using PRIRONOR.Spectra.PellaLix.Server;

    using CommandSender = PRIRONOR.Spectra.PellaLix.Server.CommandSender;

    #endregion // Using Directives

    public class XM0041Action : CancelableSicsCommandActionBase
    {
        #region Constants and Fields

        /// <summary>
        /// Error code sent as "E 1" when a move faults with
        /// PositionControlInitializationErrorException.
        /// </summary>
        private const int DeviceInitializationErrorCode = 1;
        /// <summary>
        /// Error code sent as "E 3" when a move completes but reports status Error.
        /// </summary>
        private const int PositionNotReachedErrorCode = 3;

        /// <summary>
        /// Its command name labels every reply this class sends, and it is also handed to the base
        /// class.
        /// </summary>
        private static readonly SicsCommandDescriptor CommandDescriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XM0041");

        /// <summary>
        /// Used only to log failed cancels in RequestCancelAndContinueWithNextDevice.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0041Action));

        /// <summary>
        /// Supplies the device list, position limits, current positions, moves and cancels.
        /// </summary>
        private readonly IPositionControlService _positionControlService;

        #endregion // Constants and Fields

        #region Constructor

        public XM0041Action(IPositionControlService positionControlService)
            : base(CommandDescriptor)
        {
            _positionControlService = positionControlService.ThrowIfNull("positionControlService");
        }

        #endregion // Constructor

        #region Public Methods

        /// <summary>
        /// Replies L and stops on bad arguments. Otherwise a move request produces two replies (B
        /// now, the final one later from the callback), and a read produces one line per device.
        /// </summary>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            PositionControlDevice? device;
            decimal? targetPosition;
            bool isValid = ValidateAndGetArguments(command, out device, out targetPosition);

            if (!isValid)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // isValidArgument = \exist targetPositionArgument \to \exist device
            if (targetPosition != null)
            {
                // Validation only sets a target after it has set a device, so this is an invariant
                // check. It also guards the casts below, because casting an empty nullable throws.
                if (device == null)
                {
                    throw new InvalidOperationException("Device not set");
                }

                string responseArgument = String.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1}",
                    "B",
                    (int)device);
                responseSender.Invoke(CommandDescriptor.CommandName, responseArgument);

                // Returns as soon as the move is started; Execute does not wait for it to finish.
                MoveToPosition(responseSender, (PositionControlDevice)device, (decimal)targetPosition);
            }
            else
            {
                // A null device here means all available devices are read.
                GetActualPosition(responseSender, device);
            }
        }

        /// <summary>
        /// A null callback is replaced with a no-op so the chain below can invoke it
        /// unconditionally. Without a device list the callback fires at once.
        /// </summary>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            if (cancelCompletedCallback == null)
            {
                cancelCompletedCallback = () =>
                    {
                        // no cancel callback set, nothing to do.
                    };
            }

            if (_positionControlService.AvailableDevices != null)
            {
                RequestCancelAndContinueWithNextDevice(_positionControlService.AvailableDevices, cancelCompletedCallback);
            }
            else
            {
                cancelCompletedCallback();
            }
        }

        #endregion // Public Methods

        #region Non-Public Methods

        /// <summary>
        /// Cancels devices strictly one after another: the next device's cancel is issued from
        /// inside the previous device's completion callback, and cancelCompletedCallback runs when
        /// the remaining sequence is empty. For devices X and Y: cancel X, on its result cancel Y,
        /// and on Y's result Skip(1) yields nothing, so the callback fires.
        /// </summary>
        private void RequestCancelAndContinueWithNextDevice(
            IEnumerable<PositionControlDevice> devices,
            Action cancelCompletedCallback)
        {
            if (devices.Any())
            {
                _positionControlService.CancelMoveToAbsolutePosition(
                    devices.First(),
                    (result) =>
                        {
                             // A successful cancel needs no action. A not-completed one is
                             // rethrown only so that a SpectraException can be logged, and the
                             // chain still moves on to the next device.
                             result.HandleWithNotCompleted(
                                 _ =>
                                     {
                                         // execution successful, do nothing
                                     },
                                 (rpcResult) =>
                                     {
                                         try
                                         {
                                             rpcResult.RethrowException();
                                         }
                                         catch (SpectraException ex)
                                         {
                                             Logger.Warn("RequestCancelAndContinueWithNextDevice: An exception has occurred.", ex);
                                         }
                                     });

                            // cancel next device (if availble)
                            RequestCancelAndContinueWithNextDevice(devices.Skip(1), cancelCompletedCallback);
                        });
            }
            else
            {
                cancelCompletedCallback();
            }
        }

        /// <summary>
        /// Starts the move. The lambda captures responseSender and device so the completion handler
        /// replies for the right device.
        /// </summary>
        private void MoveToPosition(
            CommandSender responseSender,
            PositionControlDevice device,
            decimal targetPosition)
        {
            _positionControlService.MoveToAbsolutePosition(
                device,
                targetPosition,
                asyncResult => OnMoveToAbsolutePositionFinished(responseSender, device, asyncResult));
        }

        /// <summary>
        /// Turns the asynchronous move outcome into the final reply. Positioned gives "A device
        /// position" using the position carried by the result, Error gives "E 3", an unknown status
        /// throws, and cancellation replies I.
        /// </summary>
        private static void OnMoveToAbsolutePositionFinished(
            CommandSender responseSender,
            PositionControlDevice device,
            AsyncResult<MoveToAbsolutePositionResult> asyncResult)
        {
            asyncResult.Handle(
                completed =>
                    {
                        var result = completed.Result;
                        switch (result.Status)
                        {
                            case MoveToAbsolutePositionStatus.Positioned:
                                SendSuccessResponse(
                                    responseSender,
                                    "A",
                                    device,
                                    result.Position);
                                break;

                            case MoveToAbsolutePositionStatus.Error:
                                SendSpecificErrorResponse(responseSender, PositionNotReachedErrorCode);
                                break;

                            default:
                                throw new InvalidOperationException(
                                    "Unknown MoveToAbsolutePositionStatus: " + result.Status);
                        }
                    },
                canceled =>
                    {
                        responseSender.Invoke(CommandDescriptor.CommandName, "I");
                    },
                faulted =>
                    {
                        try
                        {
                            faulted.RethrowException();
                        }
                        catch (PositionControlOperationRefusedException)
                        {
                            responseSender.Invoke(CommandDescriptor.CommandName, "I");
                        }
                        catch (PositionControlInitializationErrorException)
                        {
                            SendSpecificErrorResponse(responseSender, DeviceInitializationErrorCode);
                        }
                        catch (SpectraException)
                        {
                            responseSender.Invoke(CommandDescriptor.CommandName, "I");
                            throw;
                        }
                    });
        }

        /// <summary>
        /// Reads positions synchronously, one reply per device. Every line but the last carries B
        /// and the last carries A, so three devices yield B, B, A and a single device yields just
        /// A. An empty device list sends nothing.
        /// </summary>
        private void GetActualPosition(CommandSender responseSender, PositionControlDevice? positionControlDevice)
        {
            var devices = new List<PositionControlDevice>();
            if (positionControlDevice != null)
            {
                devices.Add((PositionControlDevice)positionControlDevice);
            }
            else
            {
                devices.AddRange(_positionControlService.AvailableDevices);
            }

            try
            {
                for (int i = 0; i < devices.Count; i++)
                {
                    var device = devices[i];
                    var currentPosition = _positionControlService.GetCurrentPosition(device);
                    var responseArgument = i == devices.Count - 1 ? "A" : "B";
                    SendSuccessResponse(responseSender, responseArgument, device, currentPosition);
                }
            }
            catch (PositionControlOperationRefusedException)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        /// <summary>
        /// Builds "status device position" with the device as its integer value. Invariant culture
        /// makes the decimal always use a dot, e.g. "A 2 12.5".
        /// </summary>
        private static void SendSuccessResponse(
            CommandSender responseSender,
            string responseArgument,
            PositionControlDevice device,
            decimal position)
        {
            var concreteResponse = String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1} {2}",
                responseArgument,
                (int)device,
                position);
            responseSender.Invoke(CommandDescriptor.CommandName, concreteResponse);
        }

        /// <summary>
        /// Sends "E code", e.g. "E 3".
        /// </summary>
        private static void SendSpecificErrorResponse(CommandSender responseSender, int errorCode)
        {
            var response = String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}",
                "E",
                errorCode);
            responseSender.Invoke(CommandDescriptor.CommandName, response);
        }

        /// <summary>
        /// Any false return is answered with L by Execute. Zero arguments is valid with both
        /// outputs null, meaning read all. The first argument must parse as a device enum that is
        /// present in AvailableDevices. A second must parse as a decimal within the device's
        /// MinPosition to MaxPosition inclusive: with limits 0 and 100, a target of 100 passes and
        /// 100.5 fails.
        /// </summary>
        private bool ValidateAndGetArguments(
            SicsCommand command,
            out PositionControlDevice? device,
            out decimal? targetPosition)
        {
            // Outputs are cleared first so every false return leaves both null.
            device = null;
            targetPosition = null;

            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                return true;
            }

            if (arguments.Count > 2)
            {
                return false;
            }

            PositionControlDevice deviceArgument;
            if (!command.TryGetEnumArgument(0, out deviceArgument))
            {
                return false;
            }

            var availableDevices = _positionControlService.AvailableDevices;
            if (!availableDevices.Contains(deviceArgument))
            {
                return false;
            }

            device = deviceArgument;

            if (arguments.Count == 2)
            {
                decimal targetPositionArgument;
                if (!command.TryGetDecimalArgument(1, out targetPositionArgument))
                {
                    return false;
                }

                var capabilities = _positionControlService.GetPositionControlDeviceCapabilities((PositionControlDevice)device);
                if (targetPositionArgument < capabilities.MinPosition ||
                    targetPositionArgument > capabilities.MaxPosition)
                {
                    return false;
                }

                targetPosition = targetPositionArgument;
            }

            return true;
        }

        #endregion // Non-Public Methods
    }
}
