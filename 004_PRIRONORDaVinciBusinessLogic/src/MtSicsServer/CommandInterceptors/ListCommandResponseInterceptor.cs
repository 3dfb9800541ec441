using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors
{
    /// <summary>
    /// This class is responsible to merge responses of local and forwarded response of the 
    /// list commands I0, XM0000 and XP0000.
    /// Two lists must be merged.
    /// THe first list contains the X-commands as present remotely.
    /// The second list contains all commands present locally.
    /// 
    /// The local command list contains also the forwarded remote commands. But these have different
    /// descriptions. I.e. the forwarded command X 123 has a description REMOTE COMMAND 123.
    /// These commands must be replaced by the remote commands.
    /// A remote command which is not an X-command must be added to the locol list if the command name sorts lower than the predecessing
    /// local command or if the local list is at end.
    /// </summary>
    public class ListCommandResponseInterceptor
    {
        private readonly object _listCommandLock = new object();
        private readonly IForwardingSicsServer _sicsServer;
        
        /// <summary>
        /// Null means no merge is in progress. The list is built on the first response of a merge
        /// and reset to null after the final "A" is sent.
        /// </summary>
        private List<SicsCommandDescriptor> _localCommands;
        private int _localCommandsCount;
        private int _currentLocal;
        /// <summary>
        /// Keeps one merged entry back, because each line can only be marked "A" or "B" once the
        /// next remote response is known.
        /// </summary>
        private SicsCommandDescriptor _lastCommandPreviousInterception; // prevent sending remote commands twice if multiple are mapped to same command

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ListCommandResponseInterceptor));

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">SICS server</param>
        protected ListCommandResponseInterceptor(IForwardingSicsServer sicsServer)
        {
            _sicsServer = sicsServer;
        }

        /// <summary>
        /// Intercept method
        /// </summary>
        /// <param name="command">SICS command</param>
        /// <param name="sender">Command sender</param>
        /// <param name="category">Category</param>
        protected void Intercept(SicsCommand command, CommandSender sender, string category)
        {
            lock (_listCommandLock)
            {
                // need to merge two responses:
                // One from the remote unit: all possible X-Commands
                // The other response is from the local scale. It contains all possible commands of the local scale
                IList<string> args = command.ParseArgumentList();

                SicsCommandDescriptor remote;
                try
                {
                    // Expects at least three arguments: status ("A"/"B"), level and name. A
                    // non-numeric level is logged and the response dropped, but the merge state is
                    // kept.
                    remote = new SicsCommandDescriptor(args[2], category, short.Parse(args[1]));
                }
                catch (FormatException ex)
                {
                    Logger.Error("Received unexpected command format: " + command, ex);
                    return;
                }

                if (!_sicsServer.ForwardingStrategy.IsForwarded(remote.CommandName))
                {
                    // A remote name that is not forwarded is not added. Its "A" status can still
                    // flush the remaining local commands.
                    remote = null;
                }

                // Retrieve local commands on first call
                if (_localCommands == null)
                {
                    // Use category
                    _localCommands = _sicsServer.HandledCommands.Where(d => d.CommandCategory == category).OrderBy(d => d.CommandLevel).ThenBy(d => d.CommandName).ToList();
                    _localCommandsCount = _localCommands.Count;
                    _currentLocal = 0;
                }

                // Collect all local commands until the remote one with a greater level or greater name was found.
                // The existing commandList is also searched, so duplicate entries are removed.
                var commandList = new List<SicsCommandDescriptor>();
                if (_lastCommandPreviousInterception != null)
                {
                    commandList.Add(_lastCommandPreviousInterception);
                }

                // At A or a B response, process all local commands until
                // the remote command is responsed with a higher command level.
                if (remote != null)
                {
                    // Emits local commands that sort at or before the remote one. Example: local
                    // levels 0,0,1 and remote level 0 named "S" emits the level 0 locals up to "S"
                    // and stops at level 1.
                    while (_currentLocal < _localCommandsCount &&
                           (_localCommands[_currentLocal].CommandLevel < remote.CommandLevel // lower command level
                            || (_localCommands[_currentLocal].CommandLevel == remote.CommandLevel // or same command level and name before remote command name
                                && string.CompareOrdinal(_localCommands[_currentLocal].CommandName, remote.CommandName) <= 0)))
                    {
                        commandList.Add(_localCommands[_currentLocal]);
                        _currentLocal++;
                    }

                    // Only add remote command once if multiple ones are mapped to the same local command
                    if (commandList.Count == 0 || !commandList[commandList.Count - 1].CommandName.Equals(remote.CommandName))
                    {
                        commandList.Add(remote);
                    }
                }

                // On the final "A", every local command not yet emitted is appended, so none is
                // lost when the remote list ends first.
                if (args[0] == "A" && (_currentLocal < _localCommandsCount))
                {
                    // The last remote command and all commands of the commandList from the local list
                    // are responsed. The remaining ones from the local command list must be send.
                    commandList.AddRange(_localCommands.GetRange(_currentLocal, _localCommandsCount - _currentLocal));
                }

                // Now, send all commands of the combined list

                var builder = new SicsCommandBuilder();

                SicsCommandDescriptor lastCommandCurrentInterception = commandList.LastOrDefault();

                foreach (SicsCommandDescriptor c in commandList)
                {
                    // Equals is used here. A duplicate equal entry earlier in the list would also
                    // be treated as last.
                    bool isLastCommand = c.Equals(lastCommandCurrentInterception);

                    // 'A' response signals that execution is finished, a 'B' response indicates that more responses follow
                    // ('B' on one of the previous commands from the list). Correct response - only the last may set 'A'
                    bool finished = args[0] == "A" && isLastCommand;

                    // Wait for future 'A' response from from the next remote command
                    if (isLastCommand && !finished)
                    {
                        _lastCommandPreviousInterception = c;
                        continue;
                    }

                    builder.Reset();
                    builder.AddArgument(finished ? "A" : "B");
                    builder.AddArgument(c.CommandLevel.ToString(CultureInfo.InvariantCulture));
                    builder.AddQuotedArgument(c.CommandName);
                    sender(command.CommandName, builder.BuildArguments());

                    // After "A" the merge state is cleared, so the next list command rebuilds the
                    // local list.
                    if (finished)
                    {
                        // Reset for next X 'X' Command
                        _localCommands = null;
                        _lastCommandPreviousInterception = null;
                    }
                }
            }
        }
    }
}
