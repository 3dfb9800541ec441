/*
 * Answers the M14 language command: with no argument it lists the supported languages one per
 * response line, sorted by their protocol number; with one argument it parses a terminal language
 * and answers with that language's line; more arguments get "L". Execute picks the case from the
 * argument count, and BuildQueryResponse formats every answer line.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class M14Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M14", 2);

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var argCount = command.ParseArgumentList().Count;

            if (argCount > 1)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            if (argCount == 0)
            {
                // Every Language enum value is mapped to its protocol language and sorted by
                // numeric code, so the listing order follows the codes sent, not the enum's
                // declaration order.
                var supportedLanguages = EnumHelper.GetValues<Language>()
                    .Select(x => x.ConvertToMtSicsLanguage())
                    .OrderBy(x => (int)x)
                    .ToArray();
                for (var i = 0; i < supportedLanguages.Length; i++)
                {
                    var mtSicsLanguage = supportedLanguages[i];
                    // Only the final line is marked "A" and earlier ones get "B"; with three
                    // languages, for example, the markers are B, B, A.
                    var response = BuildQueryResponse(mtSicsLanguage, i == supportedLanguages.Length - 1);
                    responseSender(CommandDescriptor.CommandName, response);
                }

                return;
            }

            Language terminalLanguage;
            // With one argument nothing is changed here: a parsable language is echoed back in the
            // same format as a listing line, and an unparsable one yields "L".
            if (!command.TryGetTerminalLanguage(0, out terminalLanguage))
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            responseSender(CommandDescriptor.CommandName,
                BuildQueryResponse(terminalLanguage.ConvertToMtSicsLanguage(), true));
        }

        /// <summary>
        /// Arguments go out in this order: marker, numeric code in invariant culture so the digits
        /// do not depend on the server locale, then the quoted display name.
        /// </summary>
        private static string BuildQueryResponse(MtSicsLanguage mtSicsLanguage, bool lastResponse)
        {
            return new SicsCommandBuilder()
                .AddArgument(lastResponse ? "A" : "B")
                .AddArgument(((int)mtSicsLanguage).ToString(CultureInfo.InvariantCulture))
                .AddQuotedArgument(mtSicsLanguage.GetDisplayName())
                .BuildArguments();
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        ///
        /// <value>
        /// The descriptor.
        /// </value>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }
    }
}
