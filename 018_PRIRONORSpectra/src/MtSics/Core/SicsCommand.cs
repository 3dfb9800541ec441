using System;
using System.Collections.Generic;
using System.Text;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtSics.Core
{
    /// <summary>
    /// This class holds a compliant SICS command name and arguments.
    /// </summary>
    public class SicsCommand : IEquatable<SicsCommand>
    {
        private List<String> _argumentList;

        private string _commandArguments;

        public SicsCommand()
        {
        }

        public SicsCommand(string commandName, string commandArguments)
        {
            CommandName = commandName;
            CommandArguments = commandArguments;
        }

        public string CommandName { get; set; }

        public string CommandArguments
        {
            get
            {
                return _commandArguments;
            }
            set
            {
                _commandArguments = value;
                // The cached argument list is dropped whenever the arguments change, so
                // ParseArgumentList parses again next time.
                lock (this)
                {
                    _argumentList = null;
                }
            }
        }

        /// <summary>
        /// Tries to parse the passed in value as Sics command. The returned fields are therefore
        /// dependent on the SICS parsing result of the passed in value. The actual checks are only made by checking
        /// for the first whitespace. No checking or parsing is done for the command arguments yet.
        /// </summary>
        /// <param name="value">value to parse as Sics command</param>
        /// <returns>an instance of a sics command with the given parsing result</returns>
        /// <exception cref="ArgumentNullException">value is null</exception>
        public static SicsCommand ParseCommandString(String value)
        {
            // An empty string also raises ArgumentNullException, not just null.
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }
            var scf = new SicsCommand();
            int index = value.IndexOf(" ", 0, StringComparison.Ordinal);
            if (index == -1)
            {
                scf.CommandName = value;
            }
            else
            {
                scf.CommandName = value.Substring(0, index);
                // This condition is always true because index is below Length. A trailing space
                // therefore gives empty arguments instead of null.
                if (index != value.Length)
                {
                    // Only the first space separates the name, so in "S  1" the arguments are "
                    // 1", and the extra space is skipped later by ParseArgumentList.
                    scf.CommandArguments = value.Substring(index + 1);
                }
            }
            return scf;
        }

        /// <summary>
        /// Tries to parse the passed in value as Sics command. The returned fields are therefore
        /// dependent on the SICS parsing result of the passed in value. The actual checks are only made by checking
        /// for the first whitespace. No checking or parsing is done for the command arguments yet.
        /// </summary>
        /// <param name="value">value to parse as Sics command</param>
        /// <see cref="ParseCommandString(String)"/>
        /// <exception cref="ArgumentNullException">value is null</exception>
        public static SicsCommand ParseCommandString(StringBuilder value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            var scf = new SicsCommand();

            int index = -1;
            for (int i = 0; i < value.Length; ++i)
            {
                if (value[i] == ' ')
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                scf.CommandName = value.ToString();
            }
            else
            {
                scf.CommandName = value.ToString(0, index);
                if (index != value.Length)
                {
                    scf.CommandArguments = value.ToString(index + 1, value.Length - (index + 1));
                }
            }
            return scf;
        }

        /// <summary>
        /// Sics string arguments can be quoted by using a double quote as part of the escape character:
        /// <code>
        /// &lt;command&gt; = &lt;identifier&gt; &lt;white space&gt; [&lt;quoted or unquoted arguments&gt;]
        /// &lt;quoted or unquoted arguments&gt; = &lt;argument&gt;|&lt;quoted argument&gt; [ "," &lt;argument&gt;|&lt;quoted argument&gt; ]
        /// &lt;argument&gt; = &lt;printable characters&gt;
        /// &lt;quoted argument&gt; = "\" &lt;printable characters, where \" is printable&gt; "\" | 
        /// </code>
        /// Therefore the argument list is not split only by spaces, rather the sics command string is checked
        /// for proper argument structures. If no quotes are used in arguments the command parsing
        /// is equal to checking the string for spaces only.
        /// </summary>
        /// <returns>an enumerator of argument list strings</returns>
        /// <exception cref="SicsCommandArgumentsException">SICS argument character syntax check failed</exception>
        public IList<string> ParseArgumentList()
        {
            lock (this)
            {
                if (_argumentList != null)
                {
                    // Callers get a copy, so changes they make never alter the cached list.
                    return new List<string>(_argumentList);
                }

                var argumentList = new List<String>();
                if (String.IsNullOrEmpty(CommandArguments))
                {
                    _argumentList = argumentList;
                    return new List<string>(_argumentList);
                }

                for (int index = 0; index < CommandArguments.Length; )
                {
                    var c = CommandArguments[index];

                    if (c == ' ')
                    {
                        index++;
                        continue;
                    }

                    if (c == '\"')
                    {
                        var isQuoted = false;
                        int x = index + 1;
                        int y = -1;
                        while (!isQuoted && x < CommandArguments.Length)
                        {
                            y = CommandArguments.IndexOf('\"', x);
                            // The search starts at index + 1, so y is never 0 here, and a result
                            // of -1 ends the scan with the argument unclosed.
                            if (y > 0)
                            {
                                x = y + 1;
                                // A quote preceded by a backslash is escaped and the scan
                                // continues past it. For example, in "a\"b" the quote at position
                                // 3 is skipped and the closing quote at position 6 ends the
                                // argument.
                                if (CommandArguments[y - 1] != '\\')
                                {
                                    isQuoted = true;
                                }
                            }
                            else
                            {
                                x = CommandArguments.Length;
                            }
                        }

                        if (!isQuoted)
                        {
                            throw new SicsCommandArgumentsException(this);
                        }

                        // A closing quote has to be followed by a space or by the end of the
                        // string. For example, "a"b is rejected.
                        if (y < CommandArguments.Length - 1 &&
                            CommandArguments[y + 1] != ' ')
                        {
                            throw new SicsCommandArgumentsException(this);
                        }

                        argumentList.Add(
                            CommandArguments.Substring(index + 1, y - index - 1).Replace("\\\"", "\""));
                        index = y + 1;
                        continue;
                    }

                    // No quoting for some arguments
                    // get position of the next space
                    var nextSpaceIndex = CommandArguments.IndexOf(' ', index);
                    if (nextSpaceIndex < 0)
                    {
                        nextSpaceIndex = CommandArguments.Length;
                    }

                    // check if there are quotes - this is not allowed in unquoted sics commands
                    var quoteOpeningIndex = CommandArguments.IndexOf('\"', index,
                                                                         nextSpaceIndex - index);
                    if (quoteOpeningIndex >= 0)
                    {
                        throw new SicsCommandArgumentsException(this);
                    }

                    argumentList.Add(CommandArguments.Substring(index, nextSpaceIndex - index));
                    // For a trailing argument, this moves the index past Length, which ends the
                    // loop.
                    index = nextSpaceIndex + 1;
                }
                _argumentList = argumentList;
                return new List<string>(_argumentList);
            }
        }

        public override string ToString()
        {
            return $"CommandName: {CommandName}, CommandArguments: {CommandArguments}";
        }

        #region equals and hascode

        public bool Equals(SicsCommand other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return String.Equals(CommandName, other.CommandName) && String.Equals(CommandArguments, other.CommandArguments);
        }

        public override bool Equals(Object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((SicsCommand)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 spreads the name's hash so that swapping name and arguments
                // still changes the result. A null field counts as 0, which matches Equals
                // treating two nulls as equal.
                return (CommandName != null ? CommandName.GetHashCode() : 0) * 397 ^ (CommandArguments != null ? CommandArguments.GetHashCode() : 0);
            }
        }

        #endregion equals and hascode
    }
}
