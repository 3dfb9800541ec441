/*
 * Reports the current rotational speed of one or all speed-control devices, or sets a new target
 * speed on one device. Execute passes the arguments to ValidateAndGetDeviceArgument, which accepts
 * three forms: no argument, a device, or a device plus a speed. A set answers "B" at once. The
 * final "A", "E" or "I" comes later from the speed service's asynchronous callback. A read answers
 * synchronously with one line per device, marked "B" except the last, which is "A". Invalid
 * arguments get a single "L".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implements the PRIRONOR-SICS P-command XM0053: set or get rotational speed
    /// </summary>
    public class XM0053Action : ISicsCommandAction
    {
        /// <summary>
        /// Static descriptor whose CommandName is the first value passed with every response this
        /// class sends.
        /// </summary>
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0053");

        /// <summary>
        /// Codes sent after "E" when a set finishes: 1 when the speed was not reached, 2 when
        /// rotation stopped due to an error; OnSetRotationalSpeedFinished picks between them.
        /// </summary>
        private const int SpeedNotReachedErrorCode = 1;
        private const int TemperatureOrCurrentFaultErrorCode = 2;

        private readonly IRotationalSpeedControlService _rotationalSpeedControlService;

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        public XM0053Action(IRotationalSpeedControlService rotationalSpeedControlService)
        {
            _rotationalSpeedControlService = ParameterHelper.ThrowIfNull(rotationalSpeedControlService, "rotationalSpeedControlService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            RotationalSpeedControlDevice? device;
            decimal? targetRotationalSpeed;
            // False means a malformed, unknown or out-of-range argument. Execute then ignores both
            // outputs and sends nothing after the "L".
            if (!ValidateAndGetDeviceArgument(command, out device, out targetRotationalSpeed))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // A target speed is only produced after the device was stored, so in practice a set
            // always comes with a device.
            if (targetRotationalSpeed != null)
            {
                if (device == null)
                {
                    throw new InvalidOperationException("Device not set");
                }

                // The busy response is sent before the asynchronous set starts, so the client sees
                // "B" ahead of the final answer from OnSetRotationalSpeedFinished.
                responseSender.Invoke(CommandDescriptor.CommandName, "B");
                SetRotationalSpeed(responseSender, device.Value, targetRotationalSpeed.Value);
            }
            else
            {
                // Get actual rotational speed
                GetActualRotationalSpeed(responseSender, device);
            }
        }

        /// <summary>
        /// Starts the set and returns without a result. The outcome arrives only through the
        /// callback, which captures the sender and device so the final line can name the device.
        /// </summary>
        private void SetRotationalSpeed(CommandSender responseSender, RotationalSpeedControlDevice device, decimal targetRotationalSpeed)
        {
            _rotationalSpeedControlService.SetRotationalSpeed(
                device,
                targetRotationalSpeed,
                asyncresult => OnSetRotationalSpeedFinished(responseSender, device, asyncresult));
        }

        private static void OnSetRotationalSpeedFinished(CommandSender responseSender, RotationalSpeedControlDevice device, AsyncResult<RotationalSpeedAndStatus> asyncresult)
        {
            // Handle passes the result to one of three lambdas: completed, canceled or faulted.
            asyncresult.Handle(
                completed =>
                    {
                        var rotationalSpeedAndStatus = completed.Result;
                        // Worked example: a device with enum value 1 that reports Rotating at 1500
                        // answers "A 1 1500". If it reports SpeedNotReached, the answer is "E 1".
                        switch (rotationalSpeedAndStatus.Status)
                        {
                            // Stopped counts as success, e.g. after setting speed 0, and
                            // answers "A" with the device number and the reported speed.
                            case RotationStatus.Stopped:
                            case RotationStatus.Rotating:
                                SendSuccessResponse(responseSender, "A", device, rotationalSpeedAndStatus.RotationalSpeed);
                                break;
                            case RotationStatus.StoppedDueToError:
                                SendSpecificErrorResponse(responseSender, TemperatureOrCurrentFaultErrorCode);
                                break;
                            case RotationStatus.SpeedNotReached:
                                SendSpecificErrorResponse(responseSender, SpeedNotReachedErrorCode);
                                break;
                            // A finished set operation is not expected to report Intermediate; treating it
                            // as an error keeps the client from getting a success for an unsettled
                            // speed.
                            case RotationStatus.Intermediate:
                                throw new InvalidOperationException("Unexpected RotationStatus: " + rotationalSpeedAndStatus.Status);
                            default:
                                throw new InvalidOperationException("Unknown RotationStatus: " + rotationalSpeedAndStatus.Status);
                        }
                    },
                canceled =>
                    {
                        // A canceled set is answered with a bare "I", without device or speed.
                        responseSender.Invoke(CommandDescriptor.CommandName, "I");
                    },
                faulted =>
                    {
                        try
                        {
                            // The stored exception is rethrown only so the catch clauses below can
                            // choose the response by exception type.
                            faulted.RethrowException();
                        }
                        catch (RotationalSpeedControlOperationRefusedException)
                        {
                            // A refusal by the service is answered with "I" and goes no further.
                            responseSender.Invoke(CommandDescriptor.CommandName, "I");
                        }
                        catch (SpectraException)
                        {
                            // Other framework exceptions still send "I" so the client gets an
                            // answer, then propagate out of the callback.
                            responseSender.Invoke(CommandDescriptor.CommandName, "I");
                            throw;
                        }
                    });
        }

        /// <summary>
        /// Reads speeds synchronously, for the given device or, when none was given, for every
        /// available device.
        /// </summary>
        private void GetActualRotationalSpeed(CommandSender responseSender, RotationalSpeedControlDevice? rotationalSpeedControlDevice)
        {
            var rotationalSpeedDevices = new List<RotationalSpeedControlDevice>();
            if (rotationalSpeedControlDevice != null)
            {
                rotationalSpeedDevices.Add(rotationalSpeedControlDevice.Value);
            }
            else
            {
                // With no device argument, AvailableDevices decides which devices are reported and
                // in what order.
                rotationalSpeedDevices.AddRange(_rotationalSpeedControlService.AvailableDevices);
            }

            try
            {
                // Each device gets its own line. "B" tells the client more lines follow and "A"
                // marks the last. Three devices give B, B, A; one device gives just A; no
                // available devices sends nothing.
                for (int index = 0; index < rotationalSpeedDevices.Count; index++)
                {
                    RotationalSpeedControlDevice device = rotationalSpeedDevices[index];
                    RotationalSpeedAndStatus rotationalSpeedAndStatus = _rotationalSpeedControlService.GetCurrentRotationalSpeed(device);
                    string responseArgument = (index == rotationalSpeedDevices.Count - 1 ? "A" : "B");
                    SendInfoResponse(responseSender, responseArgument, device, rotationalSpeedAndStatus);
                }
            }
            catch (RotationalSpeedControlOperationRefusedException)
            {
                // A refusal on any device ends the loop. Lines already sent stay sent, and an "I"
                // follows them.
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        /// <summary>
        /// Builds one read line from marker, device number, speed and status code. Stopped,
        /// Intermediate and Rotating map to 0, SpeedNotReached to 1 and StoppedDueToError to 2.
        /// </summary>
        private static void SendInfoResponse(CommandSender responseSender, string responseArgument, RotationalSpeedControlDevice device, RotationalSpeedAndStatus speedAndStatus)
        {
            decimal rotationalSpeed = speedAndStatus.RotationalSpeed;
            int statusCode;
            switch (speedAndStatus.Status)
            {
                case RotationStatus.Stopped:
                case RotationStatus.Intermediate:
                case RotationStatus.Rotating:
                    statusCode = 0;
                    break;
                case RotationStatus.SpeedNotReached:
                    statusCode = 1;
                    break;
                case RotationStatus.StoppedDueToError:
                    statusCode = 2;
                    break;
                default:
                    throw new InvalidOperationException("Unknown status: " + speedAndStatus.Status);
            }

            // Invariant culture keeps '.' as the decimal separator whatever the server locale. The
            // last device with enum value 2, turning at 1200.5 without fault, gives "A 2 1200.5
            // 0".
            string responseArguments = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1} {2} {3}",
                responseArgument,
                (int)device,
                rotationalSpeed,
                statusCode);

            responseSender.Invoke(CommandDescriptor.CommandName, responseArguments);
        }

        /// <summary>
        /// Success line for a set: marker, device number and reported speed, without the status
        /// code that read lines carry.
        /// </summary>
        private static void SendSuccessResponse(CommandSender responseSender, string responseArgument, RotationalSpeedControlDevice device, decimal rotationalSpeed)
        {
            string arguments = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1} {2}",
                responseArgument,
                (int)device,
                rotationalSpeed);
            responseSender.Invoke(CommandDescriptor.CommandName, arguments);
        }

        /// <summary>
        /// Sends "E" followed by one of the error-code constants, for example "E 2".
        /// </summary>
        private static void SendSpecificErrorResponse(CommandSender responseSender, int errorCode)
        {
            string arguments = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}",
                "E",
                errorCode);
            responseSender.Invoke(CommandDescriptor.CommandName, arguments);
        }

        /// <summary>
        /// Sorts the arguments into no argument, device only, or device plus speed, and returns
        /// false for anything else. The device output is set before the speed is checked, so it can
        /// be non-null even when false is returned.
        /// </summary>
        private bool ValidateAndGetDeviceArgument(SicsCommand command, out RotationalSpeedControlDevice? device, out decimal? targetRotationalSpeed)
        {
            device = null;
            targetRotationalSpeed = null;

            IList<string> commandArguments = command.ParseArgumentList();

            if (commandArguments.Count == 0)
            {
                // Write current rotational speed of all devices
                return true;
            }

            // One or two arguments continue. The first must parse as the device enum and must
            // appear in AvailableDevices.
            if (commandArguments.Count > 2)
            {
                return false;
            }

            RotationalSpeedControlDevice deviceArgument;
            if (!command.TryGetEnumArgument(0, out deviceArgument))
            {
                return false;
            }

            IEnumerable<RotationalSpeedControlDevice> availableDevices = _rotationalSpeedControlService.AvailableDevices;
            if (!availableDevices.Contains(deviceArgument))
            {
                return false;
            }

            device = deviceArgument;

            if (commandArguments.Count == 2)
            {
                // Set target rotational speed
                decimal rotationalSpeedArgument;
                if (!command.TryGetDecimalArgument(1, out rotationalSpeedArgument))
                {
                    return false;
                }

                RotationalSpeedControlCapabilities rotationalSpeedControlCapabilities =
                    _rotationalSpeedControlService.GetRotationalSpeedControlCapabilities(device.Value);

                // The accepted range runs from MaxRevRotSpeed to MaxFwdRotSpeed, both inclusive.
                // With limits -1000 and 3000, an argument of 3000 passes and 3000.1 returns false,
                // which leads to "L".
                if (rotationalSpeedArgument < rotationalSpeedControlCapabilities.MaxRevRotSpeed
                    || rotationalSpeedArgument > rotationalSpeedControlCapabilities.MaxFwdRotSpeed)
                {
                    return false;
                }

                targetRotationalSpeed = rotationalSpeedArgument;
            }

            return true;
        }
    }
}
