using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors
{
    /// <summary>
    /// Intercepts C requests from the SICS client (DLC)
    /// and forwards them to the SICS server (DaVinci).
    /// </summary>
    /// <remarks>
    /// Not only Cx command actions can be handled but also (for the reasons of
    /// simplicity) all other command actions sending requests to the client and
    /// by specifying a 'can be canceled' action for each command.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1722:IdentifiersShouldNotHaveIncorrectPrefix")]
    public class CRequestCommandInterceptor : ICommandInterceptor
    {
        private readonly ISicsServer _sicsServer;
        private readonly CancelableCommandList _cancelableCommands;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">SICS server instance</param>
        /// <param name="cancelableCommands">Command actions that can be canceled</param>
        public CRequestCommandInterceptor(ISicsServer sicsServer, params ICancelableSicsCommandAction[] cancelableCommands)
        {
            _sicsServer = sicsServer;
            _cancelableCommands = new CancelableCommandList(InterceptedCommand, cancelableCommands);
        }

        /// <summary>
        /// Intercepts the specified command
        /// </summary>
        /// <param name="command">Intercepted command</param>
        /// <param name="sender">Sender</param>
        public void Intercept(SicsCommand command, CommandSender sender)
        {
            // check command first
            if (command.ParseArgumentList().Any())
            {
                // extended command, invalid arguments
                _sicsServer.TrySendCommandToClient(InterceptedCommand.CommandName, "L");
                return;
            }

            // first reply B to DLC ...
            _sicsServer.TrySendCommandToClient(InterceptedCommand.CommandName, "B");

            // ... then process actions, cancel all cancellable here first ...
            _cancelableCommands.RequestCancelAndContinueWith(
                // ... and resend the command to deliver the response
                // caution: a lock must be used in CommandAction.Execute() if actions are not thread-safe
                () => sender(command.CommandName, command.CommandArguments)
            );
        }

        /// <summary>
        /// Gets the command descriptor identifying the command
        /// </summary>
        public SicsCommandDescriptor InterceptedCommand
        {
            get { return CAction.CommandDescriptor; }
        }
    }
}
