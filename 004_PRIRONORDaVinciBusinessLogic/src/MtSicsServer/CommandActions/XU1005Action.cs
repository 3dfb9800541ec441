using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Server;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Terminal identification setter/getter.
    /// </summary>
    /// <remarks>
    /// Prototype: XU1005
    /// Type of command: S
    /// Description: Terminal identification setter/getter.
    ///
    /// Command:
    /// XU1005 <<string>>
    ///
    /// Response to the given prototype:
    /// XU1005 A <<string>>
    ///
    /// First accessory list item:
    /// A "Given terminal identification is set"
    /// 
    /// </remarks>
    public class XU1005Action : ISicsCommandAction
    {
        /// <summary>
        /// Command description.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XU1005Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU1005");

        /// <summary>
        /// Runs a PRIRONOR-SICS primitive command.
        /// </summary>
        /// <param name="command">PRIRONOR-SICS command.</param>
        /// <param name="responseSender">Delegate to send the response.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Illegal is the default answer. Only the two accepted shapes below replace it, so two
            // or more arguments, or an overlong value, fall through to it.
            string response = Responses.Illegal;
            IList<string> givenArguments = command.ParseArgumentList();
            if (givenArguments.Count == 0)
            {
                // Query form. The stored identification is returned in double quotes after the OK
                // status, e.g. A "BAL-01".
                response = Responses.Ok + $" \"{TypeDataSettings.TerminalIdentification}\"";
            }
            else if (givenArguments.Count == 1)
            {
                string terminalIdentification = givenArguments[0];
                // Values of at most 12 characters are accepted, an empty one included. A value of
                // 13 or more characters leaves the setting unchanged and is answered with illegal.
                if (terminalIdentification.Length <= 12)
                {
                    // Stored before OK is assigned, so the acknowledgement is only sent after the
                    // assignment has returned.
                    TypeDataSettings.TerminalIdentification = terminalIdentification;

                    response = Responses.Ok;
                }
            }

            responseSender(XU1005Descriptor.CommandName, response);
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return XU1005Descriptor; }
        }
    }
}
