/*
 * Handles the DW command by clearing the text on the injected display. A command with no arguments
 * empties the display text and answers with the Ok code. Any argument at all is refused with
 * ParameterNotAccepted, and the display is left untouched.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class DWAction : ISicsCommandAction
    {
        private readonly IDisplay _display;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("DW", 1);

        public DWAction(IDisplay display)
        {
            ParameterHelper.ThrowIfNull(display, "display");
            _display = display;
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Even one parsed argument makes the command invalid, so the test is for emptiness
            // rather than for a particular count.
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.ParameterNotAccepted);
                return;
            }
            // Assigning an empty string is what clears the display, and the Ok reply is sent only
            // after this assignment returns.
            _display.DisplayText = string.Empty;
            responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.Ok);
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
