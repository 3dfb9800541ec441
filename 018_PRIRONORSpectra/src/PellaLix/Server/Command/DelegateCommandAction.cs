/*
 * Pairs a fixed descriptor with a CommandExecutor delegate. Descriptor returns the instance given
 * to the constructor, and Execute forwards each command and response sender to the delegate
 * unchanged.
 */
#region Using

using System;
using PRIRONOR.Spectra.PellaLix.Core;

#endregion

namespace PRIRONOR.Spectra.PellaLix.Server.Command
{
    /// <summary>
    /// A delegate based implementation of <see cref="ISicsCommandAction"/>
    /// </summary>
    public class DelegateCommandAction : ISicsCommandAction
    {
        #region Fields

        /// <summary>
        /// executes a command
        /// </summary>
        private readonly CommandExecutor _commandExecutor;

        /// <summary>
        /// the descriptor
        /// </summary>
        private readonly SicsCommandDescriptor _commandDescriptor;

        #endregion

        #region .ctors

        /// <summary>
        /// constructor
        /// </summary>
        public DelegateCommandAction(SicsCommandDescriptor commandDescriptor, CommandExecutor commandExecutor)
        {
            // Both arguments are rejected with ArgumentNullException when null, so Execute can
            // call the delegate without checking it first.
            if ( commandDescriptor == null )
            {
                throw new ArgumentNullException("commandDescriptor");
            }
            if ( commandExecutor == null )
            {
                throw new ArgumentNullException("commandExecutor");
            }
            _commandDescriptor = commandDescriptor;
            _commandExecutor = commandExecutor;
        }

        #endregion

        #region ISicsCommandAction Implementation

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor { get {  return _commandDescriptor; } }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The delegate alone decides what, if anything, is replied, and any exception it
            // throws reaches the caller.
            _commandExecutor(command, responseSender);
        }
        #endregion
    }
}
