/*
 * Reads or sets TerminalTypeDataKeyName. With no argument it replies "A" followed by the current
 * name in double quotes. With one argument it stores the argument and replies "A", provided the
 * argument passes the length limit. Two or more arguments, or a name that is too long, leave the
 * setting unchanged and reply "L".
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA1000Action : ISicsCommandAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XA1000Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1000");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // "L" is the default and stays in place for every path that does not assign another
            // reply.
            var response = "L";
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                // The stored value is wrapped in double quotes just as it is, with nothing
                // escaped.
                response = "A \"" + TypeDataSettings.TerminalTypeDataKeyName + "\"";
            }
            else if (arguments.Count == 1)
            {
                var newTypeDataKeyName = arguments[0];
                // CAS16 says the key name may be at most 20 characters long.
                if (newTypeDataKeyName.Length <= 20)
                {
                    TypeDataSettings.TerminalTypeDataKeyName = newTypeDataKeyName;
                    response = "A";
                }
            }

            // All replies go out through this single call.
            responseSender(XA1000Descriptor.CommandName, response);
        }

        public SicsCommandDescriptor Descriptor { get { return XA1000Descriptor; } }
    }
   
}
