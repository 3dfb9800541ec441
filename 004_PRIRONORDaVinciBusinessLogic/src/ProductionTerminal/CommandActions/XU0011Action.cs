using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.Communication;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.CommandActions
{
    /// <summary>
    /// Implements the XU0011 SICS command.
    /// </summary>
    public class XU0011Action : ISicsCommandAction
    {
        #region Fields

        /// <summary>
        /// Holds the device interface whose display lines this command sets.
        /// </summary>
        private readonly IAis _ais;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XU0011Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0011");

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public XU0011Action(IAis ais)
        {
            _ais = ais;
        }

        #endregion

        #region ISicsCommandAction impl.

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        /// <param name="responseSender">The sends the responses to the command.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> args = command.ParseArgumentList();

            // Line parsing happens only after the check has passed, so int.Parse runs only on text
            // that NumberHelper already accepted.
            if (CheckXu0011Arguments(args))
            {
                int line = int.Parse(args[0], CultureInfo.InvariantCulture);

                // The second argument is used as the line's text without further checks.
                _ais.SetDisplayLine(line, args[1]);

                responseSender.Invoke(command.CommandName, "A");
                return;
            }

            responseSender.Invoke(command.CommandName, "L");
        }

        /// <summary>
        /// Performs a check of the XU0011 arguments.
        /// </summary>
        private static bool CheckXu0011Arguments(IList<string> arguments)
        {
            if (arguments.Count != 2)
            {
                return false;
            }

            string lineString = arguments[0];

            int? line = NumberHelper.ParseInt(lineString);

            // Values 0, 1 and 2 pass. For example, 3 or -1 is answered with "L", and so is text
            // that does not parse.
            if (!line.HasValue || line > 2 || line < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accesses the command descriptor of the XU0011 command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XU0011Descriptor;
            }
        }

        #endregion
    }
}
