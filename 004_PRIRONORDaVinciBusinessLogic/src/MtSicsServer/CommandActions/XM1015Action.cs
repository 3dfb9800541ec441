using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;


namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// An action to query or set service contact info.
    /// </summary>
    public class XM1015Action : ISicsCommandAction
    {
        /// <summary>
        /// The XM1015 command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1015");

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">The received SICS command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            int argumentCount = command.ParseArgumentList().Count;
            // Zero arguments lists every line, one argument returns the line with that number, and
            // two arguments set that line's text.
            if (argumentCount > 2)
            {
                responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }

            if (argumentCount == 0)
            {
                // Query the entire service contact info.
                var serviceContactInfo = TypeDataSettings.Service.ServiceContactInfo;
                // All but the last line are sent with Intermediate status and the last with Ack.
                // If LineCount is 0, no response at all is sent.
                for (int i = 0; i < serviceContactInfo.LineCount; i++)
                {
                    string response = BuildQueryResponse(serviceContactInfo, i, i == serviceContactInfo.LineCount - 1);
                    responseSender(CommandDescriptor.CommandName, response);
                }

                return;
            }

            // Query line.
            int textLineNumber;
            // Line numbers are zero based and limited to 0 through 7. The same check applies to
            // both the query and the set, so the number is validated before either path.
            if (!command.TryGetIntArgument(0, out textLineNumber) || textLineNumber < 0 || textLineNumber >= 8)
            {
                responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }

            if (argumentCount == 1)
            {
                // Query a single line.
                var serviceContactInfo = TypeDataSettings.Service.ServiceContactInfo;
                string response = BuildQueryResponse(serviceContactInfo, textLineNumber, true);
                responseSender(CommandDescriptor.CommandName, response);
                return;
            }

            // Set a single line.
            string text;
            // Text is limited to 40 characters. Longer or unreadable text is rejected before the
            // audit parameter is created.
            if (!command.TryGetString(1, 40, out text))
            {
                responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }

            // The parameter is created per request because the line number is captured in the
            // getter, the setter and the audit name. The name is one based, so line 0 is logged as
            // ServiceContactInfoLine1. The setter replaces the whole object with a copy that has
            // the new line, so it never edits the stored one in place.
            var parameter = new ServiceAuditTrailParameter<string>(
                "{ServiceAuditTrailActionServiceContactInfoChanged}",
                string.Format(CultureInfo.InvariantCulture, "{{ServiceAuditTrailParameterServiceContactInfoLine{0}}}", textLineNumber + 1),
                () => TypeDataSettings.Service.ServiceContactInfo[textLineNumber],
                x => { TypeDataSettings.Service.ServiceContactInfo = TypeDataSettings.Service.ServiceContactInfo.CopyWithText(textLineNumber, x); },
                x => x);

            // The set runs inside the user scope so the audit entry belongs to it. The Ack is sent
            // after the new contact info is stored.
            using (new ServiceAuditTrailUserScope())
            {
                parameter.Value = text;
                responseSender(CommandDescriptor.CommandName, SicsStatus.Ack);
            }
        }

        /// <summary>
        /// Gets the command descriptor this action is bound to.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Builds an XM1015 query response.
        /// </summary>
        /// <param name="serviceContactInfo">The object containing the text lines.</param>
        /// <param name="textLineNumber">The number of the text line the response should contain [0..7].</param>
        /// <param name="lastResponse">Whether the response should be an intermediate or the last one when querying multiple lines.</param>
        /// <returns>The query response.</returns>
        private static string BuildQueryResponse(ServiceContactInfo serviceContactInfo, int textLineNumber, bool lastResponse)
        {
            // The response is the status, then the line number, then the quoted text. Line 2 in
            // the middle of a full listing gives Intermediate, 2, then the quoted text of line 2.
            return new SicsCommandBuilder().
                AddArgument(lastResponse ? SicsStatus.Ack : SicsStatus.Intermediate).
                AddArgument(textLineNumber.ToString(CultureInfo.InvariantCulture)).
                AddQuotedArgument(serviceContactInfo[textLineNumber]).
                BuildArguments();
        }
    }
}
