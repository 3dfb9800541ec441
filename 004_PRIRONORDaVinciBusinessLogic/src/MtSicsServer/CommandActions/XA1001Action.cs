/*
 * Reads or sets TerminalModelDesignation. With no argument it replies "A" followed by the value in
 * double quotes. With one argument it stores the argument and replies "A". Two or more arguments
 * reply "L" and change nothing.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA1001Action : ISicsCommandAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XA1001Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1001");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // "L" stays in place only when there are two or more arguments.
            var response = "L";
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                response = "A \"" + TypeDataSettings.TerminalModelDesignation + "\"";
            }
            else if (arguments.Count == 1)
            {
                var newModelDesignation = arguments[0];
                // Unlike XA1000 and XA1008, this stores the argument with no length or format
                // check.
                TypeDataSettings.TerminalModelDesignation = newModelDesignation;
                response = "A";
            }

            responseSender(XA1001Descriptor.CommandName, response);
        }

        public SicsCommandDescriptor Descriptor { get { return XA1001Descriptor; } }
    }
}
