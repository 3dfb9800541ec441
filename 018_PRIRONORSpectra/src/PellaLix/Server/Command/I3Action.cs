/*
 * Replies to the I3 command with a response built once from a software version and a type
 * definition number. Unlike I1 and I2, Execute ignores the command's arguments and always sends
 * the cached text.
 */
#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// PELLALIX command I3
    /// </summary>
    public sealed class I3Action : ISicsCommandAction
    {
        #region Constants and Fields

        /// <summary>
        /// the descriptor
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I3Descriptor = new SicsCommandDescriptor("I3", 0);

        /// <summary>
        /// the configured arguments
        /// </summary>
        private readonly string _arguments;

        #endregion

        #region .ctor

        /// <summary>
        /// initializes a new instance of <see cref="I3Action"/>.
        /// </summary>
        public I3Action(string softwareVersion, string typeDefinitionNumber)
        {
            // Both values must be non-empty. The first null or empty one throws ArgumentException
            // naming it, before any builder is created.
            if (string.IsNullOrEmpty(softwareVersion))
            {
                throw new ArgumentException(@"Must not be null or empty", "softwareVersion");
            }
            if (string.IsNullOrEmpty(typeDefinitionNumber))
            {
                throw new ArgumentException(@"Must not be null or empty", "typeDefinitionNumber");
            }
            var commandBuilder = new SicsCommandBuilder();
            // After the leading "A" argument, the version, a single space and the type definition
            // number are passed to one AddQuotedArgument call.
            _arguments = commandBuilder.AddArgument("A")
                .AddQuotedArgument(softwareVersion, " ", typeDefinitionNumber)
                .BuildArguments();
        }

        #endregion

        #region ISicsCommandAction Implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return I3Descriptor; }
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // No argument check is made here, so a request with arguments gets the same reply as
            // one without.
            responseSender(I3Descriptor.CommandName, _arguments);
        }

        #endregion
    }
}
