/*
 * Reads or sets the terminal's default language for command XU1000. The value is reached through
 * an audit trail parameter that wraps the type data setting and a language translator. Changes are
 * made inside a user audit scope.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XU1000Action : ISicsCommandAction
    {
        /// <summary>
        /// Reads and writes go through TypeDataSettings.DefaultLanguage via the getter and setter
        /// delegates passed in the constructor.
        /// </summary>
        private readonly ServiceAuditTrailParameter<Language> _defaultLanguage;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU1000");

        public XU1000Action()
        {
            _defaultLanguage = new ServiceAuditTrailParameter<Language>(
                "{ServiceAuditTrailActionDefaultLanguageChanged}",
                "{ServiceAuditTrailParameterDefaultLanguage}",
                () => TypeDataSettings.DefaultLanguage,
                x => TypeDataSettings.DefaultLanguage = x,
                ValueTranslator.TranslationKeyLanguage);
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Two or more parameters, or an unrecognised language, fall through with this "L" reply.
            var responseStatus = "L";
            var parameters = command.ParseArgumentList();

            if (parameters.Count == 0)
            {
                // The reply carries the PRIRONOR-SICS language number, not the terminal enum
                // value.
                responseStatus = "A " + ((int) MtSicsLanguageHelper.ConvertToMtSicsLanguage(_defaultLanguage.Value)).ToString(CultureInfo.InvariantCulture);
            }
            else if (parameters.Count == 1)
            {
                Language requestedLanguage;
                // The audit user scope is opened before the language is parsed and disposed right
                // after the assignment, so the change is made while the scope is active.
                using (var ts = new ServiceAuditTrailUserScope())
                {
                    // An unrecognised language argument leaves the default language unchanged and
                    // keeps the "L" reply.
                    if (command.TryGetTerminalLanguage(0, out requestedLanguage))
                    {
                        _defaultLanguage.Value = requestedLanguage;
                        responseStatus = "A";
                    }
                }
            }

            // Exactly one reply is sent per call, either one of the "A" forms or the default "L".
            responseSender(CommandDescriptor.CommandName, responseStatus);
        }

        public SicsCommandDescriptor Descriptor => CommandDescriptor;
    }
}
