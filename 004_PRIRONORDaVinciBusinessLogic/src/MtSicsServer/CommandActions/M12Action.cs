using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action to Trigger a beep either error/warning/OK
    /// </summary>
    public class M12Action : ISicsCommandAction
    {
        #region Static Members

        /// <summary>
        /// M12
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("M12", SicsCommandType.SetWithParameterAndTrigger);

        #endregion Static Members

        #region Private Fields

        /// <summary>
        /// Set once in the constructor, which rejects null.
        /// </summary>
        private readonly ITerminalSpeaker _terminalSpeaker;

        #endregion Private Fields

        #region ISicsCommandAction Members

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        /// <summary>
        /// Maps the given number with a string needed for this command
        /// '0', '1', '2'
        /// </summary>
        private readonly Dictionary<string, BeepVariant> _beepVariantMap = new Dictionary<string, BeepVariant>()
        {
            { "0", BeepVariant.Warning },
            { "1", BeepVariant.Info },
            { "2", BeepVariant.Error }
        };

        #endregion ISicsCommandAction Members

        #region Public Members

        /// <summary>
        /// Constructor for a new M12Action
        /// </summary>
        /// <param name="terminalSpeaker">The terminal speaker used for playing sounds</param>
        public M12Action(ITerminalSpeaker terminalSpeaker)
        {
            ParameterHelper.ThrowIfNull(terminalSpeaker, "terminalSpeaker");
            _terminalSpeaker = terminalSpeaker;
        }

        /// <summary>
        /// Method used for execution of the command
        /// </summary>
        /// <param name="command">The command recieved from the client</param>
        /// <param name="responseSender">Action to send info/result back to the client</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();

            // No argument reports the default variant, one argument plays a beep, and more are a
            // parameter error.
            switch (arguments.Count)
            {
                case 0:
                    // The query always reports the warning variant's key, "0". It never reports
                    // the last beep played.
                    string response = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0} {1}",
                        SicsRespondCode.Ok,
                        GetBeepVariantStringArgument(BeepVariant.Warning));
                    responseSender(CommandDescriptor.CommandName, response);
                    break;
                case 1:
                    PlayBeepAndRespond(arguments[0], responseSender);
                    break;
                default:
                    responseSender(CommandDescriptor.CommandName, SicsRespondCode.Parametererror);
                    break;
            }
        }

        #endregion Public Members

        #region Private Members

        /// <summary>
        /// Plays a beep according to the passed argument and sends the result to the client
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="responseSender"></param>
        private void PlayBeepAndRespond(string argument, CommandSender responseSender)
        {
            BeepVariant variant;
            // An unknown argument plays no sound and returns a parameter error.
            if (!TryParseArgument(argument, out variant))
            {
                responseSender(CommandDescriptor.CommandName, SicsRespondCode.Parametererror);
                return;
            }

            // Play the sound and respond
            _terminalSpeaker.Beep(variant, 200);
            responseSender(CommandDescriptor.CommandName, SicsRespondCode.Ok);
        }

        /// <summary>
        /// Tries to parse the passed argument into a BeepVariant object
        /// </summary>
        /// <param name="argument">The passed argument (format '0', '1', '2')</param>
        /// <param name="beepVariant">The resulting beep variant</param>
        /// <returns>true is the parsing went successfull, otherwise false</returns>
        private bool TryParseArgument(string argument, out BeepVariant beepVariant)
        {
            // The out value must be assigned even on failure. Callers ignore it when false is
            // returned.
            beepVariant = BeepVariant.Warning;

            if (!_beepVariantMap.ContainsKey(argument))
            {
                return false;
            }

            // Lookup the variant in the dictionary
            beepVariant = _beepVariantMap[argument];
            return true;
        }

        private string GetBeepVariantStringArgument(BeepVariant beepVariant)
        {
            // Returns the first occurrence of the beepVariant in the map
            // so basically it returns the string key for the beepvariant value
            return _beepVariantMap.Single(b => b.Value == beepVariant).Key;
        }

        #endregion Private Members
    }
}
