/*
 * Replies to the I4 command with a response holding a serial number. The response is built once in
 * the constructor and sent unchanged on every Execute call, whatever arguments the command
 * carries. The descriptor is a static instance shared by every I4Action.
 */
#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// PELLALIX command I4
    /// </summary>
    public sealed class I4Action : ISicsCommandAction
    {
        #region Constants and Fields

        /// <summary>
        /// the descriptor
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I4Descriptor = new SicsCommandDescriptor("I4", 0);

        /// <summary>
        /// the configured arguments
        /// </summary>
        private readonly string _arguments;

        #endregion

        #region .ctor

        /// <summary>
        /// initializes a new instance of <see cref="I4Action"/>.
        /// </summary>
        public I4Action(string serialNumber)
        {
            // A null or empty serial number throws ArgumentException, so the cached reply always
            // carries a non-empty serial number.
            if (string.IsNullOrEmpty(serialNumber))
            {
                throw new ArgumentException(@"Must not be null or empty", "serialNumber");
            }
            var commandBuilder = new SicsCommandBuilder();
            // The reply is the argument "A" followed by the serial number passed to
            // AddQuotedArgument.
            _arguments = commandBuilder.AddArgument("A")
                .AddQuotedArgument(serialNumber)
                .BuildArguments();
        }

        #endregion

        #region ISicsCommandAction Implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return I4Descriptor; }
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The command itself is never read here.
            responseSender(I4Descriptor.CommandName, _arguments);
        }

        #endregion
    }
}
