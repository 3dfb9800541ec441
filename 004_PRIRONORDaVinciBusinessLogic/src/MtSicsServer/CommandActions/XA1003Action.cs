/*
 * Reads or sets TerminalTdnr. With no argument it replies "A" followed by the value in double
 * quotes. With one argument it stores the argument only if ValidateTdnr accepts it, and then
 * replies "A". Otherwise it replies "L" and leaves the setting unchanged.
 */
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA1003Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor XA1003Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1003");

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var response = "L";
            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                response = "A \"" + TypeDataSettings.TerminalTdnr + "\"";
            }
            else if (arguments.Count == 1)
            {
                var newTdnr = arguments[0];
                if (ValidateTdnr(newTdnr))
                {
                    TypeDataSettings.TerminalTdnr = newTdnr;
                    response = "A";
                }
            }

            responseSender(XA1003Descriptor.CommandName, response);
        }

        private static bool ValidateTdnr(string tdnr)
        {
            if (string.IsNullOrEmpty(tdnr))
            {
                return false;
            }

            if (tdnr.Split('.').Count() != 5)
            {
                return false;
            }

            // The length counts the dots as well, so five parts together take up at most 21
            // characters.
            if (tdnr.Length > 25)
            {
                return false;
            }
            return true;
        }

        public SicsCommandDescriptor Descriptor { get { return XA1003Descriptor; } }
    }
}
