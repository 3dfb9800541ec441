using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>Represents the C SICS command which is mainly used to cancel the active adjustment.</summary>
    [SuppressMessage("Microsoft.Naming", "CA1722:IdentifiersShouldNotHaveIncorrectPrefix")]
    public class CAction : ISicsCommandAction
    {
        private readonly CancelableCommandList _cancelableCommands;

        /// <summary>Gets the static command descriptor instance for the cancel command.</summary>
        /// <value>The static command descriptor instance for the cancel command.</value>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("C", 0);

        /// <summary>Initializes a new instance of the <see cref="CAction"/> class.</summary>
        /// <param name="cancelableCommands">The command actions that can be cancelled.</param>
        public CAction(params ICancelableSicsCommandAction[] cancelableCommands)
        {
            // The list rejects any entry whose descriptor equals "C", so C cannot cancel itself.
            _cancelableCommands = new CancelableCommandList(Descriptor, cancelableCommands);
        }

        /// <summary>Executes the specified command.</summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The command sender used for sending asynchronous responses.</param>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Any())
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            // "B" is sent at once; "A" follows only after every registered command has reported
            // that its cancel is complete.
            responseSender(Descriptor.CommandName, "B");
            _cancelableCommands.RequestCancelAndContinueWith(() => responseSender(Descriptor.CommandName, "A"));
        }

        /// <summary>Gets the common descriptor for this command.</summary>
        /// <value>The common descriptor for this command.</value>
        public SicsCommandDescriptor Descriptor => CommandDescriptor;
    }
}
