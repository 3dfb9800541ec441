/*
 * Reads or sets TerminalLayoutVariant as a number. With no argument it replies "A" followed by the
 * variant's integer value. With one argument that parses to an integer from 0 to 3, it casts that
 * integer to the enum, stores it and replies "A". Text that does not parse, an integer outside 0
 * to 3, or two or more arguments give "L" and change nothing.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA1006Action : ISicsCommandAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XA1006Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1006");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var response = "L";
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                // Casting to int sends the numeric value of the enum, the same form the set branch
                // accepts.
                response = StringHelper.Format("{0} {1}", "A", (int)TypeDataSettings.TerminalLayoutVariant);
            }
            else if (arguments.Count == 1)
            {
                var optionalArg = NumberHelper.ParseInt(arguments[0]);
                // No value means the text did not parse as an integer, and the reply stays "L".
                if(optionalArg.HasValue)
                {
                    var arg = optionalArg.Value;
                    // For example, "2" is stored as variant 2, while "4" or "-1" leave the setting
                    // alone and reply "L".
                    if (arg >= 0 && arg <= 3)
                    {                   
                        TypeDataSettings.TerminalLayoutVariant = (TerminalLayoutVariant)arg;
                        response = "A";
                    }
                }
                
            }

            responseSender(XA1006Descriptor.CommandName, response);
        }

        public SicsCommandDescriptor Descriptor { get { return XA1006Descriptor; } }
    }
}
