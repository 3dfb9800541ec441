/*
 * Handles the K command on the production terminal: it sets the key mode of the IAis instance
 * given at construction from a single numeric argument and replies to the sender. Valid input
 * selects one of four KeyMode values and gets the reply "A"; a wrong argument count or an unknown
 * mode changes nothing and gets the reply "L". Descriptor exposes the shared static KDescriptor.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.CommandActions
{
    /// <summary>
    /// Implements the K SICS command.
    /// </summary>
    public class KAction : ISicsCommandAction
    {
        #region Fields

        private readonly IAis _ais;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor KDescriptor = new SicsCommandDescriptor("K", 1);

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public KAction(IAis ais)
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

            // Zero or several arguments are rejected before any state changes.
            if (args.Count != 1)
            {
                responseSender(command.CommandName, "L");
                return;
            }

            string mode = args[0];

            // Matching is exact string comparison, so "3" selects Send while "03" or " 3" falls to
            // the default branch. Example: an argument list of ["4"] sets ExecuteAndSend and
            // replies "A".
            switch (mode)
            {
                case "1":
                    _ais.KeyMode = KeyMode.Execute;
                    break;
                case "2":
                    _ais.KeyMode = KeyMode.Ignore;
                    break;
                case "3":
                    _ais.KeyMode = KeyMode.Send;
                    break;
                case "4":
                    _ais.KeyMode = KeyMode.ExecuteAndSend;
                    break;
                default:
                    // Returns here so the success reply below is never sent for an unknown mode.
                    responseSender(command.CommandName, "L");
                    return;
            }

            responseSender(command.CommandName, "A");
        }

        /// <summary>
        /// Accesses the command descriptor of the command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return KDescriptor;
            }
        }

        #endregion
    }
}
