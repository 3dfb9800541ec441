/*
 * Reads and sets the system balance setting CurrentM37Value through the M37 command. No argument
 * answers "A" followed by the setting as an integer. One argument is parsed as an integer,
 * converted to a WsActionOpeningWith value, stored and answered with "A". An unparsable argument,
 * or more than one argument, answers "L".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Allows to get and set the current open with configuration.
    /// </summary>
    internal class M37Action : ISicsCommandAction
    {
        private static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M37", 2);
        private static readonly ILog Log = LogManager.GetLogger(typeof(M37Action));

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            if (arguments.Count > 1)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            if (!arguments.Any()) // PRQA S 4047
            {
                // Return current mode settings
                var result = new StringBuilder(10);
                result.Append("A ");
                // ConvertToInt gives the numeric form, so a query answer looks like "A 2" for a
                // setting whose integer value is 2.
                result.Append(SystemSettings.Balance.CurrentM37Value.ConvertToInt());
                responseSender(CommandDescriptor.CommandName, result.ToString());
            }
            else
            {
                var m37Argument = ParseArgument(arguments[0]);
                if (!m37Argument.HasValue)
                {
                    responseSender(CommandDescriptor.CommandName, "L");
                    return;
                }

                SystemSettings.Balance.CurrentM37Value = m37Argument.Value;
                responseSender(CommandDescriptor.CommandName, "A");
            }
        }

        /// <summary>
        /// Returns null for any failure it catches so Execute can answer "L": non-numeric text
        /// throws FormatException, a number outside the int range throws OverflowException, and an
        /// ArgumentException, whether from int.Parse on null or from the conversion, is caught as
        /// well. For example, "abc" is logged and yields null.
        /// </summary>
        private static WsActionOpeningWith? ParseArgument(string argument)
        {
            try
            {
                return int.Parse(argument, CultureInfo.InvariantCulture).ConvertToWsActionOpeningWith();
            }
            catch (ArgumentException exc)
            {
                LogArgumentParsingError(argument, exc);
            }
            catch (FormatException exc)
            {
                LogArgumentParsingError(argument, exc);
            }
            catch (OverflowException exc)
            {
                LogArgumentParsingError(argument, exc);
            }

            return null;
        }

        private static void LogArgumentParsingError(string argument, Exception exceptionDuringParsing)
        {
            Log.ErrorFormat("Error when parsing argument '{0}'. Exception: {1}", argument, exceptionDuringParsing);
        }
    }
}
