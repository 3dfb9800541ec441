using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// This SICS command action reads configuration properties that can be 
    /// accessed through the device configuration service.
    /// </summary>
    /// <remarks>
    /// By passing the question mark parameter "?", the descriptions for the configuration properties 
    /// are also being returned. Another parameter allows to set a specific configuration property. 
    /// </remarks>
    public class XM1101Action : ISicsCommandAction
    {
        /// <summary>
        /// The reply lines use the same A/B continuation scheme as XM1092.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1101");

        private const string ReadAllWithDescriptionArgument = "?";

        private readonly IDeviceConfigurationService _deviceConfigurationService;
        public SicsCommandDescriptor Descriptor => CommandDescriptor;

        #region Construction

        /// <summary>
        /// Creates an instance of the XM1101Action
        /// </summary>
        /// <param name="deviceConfigurationService"><see cref="IDeviceConfigurationService"/> sero connected instance of the device configuration service implementation</param>
        public XM1101Action(IDeviceConfigurationService deviceConfigurationService)
        {
            _deviceConfigurationService = deviceConfigurationService.ThrowIfNull(nameof(deviceConfigurationService));
        }

        #endregion

        #region ISicsCommandAction

        /// <summary>
        /// Executes the command action. An IDevice configuration service is used to read the device configuration and
        /// return it as a 1..n lines response, where each line contains the existing configuration data and 
        /// optinally its description (if available and if the corresponding parameter was specified).
        /// </summary>
        /// <param name="command">The SICS command to execute. 
        ///                       If no parameters given, the action returns all available configuration properties.
        ///                       If a question mark "?" is given as parameter, the action returns all available configuration properties with their description.
        ///                       If an integer number is given, the action returns the configuration property with this ID and its description (if available)
        ///                       If an integer number is followed by another parameter, the property will be set to the value of the parameter.
        ///                       An error is returned if an unsupported type of parameter is given or if an invalid number of parameters is given.
        /// </param>
        /// <param name="responseSender">The response sender</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The argument list is resolved into a deferred action first, so that all service
            // calls made by that action go through the exception mapping below.
            var commandReceiveAction = RetrieveMatchingAction(command);

            try
            {
                commandReceiveAction(responseSender);
            }
            catch (DeviceConfigurationReadWriteFailedException)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.InvalidContext);
            }
            catch (DeviceConfigurationIndexOutOfRangeException)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.Invalid);
            }
        }

        /// <summary>
        /// Evaluates the command and returns the right action. The action is a void action that requires the response sender as an argument.
        /// </summary>
        /// <param name="command">The command to evaluate the action for.</param>
        /// <returns>A ction that fits to the given command.</returns>
        private Action<CommandSender> RetrieveMatchingAction(SicsCommand command)
        {
            var argumentList = command.ParseArgumentList();
            if (argumentList.Count == 0)
            {
                // read all configuration data
                return (responseSender) => ReadAllConfigurations(responseSender, false);
            }

            if (argumentList.Count == 1)
            {
                // Only the exact "?" string selects descriptions. Any other non-numeric single
                // argument falls through to the invalid reply.
                if (argumentList[0] == ReadAllWithDescriptionArgument)
                {
                    // read all configuration data with their description
                    return (responseSender) => ReadAllConfigurations(responseSender, true);
                }
                if (command.TryGetUInt16Argument(0, out var index))
                {
                    // read single configuration data item
                    return (responseSender) => ReadConfiguration(responseSender, new[] { index }, false);
                }
            }

            // Property IDs must fit in 16 bits, and the value is parsed as a decimal.
            if (argumentList.Count == 2 &&
                command.TryGetUInt16Argument(0, out var configurationId) &&
                command.TryGetDecimalArgument(1, out var value))
            {
                return (responseSender) => SetConfiguration(responseSender, configurationId, value);
            }

            return (responseSender) => responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.Invalid);
        }

        /// <summary>
        /// Reads all currently available device configuration properties and their description (if available) using the device
        /// configuration service. If no property is available, the error "I" for an invalid context is being returned.
        /// </summary>
        /// <param name="responseSender">The response sender</param>
        /// <param name="useDescription">Whether to return the description or not</param>
        private void ReadAllConfigurations(CommandSender responseSender, bool useDescription)
        {
            // The IDs are sorted ascending, so the A/B line order is stable. The query is lazy and
            // is run again by Any and by ToList.
            var propertyIds = _deviceConfigurationService.AvailablePropertyIds.OrderBy(id => id);
            if (propertyIds.Any())
            {
                ReadConfiguration(responseSender, propertyIds.ToList(), useDescription);
            }
            else
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.InvalidContext);
            }
        }

        /// <summary>
        /// Sets the configuration property with given id to the given value and returns the command or the error as its response.
        /// </summary>
        /// <param name="responseSender">The response sender</param>
        /// <param name="propertyId">The property id</param>
        /// <param name="value">The value of the corresponding property</param>
        private void SetConfiguration(CommandSender responseSender, ushort propertyId, decimal value)
        {
            // Unknown IDs are rejected before the service is called. Known IDs outside the
            // accepted range still show up as DeviceConfigurationIndexOutOfRangeException.
            if (!_deviceConfigurationService.AvailablePropertyIds.Contains(propertyId))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }
            
            // The description passed with a write is always empty.
            _deviceConfigurationService.SetConfiguration(new DeviceConfigurationData(propertyId, value, string.Empty));

            responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.Accepted);
        }

        /// <summary>
        /// Reads the configuration data of all properties that can be found in the list.
        /// </summary>
        /// <param name="responseSender">The response sender</param>
        /// <param name="propertyIds">The properties Ids</param>
        /// <param name="useDescription">Whether to return the description or not</param>
        private void ReadConfiguration(CommandSender responseSender, System.Collections.Generic.IList<UInt16> propertyIds, bool useDescription)
        {
            // Every ID is checked before anything is sent, so a bad ID produces a single invalid
            // reply and no partial output.
            if (propertyIds.Any(id => !_deviceConfigurationService.AvailablePropertyIds.Contains(id)))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }

            for (var i = 0; i < propertyIds.Count; i++)
            {
                // Properties are fetched one at a time, so a failure on a later ID can come after
                // earlier lines have already been sent.
                var configuration = _deviceConfigurationService.GetConfiguration(new[] { propertyIds[i] }, useDescription).First();

                // For example, IDs 1, 2 and 5 produce lines starting B 1, B 2 and A 5, each
                // followed by the value.
                var response = "{0} {1} {2}".FormatInvariant(
                    i == propertyIds.Count - 1 ? "A" : "B", // Last property id specifies response end, please see SICS spec
                    configuration.PropertyId,
                    configuration.Value);

                if (useDescription)
                {
                    // The description is passed through CreateForString so that it is formatted as
                    // a protocol string argument.
                    response = "{0} {1}".FormatInvariant(response, SicsResponseArgument.CreateForString(configuration.Description));
                }

                responseSender.Invoke(CommandDescriptor.CommandName, response);
            }
        }

        #endregion
    }
}
