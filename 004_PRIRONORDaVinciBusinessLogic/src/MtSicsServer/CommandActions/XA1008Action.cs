/*
 * Reads or sets TerminalMaterialNumber. With no argument it replies "A" followed by the value in
 * double quotes. With one argument of up to 10 characters it stores the argument and replies "A".
 * A longer argument, or two or more arguments, leave the setting unchanged and reply "L".
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA1008Action : ISicsCommandAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XA1008Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1008");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // "L" is kept for two or more arguments and for a value that is too long.
            var response = "L";
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                response = "A \"" + TypeDataSettings.TerminalMaterialNumber + "\"";
            }
            else if (arguments.Count == 1)
            {
                var newTypeDataKeyName = arguments[0];
                // CAS16 says the material number may be at most 10 characters long.
                if (newTypeDataKeyName.Length <= 10)
                {
                    TypeDataSettings.TerminalMaterialNumber = newTypeDataKeyName;
                    response = "A";
                }
            }

            // This single send covers every branch.
            responseSender(XA1008Descriptor.CommandName, response);
        }

        public SicsCommandDescriptor Descriptor { get { return XA1008Descriptor; } }
    }
}
