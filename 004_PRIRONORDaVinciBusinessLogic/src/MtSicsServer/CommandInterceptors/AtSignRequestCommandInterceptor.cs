/*
 * Intercepts "@" requests: any request with arguments gets an "L" reply, and the rest are handed
 * to the local at-sign action. The action receives two callbacks that share one flag. The first
 * relays the action's responses to the client, but only after the command has been forwarded. The
 * second forwards the command through the sender, and only when the application is in the User,
 * LabX or Service operation state; otherwise it logs a warning.
 */
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors
{
    /// <summary>
    /// Intercepts all @ commands from the DLC in order to let the local instance
    /// of the AtSign action perform the weighing coordination.
    /// </summary>
    public class AtSignRequestCommandInterceptor : ICommandInterceptor
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AtSignRequestCommandInterceptor));
        private readonly IAtSignAction _atSignAction;
        private readonly ISicsServer _sicsServer;
        private readonly IDaVinciApplication _application;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">Sics server</param>
        /// <param name="atSignAction">At sign action</param>
        /// <param name="application">DaVinci application</param>
        public AtSignRequestCommandInterceptor(ISicsServer sicsServer, IAtSignAction atSignAction, IDaVinciApplication application)
        {
            sicsServer.ThrowIfNull("sicsServer");
            atSignAction.ThrowIfNull("atSignAction");
            _application = application.ThrowIfNull("application");

            _sicsServer = sicsServer;
            _atSignAction = atSignAction;
        }

        /// <summary>
        /// Intercepts the specified command.
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="sender">Sender</param>
        public void Intercept(SicsCommand command, CommandSender sender)
        {
            // Any argument makes the request invalid. The "L" reply goes straight to the client
            // through the server, and neither the action nor the sender is called.
            if (command.ParseArgumentList().Any())
            {
                _sicsServer.TrySendCommandToClient(InterceptedCommand.CommandName, "L");
                return;
            }

            // Both callbacks capture this flag. Responses the action produces before forwarding,
            // or when forwarding was skipped, are silently dropped.
            bool isCommandSentToDlc = false;

            _atSignAction.Execute(command, (cmd, args) =>
            {
                if (isCommandSentToDlc)
                {
                    _sicsServer.TrySendCommandToClient(cmd, args);
                }
            }, () =>
            {
                var operationState = _application.OperationState;
                // In any other state the command is only logged, and isCommandSentToDlc stays
                // false, so later responses from the action are discarded.
                if (operationState == OperationState.User || operationState == OperationState.LabX ||
                    operationState == OperationState.Service)
                {
                    sender(command.CommandName, command.CommandArguments);
                    isCommandSentToDlc = true;
                }
                else
                {
                    Log.WarnFormat("Intercept() {0} command is not sent to the DLC because it is not ready (DaVinci operation state = '{1}').",
                        command.CommandName, operationState);
                }
            });
        }

        /// <summary>
        /// Gets the command descriptor identifying the command
        /// </summary>
        public SicsCommandDescriptor InterceptedCommand
        {
            // Reuses AtSignAction's descriptor, so this interceptor matches exactly the command
            // that action handles.
            get { return AtSignAction.CommandDescriptor; }
        }
    }
}
