using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>Represents the D SICS command which is used to display text on the user interface display.</summary>
    public class DAction : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("D", 1);

        private readonly IDisplay _display;

        public DAction(IDisplay display)
        {
            ParameterHelper.ThrowIfNull(display, "display");
            _display = display;
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            // Exactly one argument is accepted; none or several give "L".
            if (arguments.Count != 1)
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            string text;
            if (!command.TryGetString(0, null, out text)) // Not limited to the expected length since we want to be able to display even long texts and not send the invalid messages as a SICS limitation. 
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            // The text is shown whatever its length; "A" is sent only after the display property
            // has been set.
            _display.DisplayText = text;
            responseSender(Descriptor.CommandName, "A");
        }

        public SicsCommandDescriptor Descriptor => CommandDescriptor;
    }
}
