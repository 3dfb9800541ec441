/*
 * Replies to the I5 command with a response holding a software identifier. The response is built
 * once in the constructor and sent unchanged on every Execute call, whatever arguments the command
 * carries. The descriptor is a static instance shared by every I5Action.
 */
#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// PELLALIX command I5
    /// </summary>
    public sealed class I5Action : ISicsCommandAction
    {
        #region Constants and Fields

        /// <summary>
        /// the descriptor
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I5Descriptor = new SicsCommandDescriptor("I5", 0);

        /// <summary>
        /// the configured arguments
        /// </summary>
        private readonly string _arguments;

        #endregion

        #region .ctor

        /// <summary>
        /// initializes a new instance of <see cref="I5Action"/>.
        /// </summary>
        public I5Action(string softwareId)
        {
            // A null or empty identifier throws ArgumentException, so the cached reply always
            // carries a non-empty value.
            if (string.IsNullOrEmpty(softwareId))
            {
                throw new ArgumentException(@"Must not be null or empty", "softwareId");
            }
            var commandBuilder = new SicsCommandBuilder();
            // The reply is the argument "A" followed by the identifier passed to
            // AddQuotedArgument.
            _arguments = commandBuilder.AddArgument("A")
                .AddQuotedArgument(softwareId)
                .BuildArguments();
        }

        #endregion

        #region ISicsCommandAction Implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return I5Descriptor; }
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The command itself is never read here.
            responseSender(I5Descriptor.CommandName, _arguments);
        }

        #endregion
    }
}
