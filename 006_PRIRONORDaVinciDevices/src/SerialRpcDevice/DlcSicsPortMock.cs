using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    /// <summary>
    /// DLC Sics port mock
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class DlcSicsPortMock : ISicsPort
    {
        #region DlcSicsPortMockConfiguration

        /// <summary>
        /// <para>Helper class for sics simulation of the DLC.</para>
        /// <para>
        /// The configuration is stored in a xml file. The first try is to load the most simulation xml of the corresponding DLC type from a default directory (see FileSystem.Catalog.TempDirectory).
        /// If not found the default configuration as resource within this assembly is used. This resource can be replace by a file in the default directory.
        /// The configuration provides for each command the responses that will be packaged into response SICS objects.
        /// </para>
        /// <para>
        /// Each response is analogue to the corresponding SICS commands, i.e. there are the commands name and the SicsObject.
        /// In the following example one can see, that for command M1000 (set driving mode/algorithm) we get the SICS object with the value A for complete
        /// and with empty value as response for immediate completion.
        /// <code>
        /// &lt;Command CommandName="M1000" Arguments=""&gt;
        /// &lt; Response CommandName="M1000" Arguments="A"/&gt;
        /// &lt; Response CommandName="M1000" Arguments=""/&gt;	
        /// &lt;/Command&gt;
        /// </code>
        /// Additionally to real commands on a DLC SICS interface I0 is used within the initialization on DLC. With that command the available
        /// commands are scanned via I0, XA0000, XM0000, XP0000, XU0000 and for each command x there is a XAxxxx, XMxxxx, XPxxxx and XUxxxx command.
        /// Additionally I1 is used to get defined roles and I2 for roles.
        /// To simulate the responses of these commands the are xml elements DlcSicsPortMockConfiguration/Information. The result doesn't contain
        /// the X commands, but all the other commands (without X). In this example the result for I0 is [M1000] and for XA0000 also [M1000].
        /// <code>
        /// &lt;DlcSicsPortMockConfiguration&gt;
        /// &lt;Commands&gt;
        /// &lt;Information&gt;
        /// &lt; Command Name="M1000" Description="Set driving Mode/Algorithm"/&gt;
        /// &lt; Command Name="XA0000" Description="Set driving Mode/Algorithm"/&gt;
        /// &lt; Command Name="XM0000" Description="Set driving Mode/Algorithm"/&gt;
        /// &lt; Command Name="XP0000" Description="Set driving Mode/Algorithm"/&gt;
        /// &lt; Command Name="XU0000" Description="Set driving Mode/Algorithm"/&gt;			
        /// &lt;/Information&gt;
        /// &lt;Requests&gt;
        /// &lt; Command CommandName="M1000" Arguments=""&gt;
        /// &lt; Response CommandName="M1000" Arguments="A"/&gt;
        /// &lt; Response CommandName="M1000" Arguments=""/&gt;	
        /// &lt; /Command&gt;
        /// &lt; Command CommandName="I0" Arguments=""&gt;
        /// &lt; Response CommandName="I0" Arguments="A 0 &quot;o&quot;"/&gt;
        /// &lt; Response CommandName="I0" Arguments="A 1 &quot;a&quot;"/&gt;
        /// &lt; Response CommandName="I0" Arguments="A 1 &quot;c&quot;"/&gt;
        /// &lt; Response CommandName="I0" Arguments="B 0 &quot;o&quot;"/&gt;
        /// &lt; /Command&gt;
        /// &lt; Command CommandName="XA0000" Arguments=""&gt;
        /// &lt; Response CommandName="XA0000" Arguments="A 0 &quot;o&quot;"/&gt;
        /// &lt; Response CommandName="XA0000" Arguments="B 0 &quot;o&quot;"/&gt;
        /// &lt; /Command&gt;
        /// &lt; Command CommandName="XM0000" Arguments=""&gt;
        /// &lt; Response CommandName="XM0000" Arguments="A 0 &quot;o&quot;"/&gt;
        /// &lt; Response CommandName="XM0000" Arguments="B 0 &quot;o&quot;"/&gt;
        /// &lt; /Command&gt;
        /// &lt; Command CommandName="I1" Arguments=""&gt;
        /// &lt; Response CommandName="I0" Arguments="[1] operator oper ooper oooper role robot driveIter driveIterRole ipLoader"/&gt;
        /// &lt; /Command&gt;	
        /// &lt; Command CommandName="I2" Arguments="o"&gt;
        /// &lt; Response CommandName="I0" Arguments="[1] 47"/&gt;
        /// &lt; /Command&gt;	
        /// &lt;/Requests&gt;
        /// &lt;/DlcSicsPortMockConfiguration&gt;
        /// </code>
        /// </para>
        /// </summary>
        private class DlcSicsPortMockConfiguration
        {
            /// <summary>
            /// These attribute names are read from both Command and Response elements.
            /// </summary>
            private const string CommandName = "CommandName";
            private const string Arguments = "Arguments";

            /// <summary>
            /// Maps command name, then argument string, to the ordered replies. The replies are
            /// raised in the order they appear in the XML.
            /// </summary>
            private readonly Dictionary<string, Dictionary<string, List<SicsCommand>>> _commandList = new Dictionary<string, Dictionary<string, List<SicsCommand>>>();
            /// <summary>
            /// An empty CommandName means "reply with the requested name", so an unknown command X
            /// returns (X, "A"). An UnknownCommmandResponse element replaces this default.
            /// </summary>
            private SicsCommand _unknownCommandResponse = new SicsCommand(string.Empty, "A");
            private int _operatingMode;

            /// <summary>
            /// Sets the operating mode. This mode is used as the response of the "M31" command.
            /// </summary>
            /// <param name="mode">The mode.</param>
            public void SetOperatingMode(int mode)
            {
                _operatingMode = mode;
            }

            /// <summary>
            /// Gets the responses for the specified command name and arguments.
            /// </summary>
            /// <param name="commandName">Name of the command.</param>
            /// <param name="arguments">Arguments</param>
            /// <returns>The responses.</returns>
            public IEnumerable<SicsCommand> GetResponses(string commandName, string arguments)
            {
                // Generated command lists take precedence. An I0 or X...0000 request with empty
                // arguments never uses its Requests entry.
                if (IsCommandListCommand(commandName, arguments))
                {
                    return GetCommandListResponses(commandName);
                }
                Dictionary<string, List<SicsCommand>> arguments2CommandList;
                if (!_commandList.TryGetValue(commandName, out arguments2CommandList))
                {
                    // M31 is synthesized only when no Requests entry exists for it; a configured
                    // M31 hides the operating mode.
                    if (commandName == "M31")
                    {
                        return new List<SicsCommand> { new SicsCommand(commandName, "A " + _operatingMode) };
                    }
                    // If the configured unknown response has a name, that same instance is
                    // returned for every unknown command, whatever was requested.
                    return new List<SicsCommand> { string.IsNullOrEmpty(_unknownCommandResponse.CommandName) ? new SicsCommand(commandName, _unknownCommandResponse.CommandArguments) : _unknownCommandResponse };
                }
                List<SicsCommand> resultList;
                // Null arguments are looked up as the empty string.
                if (arguments2CommandList.TryGetValue(arguments ?? string.Empty, out resultList))
                {
                    return resultList;
                }
                // "*" is a catch-all for arguments that are not listed; an exact argument match
                // always wins.
                if (arguments2CommandList.TryGetValue("*", out resultList))
                {
                    return resultList;
                }
                // A known command with unmatched arguments and no "*" entry gets "L".
                return new List<SicsCommand> { new SicsCommand(commandName, "L") };
            }

            /// <summary>
            /// Queries the response is a X command and thus a SICS Command list must be generated.
            /// </summary>
            /// <param name="commandName">Name of the command.</param>
            /// <param name="arguments">Arguments</param>
            private static bool IsCommandListCommand(string commandName, string arguments)
            {
                // Only null or empty arguments qualify; for example, I0 with arguments goes
                // through the normal lookup.
                return (string.IsNullOrEmpty(arguments) && (commandName == "I0" || commandName == "XA0000" || commandName == "XM0000" || commandName == "XP0000" || commandName == "XU0000"));
            }

            /// <summary>
            /// Gets the responses for X commands. For some X commands they are requested via I0 command. With these different commands the list of available
            /// commands is collected.
            /// </summary>
            /// <param name="listCommand">The list command.</param>
            private IEnumerable<SicsCommand> GetCommandListResponses(string listCommand)
            {
                // I0 is added so that the I0 listing always contains it, even when it is not
                // configured.
                var commands = new List<string>(_commandList.Keys);
                commands.Add("I0");
                var commandNames = commands.Where(s => IsPartOfListCommand(s, listCommand)).ToList();
                // Sort uses the default string comparer, which is culture-sensitive, so the list
                // order follows the current culture.
                commandNames.Sort();
                // The last name gets "A" and all others "B". Example: keys M1000 and XA0001
                // requested with I0 give `B 0 "I0"` and `A 0 "M1000"`. If no name matches, no
                // replies are sent at all. The sequence is built lazily when SendMockupReply
                // enumerates it.
                return commandNames.Select(commandName => new SicsCommand(listCommand, StringHelper.Format("{0} {1} \"{2}\"", commandNames.Last() == commandName ? "A" : "B", GetCommandLevel(commandName), commandName)));
            }

            private static bool IsPartOfListCommand(string commandName, string listCommand)
            {
                if (listCommand == "I0")
                {
                    // I0 lists every name that does not start with X.
                    return !commandName.StartsWith("X", StringComparison.Ordinal);
                }
                // X lists match on the first two characters; XA0000 lists every key starting with
                // "XA", including XA0000 itself if configured.
                return commandName.StartsWith(listCommand.Substring(0, 2), StringComparison.Ordinal);
            }

            private static string GetCommandLevel(string commandName)
            {
                if (commandName.StartsWith("X", StringComparison.Ordinal))
                {
                    // The level is the third character, e.g. "XA1234" gives "1". An X name shorter
                    // than three characters throws ArgumentOutOfRangeException.
                    return commandName.Substring(2, 1);
                }
                return "0";
            }

            private static IFileSystem FileSystem
            {
                get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
            }

            /// <summary>
            /// Reads the configuration.
            /// </summary>
            /// <param name="fileName">Name of the file.</param>
            /// <returns>The configuration.</returns>
            public static DlcSicsPortMockConfiguration ReadConfiguration(string fileName)
            {
                // A missing file falls back to the embedded resource; the file is read again only
                // on the next ReadConfiguration call.
                if (!FileSystem.File.Exists(fileName))
                {
                    return GetDefaultConfiguration();
                }
                var configuration = new DlcSicsPortMockConfiguration();
                var doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                // Malformed XML throws XmlException to the caller, which is either the constructor
                // or the I0 reload.
                doc.Load(fileName);
                configuration.ReadConfiguration(doc);
                return configuration;
            }

            private void ReadConfiguration(XmlDocument doc)
            {
                // UnknownCommmandResponse under descendant::DlcSicsPortMockConfiguration
                var nodeUnknownResponse = doc.SelectSingleNode("descendant::UnknownCommmandResponse");
                if (nodeUnknownResponse != null && nodeUnknownResponse.Attributes != null)
                {
                    // Both attributes must be present; a missing one makes .Value throw
                    // NullReferenceException.
                    _unknownCommandResponse = new SicsCommand(nodeUnknownResponse.Attributes[CommandName].Value, nodeUnknownResponse.Attributes[Arguments].Value);
                }

                // Requests under descendant::DlcSicsPortMockConfiguration
                var nodeRequests = doc.SelectSingleNode("descendant::Requests");
                // Without Requests, every command except the generated lists and M31 gets the
                // unknown response.
                if (nodeRequests == null)
                {
                    return;
                }

                // commands under Requests/Command
                var nodeCommands = nodeRequests.SelectNodes("Command");
                if (nodeCommands == null)
                {
                    return;
                }

                // A later Command with the same name and arguments replaces the earlier one (see
                // SetResponses).
                foreach (XmlNode commandNode in nodeCommands)
                {
                    // Response under Command/Response
                    if (commandNode.Attributes != null)
                    {
                        var responses = new List<SicsCommand>();
                        var nodeResponses = commandNode.SelectNodes("Response");
                        if (nodeResponses != null)
                        {
                            // Each Response needs both attributes, and document order is kept.
                            responses.AddRange(from XmlNode responseNode in nodeResponses select new SicsCommand(GetCommandName(responseNode), GetArguments(responseNode)));
                        }
                        SetResponses(GetCommandName(commandNode), GetArguments(commandNode), responses);
                    }
                }
            }

            private static string GetCommandName(XmlNode commandElement)
            {
                if (commandElement.Attributes != null)
                {
                    // A missing attribute makes the indexer return null, and .Value then throws.
                    return commandElement.Attributes[CommandName].Value;
                }
                return string.Empty;
            }

            private static string GetArguments(XmlNode commandElement)
            {
                if (commandElement.Attributes != null)
                {
                    return commandElement.Attributes[Arguments].Value;
                }
                return string.Empty;
            }

            private void SetResponses(string commandName, string commandArguments, List<SicsCommand> responses)
            {
                Dictionary<string, List<SicsCommand>> arg2Responses;
                if (!_commandList.TryGetValue(commandName, out arg2Responses))
                {
                    arg2Responses = new Dictionary<string, List<SicsCommand>>();
                    _commandList.Add(commandName, arg2Responses);
                }
                // For duplicate name and arguments, the last list read wins.
                if (!arg2Responses.ContainsKey(commandArguments))
                {
                    arg2Responses.Add(commandArguments, responses);
                }
                else
                {
                    arg2Responses[commandArguments] = responses;
                }
            }

            /// <summary>
            /// The resource name is the namespace plus the file name. If the resource is missing,
            /// the configuration is empty: every command gets the unknown response, and I0 lists
            /// only itself.
            /// </summary>
            private static DlcSicsPortMockConfiguration GetDefaultConfiguration()
            {
                var assembly = typeof(DlcSicsPortMock).Assembly;
                string resource = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", typeof(DlcSicsPortMock).Namespace, "DlcSicsPortMockConfiguration.xml");
                Stream stream = assembly.GetManifestResourceStream(resource);
                if (stream == null)
                {
                    return new DlcSicsPortMockConfiguration();
                }
                var configuration = new DlcSicsPortMockConfiguration();
                var doc = new XmlDocument();
                doc.Load(stream);
                configuration.ReadConfiguration(doc);
                return configuration;
            }
        }
        #endregion

        /// <summary>
        /// Gets the file system.
        /// </summary>
        /// <value>The file system.</value>
        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        /// <summary>
        /// Resolved once per instance. IFileSystem must be registered in the ServiceLocator before
        /// a port is constructed.
        /// </summary>
        private readonly string _configurationFileName = Path.Combine(FileSystem.Catalog.TempDirectory, "DlcSicsPortMockConfiguration.xml");
        private DlcSicsPortMockConfiguration _configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcSicsPortMock"/> class.
        /// </summary>
        public DlcSicsPortMock()
        {
            // Loads the configuration eagerly, so malformed XML fails construction.
            _configuration = DlcSicsPortMockConfiguration.ReadConfiguration(_configurationFileName);
        }

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="commandName">Name of the command.</param>
        /// <param name="commandArgs">The command args.</param>
        public void SendCommand(string commandName, string commandArgs)
        {
            // All replies are raised through CommandReceived before SendCommand returns.
            SendMockupReply(commandName, commandArgs);
        }


        #region SicsPortMock Members

        /// <summary>
        /// Occurs when [command received].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event SicsCommandReceivedEventHandler CommandReceived;

        #endregion

        /// <summary>
        /// Trigger command received.
        /// </summary>
        /// <param name="command">The received command.</param>
        public void TriggerCommandReceived(SicsCommand command)
        {
            // Without subscribers the replies are dropped.
            if (CommandReceived != null)
            {
                CommandReceived(command);
            }
        }

        /// <summary>
        /// Sets the operating mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void SetOperatingMode(int mode)
        {
            // The mode is stored in the current configuration object, so the next I0 reload
            // replaces it and M31 reports 0 again.
            _configuration.SetOperatingMode(mode);
        }

        private void SendMockupReply(string commandName, string commandArgs)
        {
            if (commandName == "I0")
            {
                // I0 re-reads the file on every call, with or without arguments, so edits to the
                // temp file take effect at the next scan.
                _configuration = DlcSicsPortMockConfiguration.ReadConfiguration(_configurationFileName);
            }
            // Each reply is raised separately and in order, as a real port would deliver several
            // lines.
            foreach (var response in _configuration.GetResponses(commandName, commandArgs))
            {
                TriggerCommandReceived(response);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
