/*
 * Handles the XM1038 command, which reads or writes PWM values for the devices that
 * IPwmControlService offers. With no arguments it reports every available device. With one
 * argument it reports that device, and with a device and a value it sets that device's value.
 * Execute validates first, then dispatches to SetPwmValue or GetPwmValues. A refusal from the
 * service becomes an "I" reply.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Devices.Engineering;
    using Spectra.BaseFramework;
    using Spectra.MtSics.Core;
    using Spectra.MtSics.Core.SicsConfiguration;
    using Spectra.MtSics.Server;

    public class XM1038Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1038");
        
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        private readonly IPwmControlService _pwmControlService;

        public XM1038Action(IPwmControlService pwmControlService)
        {
            _pwmControlService = pwmControlService.ThrowIfNull(nameof(pwmControlService));
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Both null means report all devices, a device alone means report that device, and a
            // device with a value means write.
            PwmControlDevice? device;
            UInt16? pwmValue;

            if (!ValidateAndGetArguments(command, out device, out pwmValue))
            {
                responseSender(CommandDescriptor.CommandName, "L");

                return;
            }

            try
            {
                if (pwmValue.HasValue)
                {
                    // Validation sets pwmValue only after device, so a validated command never
                    // takes this branch.
                    if(!device.HasValue)
                    {
                        throw new InvalidOperationException("Device not set");
                    }

                    SetPwmValue(responseSender, device.Value, pwmValue.Value);
                }
                else
                {
                    GetPwmValues(responseSender, device);
                }
            }
            catch (PwmControlOperationRefusedException)
            {
                // Only refusals become "I"; any other exception leaves Execute. In the report-all
                // path, earlier devices may already have been sent with "B" before a refusal
                // occurs.
                responseSender(CommandDescriptor.CommandName, "I");
            }         
        }

        private void SetPwmValue(CommandSender responseSender, PwmControlDevice device, UInt16 value)
        {
            _pwmControlService.SetPwmValue(device, value);

            // "A" is sent only after the service call returns, so a refused write is answered with
            // "I" alone.
            responseSender(CommandDescriptor.CommandName, "A");
        }

        private void GetPwmValues(CommandSender responseSender, PwmControlDevice? positionControlDevice)
        {
            // An explicit device gives a one-line reply; otherwise every device the service offers
            // is listed, and an empty list sends nothing.
            var devices = new List<PwmControlDevice>();
            if (positionControlDevice.HasValue == true)
            {
                devices.Add(positionControlDevice.Value);
            }
            else
            {
                devices.AddRange(_pwmControlService.AvailableDevices);
            }

            // Every device except the last is sent with "B" and the last with "A", so three
            // devices give B, B, A. Each line holds the device's numeric enum value and its PWM
            // value.
            for (int i = 0; i < devices.Count; i++)
            {
                var device = devices[i];
                var value = _pwmControlService.GetPwmValue(device);

                var isLast = i == (devices.Count - 1);
                var responseResult = isLast ? "A" : "B";

                var response = String.Format(
                    CultureInfo.InvariantCulture, 
                    "{0} {1} {2}",
                    responseResult,
                    (int)device,
                    value);

                responseSender(CommandDescriptor.CommandName, response);
            }
        }

        /// <summary>
        /// Accepts no arguments, or one or two: a device enum that must be among AvailableDevices,
        /// then an optional UInt16 value from 0 to 1000. For example, 1000 passes while 1001
        /// returns false and the command answers "L".
        /// </summary>
        private bool ValidateAndGetArguments(SicsCommand command, out PwmControlDevice? device, out UInt16? pwmValue)
        {
            device = null;
            pwmValue = null;

            var arguments = command.ParseArgumentList();

            //don't pass any argument to get the current parameter value
            if (arguments.Count == 0)
            {
                return true;
            }

            // More than two arguments are rejected before anything is parsed.
            if (arguments.Count > 2)
            {
                return false;
            }

            PwmControlDevice deviceType;
            if (!command.TryGetEnumArgument(0, out deviceType))
            {
                return false;
            }

            var availableDevices = _pwmControlService.AvailableDevices;
            // A value that parses as the enum but is not offered by the service is rejected like a
            // parse error.
            if(!availableDevices.Contains(deviceType))
            {
                return false;
            }
            // device is set before the value is checked. A later false return still makes Execute
            // answer "L" and ignore it.
            device = deviceType;

            if (arguments.Count == 2)
            {
                UInt16 value;
                if (!command.TryGetUInt16Argument(1, out value))
                {
                    return false;
                }

                if (value > 1000U)
                {
                    return false;
                }
                
                pwmValue = value;
            }           

            return true;
        }
    }
}
