using System.Collections.Generic;
using System.Linq;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;

using PRIRONOR.DaVinci.Base.Collections;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    /// <summary>
    /// A set of <see cref="ISicsCommandAction"/> that represents the commands that
    /// the server can handle.
    /// </summary>
    public class CommandSet
    {
        private readonly Dictionary<string, ISicsCommandAction> _commandActions = new Dictionary<string, ISicsCommandAction>();
        private readonly List<LockException> _lockExceptions = new List<LockException>();

        /// <summary>
        /// Add command action to command set.
        /// </summary>
        /// <param name="commandAction">Command action to be added.</param>
        public void AddCommandAction(ISicsCommandAction commandAction)
        {
            // Throws if a command with the same name is already in the set, so each command name
            // maps to exactly one action.
            _commandActions.Add(commandAction.Descriptor.CommandName, commandAction);
        }

        /// <summary>
        /// Add a command name as lock exception to command set.
        /// </summary>
        /// <param name="lockException">Command name to be added.</param>
        /// <param name="lockCategory">Command category to be added.</param>
        public void AddLockException(string lockException, string lockCategory)
        {
            _lockExceptions.Add(new LockException(lockException, lockCategory));
        }


        /// <summary>
        /// Add all commands of a a command set to this one.
        /// </summary>
        /// <param name="commandSet">command set to be copied into this.</param>
        public void Add(CommandSet commandSet)
        {
            ParameterHelper.ThrowIfNull(commandSet, "commandSet");
            // Only names missing here are copied, so on a name clash the action already in this
            // set wins and nothing throws.
            commandSet._commandActions.Keys.Except(_commandActions.Keys).DoForEach(x => _commandActions.Add(x, commandSet._commandActions[x]));
            // Lock exceptions are matched by command name only; an incoming entry whose name
            // exists here is dropped even if its category differs.
            _lockExceptions.AddRange(commandSet._lockExceptions.Where(
                x => _lockExceptions.All(item => item.CommandName != x.CommandName)));
          
        }

        /// <summary>
        /// Gets a command depending on name.
        /// </summary>
        /// <param name="commandName">Command name.</param>
        /// <param name="commandAction">Command action.</param>
        /// <returns>True if command with given name was found.</returns>
        public bool TryGetCommand(string commandName, out ISicsCommandAction commandAction)
        {
            ParameterHelper.ThrowIfNullOrEmpty(commandName, "commandName");
            // Null or empty names throw before lookup; any other unknown name returns false with a
            // null action.
            return _commandActions.TryGetValue(commandName, out commandAction);
        }

        private class LockException
        {
            public LockException(string commandName, string commandCategory)
          {
              CommandName = commandName;
              CommandCategory = commandCategory;
          }

            public string CommandName { get; private set; }
            public string CommandCategory { get; private set; }
        }

        /// <summary>
        /// Returns a copy, so callers may keep or enumerate it while the set changes.
        /// </summary>
        public IEnumerable<string> CommandNames { get { return _commandActions.Keys.ToArray(); } }
        public IEnumerable<string> LockExceptions { get { return _lockExceptions.Select(l => l.CommandName).ToArray(); } }

        /// <summary>
        /// Registers command actions and lock exceptions at server.
        /// Unregisters command actions and lock exceptions of the current command set
        /// that are not part of this one.
        /// </summary>
        /// <param name="server">PRIRONOR-SICS server to register command.</param>
        /// <param name="currentCommandSet">Command set currently registered at the server.</param>
        public void Register(ISicsServer server, CommandSet currentCommandSet)
        {
            // removed commands
            foreach (var command in currentCommandSet._commandActions.Keys.Except(_commandActions.Keys))
            {
                // The action removed is the one from the current set, which is the instance the
                // server holds.
                server.RemoveCommandAction(currentCommandSet._commandActions[command]);
            }

            // added commands
            foreach (var command in _commandActions.Keys.Except(currentCommandSet._commandActions.Keys))
            {
                server.AddCommandAction(_commandActions[command]);
            }

            // removed exceptions
            foreach (var a in currentCommandSet._lockExceptions.Where(
                x => _lockExceptions.All(item => item.CommandName != x.CommandName)))
            {
                server.RemoveLockException(a.CommandName);
                if (!string.IsNullOrEmpty(a.CommandCategory))
                {
                    // The category is locked again when its exception is removed.
                    server.LockCommandCategory(a.CommandCategory);
                }
            }

            // added exceptions
            foreach (var a in _lockExceptions.Where(
                x => currentCommandSet._lockExceptions.All(item => item.CommandName != x.CommandName)))
            {
                server.AddLockException(a.CommandName);
                if (!string.IsNullOrEmpty(a.CommandCategory))
                {
                    // Adding an exception still locks its category, so the category as a whole
                    // stays locked and only the named command is let through.
                    server.LockCommandCategory(a.CommandCategory);
                }
            }
        }
    }
}
