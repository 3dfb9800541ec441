using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.CommandActions
{
    /// <summary>
    /// Implements the XU0010 SICS command.
    /// </summary>
    public class XU0010Action : ISicsCommandAction
    {
        #region Fields

        /// <summary>
        /// Holds the device interface whose display title this command sets.
        /// </summary>
        private readonly IAis _ais;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor XU0010Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0010");

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public XU0010Action(IAis ais)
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
            // Exactly one argument is required. Any other count gets "L" and leaves the title
            // unchanged.
            IList<string> args = command.ParseArgumentList();

            if (args.Count == 1)
            {
                // The argument is used as the title without further checks, so an empty argument
                // sets an empty title.
                _ais.DisplayTitle = args[0];
                responseSender.Invoke(command.CommandName, "A");
                return;
            }

            responseSender.Invoke(command.CommandName, "L");
        }

        /// <summary>
        /// Accesses the command descriptor of the XU0010 command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return XU0010Descriptor;
            }
        }

        #endregion
    }
}
