using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    /// <summary>
    /// Class representing all commands that are forwarded and all exceptions.
    /// </summary>
    public class ForwardAllCommandsStrategy : ICommandForwardingStrategy
    {
        private readonly IDictionary<string, string> _exceptions = new Dictionary<string, string>();

        public ForwardAllCommandsStrategy(IEnumerable<string> forwardingExceptions)
        {
            // Distinct is required because Dictionary.Add throws on a repeated name.
            foreach (string exceptionName in forwardingExceptions.Distinct())
            {
                _exceptions.Add(exceptionName, exceptionName);
            }
        }

        /// <summary>
        /// Returns the command category of a SICS command.
        /// </summary>
        /// <param name="command">SICS command</param>
        /// <returns>Command category</returns>
        public string GetCommandCategory(SicsCommand command)
        {
            // Names shorter than two characters have no prefix and fall through to the empty
            // category.
            if (command.CommandName.Length >= 2)
            {
                var category = command.CommandName.Substring(0, 2);
                switch (category)
                {
                    // System commands get a null category, which differs from the empty string
                    // returned for ordinary commands.
                    case "XA":
                    case "XU": 
                        return null;
                    // Only these prefixes form a named category, e.g. "XP0" gives "XP"; any other
                    // name like "S" or "SI" gives "".
                    case "XP":
                    case "XM":
                        return category;

                    default:
                        break;
                }
            }

            return ""; // Empty string category
        }

        /// <summary>
        /// Check if command name is forwarded
        /// </summary>
        /// <returns>True if command name will be forwarded</returns>
        public bool IsForwarded(string commandName)
        {
            // A null or empty name is never forwarded; otherwise everything is forwarded except XA
            // and XU names and names listed as exceptions, compared ordinally and
            // case-sensitively.
            return
                    (!String.IsNullOrEmpty(commandName)
                    && !commandName.StartsWith("XA", StringComparison.Ordinal) // System commands are never forwarded
                    && !commandName.StartsWith("XU", StringComparison.Ordinal)
                    && !_exceptions.ContainsKey(commandName))
                    ? true : false;
        }
    }

    /// <summary>
    /// Class representing no command that is forwarded and no exceptions.
    /// </summary>
    public class ForwardNoCommandsStrategy : ICommandForwardingStrategy
    {

        public string GetCommandCategory(SicsCommand command)
        {
            // Categorises exactly like the forward-all strategy, so lock categories stay the same
            // whichever strategy is active.
            if (command.CommandName.Length >= 2)
            {
                var category = command.CommandName.Substring(0, 2);
                switch (category)
                {
                    case "XA":
                    case "XU":
                        return null;
                    case "XP":
                    case "XM":
                        return category;

                    default:
                        break;
                }
            }

            return ""; // Empty string category
        }

        /// <summary>
        /// Check if command name is forwarded
        /// </summary>
        /// <returns>Always false</returns>
        public bool IsForwarded(string commandName)
        {
            // Every command is kept local, system commands included.
            return false;
        }
    }
}
