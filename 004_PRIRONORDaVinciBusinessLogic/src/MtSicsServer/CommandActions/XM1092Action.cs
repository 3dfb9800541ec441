using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    #pragma warning disable 1591

    /// <summary>
    /// This SICS command action reads the device capabilities of one or all available <see cref="PositionControlDevice"/>s.
    /// </summary>
    public class XM1092Action : ISicsCommandAction
    {
        /// <summary>
        /// Unlike XM1076 and XM1084, this descriptor is private and is only exposed through
        /// Descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1092");

        private readonly IPositionControlService _positionControlService;
        public SicsCommandDescriptor Descriptor => CommandDescriptor;

        #region Construction

        /// <summary>
        /// Creates an instance of the XM1092Action
        /// </summary>
        /// <param name="positionControlService"><see cref="IPositionControlService"/> sero connected instance of the position control service implementation</param>
        public XM1092Action(IPositionControlService positionControlService)
        {
            _positionControlService = positionControlService.ThrowIfNull(nameof(positionControlService));
        }

        #endregion

        #region ISicsCommandAction

        /// <summary>
        /// Executes the command action. The response will be returned as a 1..n lines response, where each line contains the info of a specific
        /// (one or all) device(s)
        /// </summary>
        /// <param name="command">The SICS command to execute. If no parameters given, the action returns the sero devices of the mechanical position devices. If one parameter is given, the
        /// action returns the information of the given device <see cref="PositionControlDevice"/>; an error is returned if parameters are specified and device is not supported</param>
        /// <param name="responseSender">The response sender</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Null means no device was given and all available devices are reported.
            PositionControlDevice? positionControlDevice;

            if (!ValidateAndGetDeviceArgument(command, out positionControlDevice))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }
                      
            try
            {
                // Only a refusal by the position control service is mapped to invalid context.
                // Other exceptions propagate to the caller.
                ReadDeviceCapabilities(responseSender, positionControlDevice);
            }
            catch (PositionControlOperationRefusedException)
            { 
                 responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.InvalidContext);
            }
        }
       

        /// <summary>
        /// Reads the device capabilities of the device(s) and gives back the response. We use A <device> / B <device> syntax since the type parser does not decode "*" characters
        /// </summary>
        /// <param name="responseSender">The response sender</param>
        /// <param name="positionControlDevice"><see cref="PositionControlDevice"/></param>
        private void ReadDeviceCapabilities(CommandSender responseSender, PositionControlDevice? positionControlDevice)
        {
            // One reply line is sent per device. With an empty AvailableDevices list nothing is
            // sent at all, not even an error.
            var devices = new List<PositionControlDevice>();

            if (positionControlDevice.HasValue)
            {
                devices.Add(positionControlDevice.Value);
            }
            else
            {
                devices.AddRange(_positionControlService.AvailableDevices);
            }

            for (var i = 0; i < devices.Count; i++)
            {
                var device = devices[i];
                var capabilities = _positionControlService.GetPositionControlDeviceCapabilities(device);
                // For example, with three devices the lines start B, B, A. A single device gives
                // just one A line. The device is written as its numeric enum value and the name is
                // quoted.
                var response = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} \"{5}\"",
                    i == devices.Count - 1 ? "A" : "B", // Last device specifies response end, please see SICS spec
                    (int)device,
                    capabilities.MinPosition,
                    capabilities.MaxPosition,
                    capabilities.Accuracy,
                    capabilities.DeviceName);

                responseSender.Invoke(CommandDescriptor.CommandName, response);
            }
        }

        /// <summary>
        /// Validates number of parameters and parameter type of the SICS command and returns the command argument if specified
        /// </summary>
        /// <param name="command">The SICS command received</param>
        /// <param name="device">The given device</param>
        /// <returns>true if validation is successful, false otherwise</returns>
        private bool ValidateAndGetDeviceArgument(SicsCommand command, out PositionControlDevice? device)
        {
            device = null;
            var arguments = command.ParseArgumentList();
            // An empty argument list is valid and leaves device null, which selects all devices.
            if (arguments.Count == 0) return true;
            // A device that parses as an enum member but is not currently available is rejected,
            // just like a malformed argument.
            if (arguments.Count == 1 && command.TryGetEnumArgument(0, out PositionControlDevice commandDevice))
            {
                var availableDevices = _positionControlService.AvailableDevices;
                if (availableDevices.Contains(commandDevice))
                {
                    device = commandDevice;
                    return true;                    
                }                
            }
            return false;
        }
        #endregion
    }
}
