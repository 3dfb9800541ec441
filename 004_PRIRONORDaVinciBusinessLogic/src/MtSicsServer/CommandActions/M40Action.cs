/*
 * Handles the M40 command, which reads or writes the stored M40 value. With no argument it replies
 * "A" followed by the stored value as an integer. With one argument it parses that integer into a
 * WsActionOpeningWith, stores it in the balance settings and replies "A". With more arguments it
 * replies "L". ParseArgument turns each caught parse or conversion failure into null, which
 * Execute answers with "L".
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Globalization;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    internal class M40Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M40", 2);

        private static readonly ILog Log = LogManager.GetLogger(typeof(M40Action));

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        /// <summary>
        /// Returns null instead of throwing for non-numeric text (FormatException), for numbers
        /// outside the int range (OverflowException) and for an ArgumentException from either call;
        /// for example "abc" is logged and gives null.
        /// </summary>
        private static WsActionOpeningWith? ParseArgument(string argument)
        {
            try
            {
                return
                    WsActionOpeningWithExtension.ConvertToWsActionOpeningWith(int.Parse(argument, CultureInfo.InvariantCulture));
            }
            catch (ArgumentException exception)
            {
                LogArgumentParsingError(argument, exception);
            }
            catch (FormatException exception)
            {
                LogArgumentParsingError(argument, exception);
            }
            catch (OverflowException exception)
            {
                LogArgumentParsingError(argument, exception);
            }

            return null;
        }

        private static void LogArgumentParsingError(string argument, Exception exceptionDuringParsing)
        {
            Log.ErrorFormat("Error when parsing argument '{0}'. Exception: {1}", argument, exceptionDuringParsing);
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();

            // Checked before the zero case: two or more arguments are rejected with "L" without
            // touching the settings.
            if (arguments.Count > 1)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            if (arguments.Count == 0)
            {
                // The capacity of 10 is only an initial size; for example, a stored value
                // converting to 3 gives the reply "A 3".
                var response = new System.Text.StringBuilder(10).Append("A ")
                    .Append((SystemSettings.Balance.CurrentM40Value.ConvertToInt()));
                responseSender(CommandDescriptor.CommandName, response.ToString());
                return;
            }

            var argumentMode = ParseArgument(arguments.First());
            if (argumentMode == null)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            // The setting changes only after a successful parse, so a rejected argument leaves the
            // stored value as it was.
            SystemSettings.Balance.CurrentM40Value = argumentMode.Value;
            responseSender(CommandDescriptor.CommandName, "A");
        }
    }
}
