/*
 * Replies to the I2 command with a response built once from a type, a capacity and a unit. Execute
 * sends that cached text when the command has no arguments and "L" otherwise. The static
 * descriptor is shared by all instances.
 */
#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// PELLALIX command I2
    /// </summary>
    public sealed class I2Action : ISicsCommandAction
    {
        #region Constants and Fields

        /// <summary>
        /// the descriptor
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I2Descriptor = new SicsCommandDescriptor("I2", 0);

        /// <summary>
        /// the configured arguments
        /// </summary>
        private readonly string _arguments;

        #endregion

        #region .ctor

        /// <summary>
        /// initializes a new instance of <see cref="I2Action"/>.
        /// </summary>
        public I2Action(string type, string capacity, string unit)
        {
            // All three values are required: a null or empty value throws ArgumentException naming
            // the parameter. They are checked in the order type, capacity, unit, so only the first
            // failure is reported.
            if (string.IsNullOrEmpty(type))
            {
                throw new ArgumentException(@"Must not be null or empty", "type");
            }
            if (string.IsNullOrEmpty(capacity))
            {
                throw new ArgumentException(@"Must not be null or empty", "capacity");
            }
            if (string.IsNullOrEmpty(unit))
            {
                throw new ArgumentException(@"Must not be null or empty", "unit");
            }
            var commandBuilder = new SicsCommandBuilder();
            // After the leading "A" argument, the three values go to a single AddQuotedArgument
            // call with one space between each. For "X", "100", "g" the parts are X, space, 100,
            // space, g.
            _arguments = commandBuilder.AddArgument("A")
                .AddQuotedArgument(type, " ", capacity, " ", unit)
                .BuildArguments();
        }

        #endregion

        #region ISicsCommandAction Implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return I2Descriptor; }
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The request's arguments are not read for meaning, and their mere presence yields
            // "L".
            if (command.ParseArgumentList().Any())
            {
                responseSender(I2Descriptor.CommandName, "L");
            }
            else
            {
                responseSender(I2Descriptor.CommandName, _arguments);
            }
        }

        #endregion
    }
}
