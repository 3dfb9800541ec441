/*
 * Replies to the I1 command with a response built once in the constructor from up to four level
 * version strings. Execute sends that cached text when the command has no arguments and a bare "L"
 * otherwise. The descriptor is one static instance shared by every I1Action.
 */
#region Using

using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// PELLALIX command I1
    /// </summary>
    public sealed class I1Action : ISicsCommandAction
    {
        #region Constants and Fields

        /// <summary>
        /// The descriptor
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I1Descriptor = new SicsCommandDescriptor("I1", 0);

        /// <summary>
        /// the configured arguments
        /// </summary>
        private readonly string _arguments;

        #endregion

        #region .ctor

        /// <summary>
        /// initializes a new instance of <see cref="I1Action"/>.
        /// </summary>
        public I1Action(string level0Version, string level1Version, string level2Version, string level3Version)
        {
            // The first quoted argument joins the digit of each level whose version is non-empty.
            // It is followed by exactly four quoted version arguments, and the ternaries only turn
            // null into an empty string. For versions "1.0", null, "2.1", "" the digits are "02"
            // and the versions are "1.0", "", "2.1", "".
            var commandBuilder = new SicsCommandBuilder();
            _arguments = commandBuilder.AddArgument("A").AddQuotedArgument(
                (string.IsNullOrEmpty(level0Version) ? string.Empty : "0") +
                (string.IsNullOrEmpty(level1Version) ? string.Empty : "1") +
                (string.IsNullOrEmpty(level2Version) ? string.Empty : "2") +
                (string.IsNullOrEmpty(level3Version) ? string.Empty : "3"))
                .AddQuotedArgument(string.IsNullOrEmpty(level0Version) ? string.Empty : level0Version)
                .AddQuotedArgument(string.IsNullOrEmpty(level1Version) ? string.Empty : level1Version)
                .AddQuotedArgument(string.IsNullOrEmpty(level2Version) ? string.Empty : level2Version)
                .AddQuotedArgument(string.IsNullOrEmpty(level3Version) ? string.Empty : level3Version)
                .BuildArguments();
        }

        #endregion

        #region ISicsCommandAction Implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return I1Descriptor; }
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Any argument makes the reply "L" instead of the version list.
            if (command.ParseArgumentList().Any())
            {
                responseSender(I1Descriptor.CommandName, "L");
            }
            else
            {
                // The same string goes out on every call, so different versions need a new
                // instance.
                responseSender(I1Descriptor.CommandName, _arguments);
            }
        }

        #endregion
    }
}
