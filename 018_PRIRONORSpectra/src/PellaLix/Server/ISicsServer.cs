using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.PellaLix.Server.Command;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    /// <summary>
    /// Server handling SICS commands.
    /// </summary>
    public interface ISicsServer : IDisposable
    {      
        /// <summary>
        /// Raised when ClientPort is replaced, so that dependent subscriptions can follow the
        /// change.
        /// </summary>
        event EventHandler<EventArgs> ClientPortChanged;

        /// <summary>
        /// Raised for failures that the server did not turn into a client reply.
        /// </summary>
        event EventHandler<UnhandledExceptionEventArgs> OnUnhandledException;

        /// <summary>
        /// Sets the port recieving commands and over which commands and responses are sent
        /// </summary>
        /// <value>The client port.</value>
        ISicsPort ClientPort { get; set; }

        /// <summary>
        /// Gets the handled commands.
        /// </summary>
        /// <value>The handled commands.</value>
        IEnumerable<SicsCommandDescriptor> HandledCommands { get; }

        /// <summary>
        /// The response to send to the client when an unknown command is received.
        /// </summary>
        string UnknownCommandResponse { get; set; }

        /// <summary>
        /// Locks exceution of the specified command category.
        /// </summary>
        /// <param name="commandCategory">The command category to lock.</param>
        void LockCommandCategory(string commandCategory);

        /// <summary>
        /// Unlocks exceution of the specified command category.
        /// </summary>
        /// <param name="commandCategory">The command category to unlock.</param>
        void UnlockCommandCategory(string commandCategory);

        /// <summary>
        /// Adds a lock exception for the specifed command by name.
        /// </summary>
        /// <param name="commandName">Name of the command.</param>
        void AddLockException(string commandName);

        /// <summary>
        /// Removes the command lock exception for the specifed command if the command exception has been added previously.
        /// </summary>
        /// <param name="commandName">Name of the command.</param>
        void RemoveLockException(string commandName);

        /// <summary>
        /// Reports whether the given category as a whole is locked.
        /// </summary>
        bool IsCommandCategoryLocked(string commandCategory);

        /// <summary>
        /// Checks the category lock together with any lock exception registered for the command
        /// name.
        /// </summary>
        bool IsCommandLocked(string commandName, string commandCategory);

        void AddCommandAction(ISicsCommandAction commandAction);

        void RemoveCommandAction(ISicsCommandAction commandAction);

        /// <summary>
        /// Sends to the client if one is connected. The name implies it does not fail when no
        /// client is present.
        /// </summary>
        void TrySendCommandToClient(string name, string arguments);       
    }
}
