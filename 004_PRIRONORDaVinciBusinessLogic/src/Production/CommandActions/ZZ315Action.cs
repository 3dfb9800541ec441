using System;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    /// <summary>
    /// Provides the SICS command ZZ315 interface.
    /// </summary>
    public class ZZ315Action : ISicsCommandAction
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ZZ315Action));

        private readonly IDosingModuleService _dosingModuleService;

        /// <summary>
        /// Descriptor of the SICS command.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ZZ315", "ZZ", 3);

        /// <summary>
        /// Initializes a new instance of the <see cref="ZZ315Action"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Parameter <c>dosingModuleService</c> is <see langword="null" />.</exception>
        public ZZ315Action(IDosingModuleService dosingModuleService)
        {
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
        }

        /// <summary>
        /// Gets the descriptor of the associated <see cref="ISicsServer">SICS command</see> implemented by this interface.
        /// </summary>
        /// <value>
        /// Descriptor of the SICS command.
        /// </value>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        /// <summary>
        /// Executes the SICS command.
        /// </summary>
        /// <param name="command">The SICS command to execute.</param>
        /// <param name="responseSender">Provides a method to send the command response to the client.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // With no arguments the command is a query and answers with the current
            // send-dosing-data state as a boolean.
            if (!command.ParseArgumentList().Any())
            {
                // ?? ZZ 315 Send ZZ Data : ?? ZZ 315 A<bool>
                var isEnabledSendDosingData = _dosingModuleService.IsEnabledSendDosingData();
                // The boolean argument is built by SicsResponseArgument, so its wire form comes
                // from that helper rather than from this class.
                responseSender(CommandDescriptor.CommandName, SicsResponseArgument.CreateForBoolValue(isEnabledSendDosingData));
            }
            else if (command.ParseArgumentList().Count == 1)
            {
                // ?? ZZ 315 Send ZZ Data <bool>
                bool isEnabled;
                // A single argument that does not parse as a boolean is answered with "L" and
                // leaves the setting unchanged.
                if (!command.TryGetBoolArgument(0, out isEnabled))
                {
                    Logger.Warn("Execute() Cannot execute command. Parameter not accepted.");
                    responseSender(CommandDescriptor.CommandName, "L");
                    return;
                }

                // "A" is sent only after the service accepted the new state. An exception from the
                // service leaves this method with no response sent.
                _dosingModuleService.EnableSendDosingData(isEnabled);
                responseSender(CommandDescriptor.CommandName, "A");
            }
            else
            {
                // Two or more arguments are rejected with "L", the same answer as an unreadable
                // boolean.
                Logger.Warn("Execute() Cannot execute command. Unexpected number of parameters.");
                responseSender(CommandDescriptor.CommandName, "L");
            }
        }
    }
}
