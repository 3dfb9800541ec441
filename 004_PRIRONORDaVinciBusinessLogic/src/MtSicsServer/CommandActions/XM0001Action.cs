/*
 * Passes XM0001 on to the hoovering service. The action first starts hoovering on the client port
 * that the supplied factory returns at the time of the call. It then forwards the whole command to
 * the service. If either step returns false the action replies "I". On success it sends nothing
 * itself.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Hoovering;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XM0001Action : ISicsCommandAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0001");

        public SicsCommandDescriptor Descriptor { get { return CommandDescriptor; } }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "hoovering")]
        public XM0001Action(IHooveringService hooveringService, Func<IWritableSicsPort> clientPortFunc)
        {
            _hooveringService = ParameterHelper.ThrowIfNull(hooveringService, "hooveringService");
            // The factory is kept instead of a port, so each execution works with whatever port
            // the factory returns at that moment.
            _clientPortFunc = ParameterHelper.ThrowIfNull(clientPortFunc, "clientPortFunc");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // If starting fails, the command is not forwarded at all.
            if (!this._hooveringService.StartHoovering(this._clientPortFunc()))
            {
                SendInvalidResponse(responseSender);
                return;
            }
            if (!this._hooveringService.SendCommand(command))
            {
                SendInvalidResponse(responseSender);
            }
        }

        private void SendInvalidResponse(CommandSender responseSender)
        {
            // Uses the instance Descriptor, which returns the same static CommandDescriptor.
            responseSender(Descriptor.CommandName, "I");
        }

        private readonly IHooveringService _hooveringService;
        private readonly Func<IWritableSicsPort> _clientPortFunc;
    }
}
