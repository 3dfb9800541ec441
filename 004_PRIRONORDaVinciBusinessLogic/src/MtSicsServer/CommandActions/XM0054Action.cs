/*
 * Reports the speed-control capabilities of one device or of every available device. Execute
 * validates the arguments and sends "L" when they are invalid. Otherwise it reads the capabilities
 * synchronously from the service and writes one line per device. Lines are marked "B" while more
 * follow and "A" on the last one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implements the PRIRONOR-SICS P-command XM0054: get capabilities of rotational speed control devices
    /// </summary>
    public class XM0054Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0054");

        private readonly IRotationalSpeedControlService _rotationalSpeedControlService;

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        public XM0054Action(IRotationalSpeedControlService rotationalSpeedControlService)
        {
            _rotationalSpeedControlService = ParameterHelper.ThrowIfNull(rotationalSpeedControlService, "rotationalSpeedControlService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            RotationalSpeedControlDevice? device;
            // Either no argument, meaning all devices, or exactly one argument naming an available
            // device; anything else yields "L".
            if (!ValidateAndGetDeviceArgument(command, out device))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            ReadDeviceCapabilities(responseSender, device);
        }

        private void ReadDeviceCapabilities(CommandSender responseSender, RotationalSpeedControlDevice? rotationalSpeedControlDevice)
        {
            var rotationalSpeedDevices = new List<RotationalSpeedControlDevice>();
            if (rotationalSpeedControlDevice != null)
            {
                rotationalSpeedDevices.Add(rotationalSpeedControlDevice.Value);
            }
            else
            {
                // The order of AvailableDevices sets the order of the lines. When no device is
                // available, no response is sent at all.
                rotationalSpeedDevices.AddRange(_rotationalSpeedControlService.AvailableDevices);
            }

            for (int index = 0; index < rotationalSpeedDevices.Count; index++)
            {
                RotationalSpeedControlDevice device = rotationalSpeedDevices[index];
                RotationalSpeedControlCapabilities capabilities =
                    _rotationalSpeedControlService.GetRotationalSpeedControlCapabilities(device);

                // Each line carries marker, device number, reverse limit, forward limit, accuracy,
                // and the device name as formatted by SicsResponseArgument.CreateForString.
                // Invariant culture keeps '.' as the decimal separator.
                string responseArguments = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1} {2} {3} {4} {5}",
                    index == rotationalSpeedDevices.Count - 1 ? "A" : "B",
                    (int)device,
                    capabilities.MaxRevRotSpeed,
                    capabilities.MaxFwdRotSpeed,
                    capabilities.Accuracy,
                    SicsResponseArgument.CreateForString(capabilities.DeviceName));

                responseSender.Invoke(CommandDescriptor.CommandName, responseArguments);
            }
        }

        private bool ValidateAndGetDeviceArgument(SicsCommand command, out RotationalSpeedControlDevice? device)
        {
            device = null;

            IList<string> commandArguments = command.ParseArgumentList();

            if (commandArguments.Count == 0)
            {
                return true;
            }

            RotationalSpeedControlDevice deviceArgument;
            // Short-circuit order matters here. The enum parse runs only with exactly one
            // argument, and the availability check runs only after a successful parse, so two or
            // more arguments always fail.
            if (commandArguments.Count == 1
                &&
                command.TryGetEnumArgument(0, out deviceArgument)
                &&
                _rotationalSpeedControlService
                    .AvailableDevices
                    .Contains(deviceArgument))
            {
                device = deviceArgument;
                return true;
            }

            return false;
        }
    }
}
