/*
 * Answers a listing command by replying once for each command the server handles in one configured
 * category, sorted by level and then name. The constructor fixes the server, the category, and the
 * descriptor whose name heads every response. Execute reads the server's handled commands anew on
 * each call and pushes the results through the supplied sender.
 */
#region Using

using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// PELLALIX command list
    /// </summary>
    public sealed class CommandListAction : ISicsCommandAction
    {
        #region Fields

        /// <summary>
        /// The descriptor
        /// </summary>
        private readonly SicsCommandDescriptor _descriptor;

        /// <summary>
        /// the sics server
        /// </summary>
        private readonly ISicsServer _sicsServer;

        /// <summary>
        /// the command category
        /// </summary>
        private readonly string _commandCategory;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandListAction"/> class.
        /// </summary>
        /// <param name="sicsServer">The <see cref="ISicsServer"/> </param>
        /// <param name="sicsCommandDescriptor">The <see cref="SicsCommandDescriptor"/></param>
        /// <param name="commandCategory">the command category</param>
        public CommandListAction(ISicsServer sicsServer, SicsCommandDescriptor sicsCommandDescriptor, string commandCategory)
        {
            // Each argument is checked with ParameterHelper.ThrowIfNull before any field is
            // assigned.
            ParameterHelper.ThrowIfNull(sicsServer, "sicsServer");
            ParameterHelper.ThrowIfNull(sicsCommandDescriptor, "sicsCommandDescriptor");
            ParameterHelper.ThrowIfNull(commandCategory, "commandCategory");
            _sicsServer = sicsServer;
            _descriptor = sicsCommandDescriptor;
            _commandCategory = commandCategory;
        }

        #endregion

        #region ISicsCommandAction implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor { get { return _descriptor; } }

        /// <summary>
        /// Execute the command list action
        /// </summary>
        /// <param name="command">The <see cref="SicsCommand"/></param>
        /// <param name="responseSender">The <see cref="CommandSender"/></param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Any argument at all turns the request into a single "L" reply, and nothing is
            // listed.
            if (command.ParseArgumentList().Any())
            {
                responseSender(_descriptor.CommandName, "L");
                return;
            }

            var commandBuilder = new SicsCommandBuilder();
            // The query is deferred, so HandledCommands is filtered and sorted only when the loop
            // below runs. The category match is an exact, case-sensitive string comparison.
            var commands = from descriptor in _sicsServer.HandledCommands
                           where _commandCategory == descriptor.CommandCategory
                           orderby descriptor.CommandLevel, descriptor.CommandName
                           select descriptor;
            // Each descriptor is sent one step late, so the code knows whether it is the last one.
            // Every earlier entry is tagged "B" and only the final one "A". For descriptors (0,
            // I1), (0, I2), (1, X), the replies are B 0 "I1", B 0 "I2", A 1 "X". The level is
            // written with the invariant culture.
            SicsCommandDescriptor lastCommand = null;
            foreach (var commandDescriptor in commands)
            {
                if (lastCommand != null)
                {
                    responseSender(_descriptor.CommandName, commandBuilder.Reset().AddArgument("B").AddArgument(lastCommand.CommandLevel.ToString(System.Globalization.CultureInfo.InvariantCulture)).AddQuotedArgument(lastCommand.CommandName).BuildArguments());
                }
                lastCommand = commandDescriptor;
            }
            // Null here means no command matched the category, and then no response is sent at
            // all.
            if (lastCommand != null)
            {
                responseSender(_descriptor.CommandName, commandBuilder.Reset().AddArgument("A").AddArgument(lastCommand.CommandLevel.ToString(System.Globalization.CultureInfo.InvariantCulture)).AddQuotedArgument(lastCommand.CommandName).BuildArguments());
            }
        }

        #endregion
    }
}
