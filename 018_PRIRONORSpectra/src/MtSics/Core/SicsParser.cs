using System;
using System.Text;

using log4net;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtSics.Core
{
    /// <summary>
    /// This class implements the basic features of SICS defined below. Uses it, if you want to read/write
    /// commands to some port type if it should comply with the standards of SICS as close as possible.
    /// - encoding
    /// - newline detection
    /// - command parsing
    ///
    /// There two types of operations:
    /// - Parsing and checking of incoming data using HandleCommandData. If any command could be parsed the event
    /// CommandComplete is fired passing the SicsCommand to the event listeners. It can be used to send commands to
    /// a peer, for example an information generating server.
    /// - Generate data and directly forward this data to the underlying port. (Not supported by this class but by inheriting
    /// subclasses thereof)
    /// </summary>
    public class SicsParser : ISicsParser
    {
        /// <summary>
        /// InCommandEnding is entered only after a CR when the newline is CrLf, and it expects the
        /// LF next.
        /// </summary>
        private enum SicsParserState
        {
            InCommand,
            InCommandEnding
        }

        /// <summary>
        /// This is only the starting capacity of the command buffer. The length limit is set
        /// separately by maxAllowedCommandLength.
        /// </summary>
        private const int CommandBufferSize = 1024;

        private const char Cr = '\r';
        private const char Lf = '\n';

        private static readonly ILog Logger = LogManager.GetLogger(typeof(SicsParser));

        /// <summary>
        /// This lock guards the encoding, decoder, newline, state and buffer. It is also held while
        /// events fire, and C# locks are reentrant, so a handler on the same thread can still call
        /// Reset or the setters.
        /// </summary>
        private readonly object _resetLock = new object();

        private readonly StringBuilder _commandBuffer;
        private readonly char[] _charBuffer = new char[128];
        private readonly int _maxAllowedCommandLength;

        private readonly bool _debugLoggerActive;

        /// <summary>
        /// This flag limits the length error to one log entry per run of overlong data. It is
        /// cleared once a command finishes.
        /// </summary>
        private bool _commandLengthError;

        private volatile SicsParserState _state;
        private Encoding _encoding;
        private Decoder _decoder;
        private NewLine _newLine;

        public SicsParser()
            : this(0)
        {
        }

        public SicsParser(int maxAllowedCommandLength)
        {
            _maxAllowedCommandLength = maxAllowedCommandLength;
            _commandBuffer = new StringBuilder(CommandBufferSize);
            // Going through the setter also creates the decoder via Reset. HandleCommandData needs
            // the decoder to exist.
            Encoding = Encoding.UTF8;
            // Sampled once, so changing the log level later does not affect the "Command received"
            // debug output.
            _debugLoggerActive = Logger.IsDebugEnabled;
        }

        /// <summary>
        /// gets or sets the encoding to read char data when parsing. Setting this property to another value will
        /// implicitly reset the parser.
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                Encoding encodingValue;
                lock (_resetLock)
                {
                    encodingValue = _encoding;
                }
                return encodingValue;
            }
            set
            {
                lock (_resetLock)
                {
                    _encoding = value;
                    Reset();
                }
            }
        }

        /// <summary>
        /// Gets or sets the newline used internally by this instance of the parser. Setting
        /// this property to another value will implicitly reset the parser.
        /// </summary>
        public NewLine NewLine
        {
            get
            {
                NewLine newLine;
                lock (_resetLock)
                {
                    newLine = _newLine;
                }
                return newLine;
            }
            set
            {
                lock (_resetLock)
                {
                    _newLine = value;
                    Reset();
                }
            }
        }

        /// <summary>
        /// Resets internal state.
        /// </summary>
        public void Reset()
        {
            lock (_resetLock)
            {
                _state = SicsParserState.InCommand;
                _commandBuffer.Length = 0;
                // A fresh decoder drops any partial multi-byte sequence left over from earlier
                // data.
                _decoder = _encoding.GetDecoder();
            }
        }

        /// <summary>
        /// Parses data passed in by dataBuffer, adds it to current command buffer and checks if complete command can be delivered.
        /// </summary>
        /// <param name="dataBuffer">byte data, which might contain data</param>
        /// <param name="offset">the offset where to start parsing, at the time if leaving the method it contains the current offset
        /// which was processed</param>
        /// <returns>true if all bytes were parsed, false if invalid data was detected</returns>
        public bool HandleCommandData(byte[] dataBuffer, ref int offset)
        {
            return HandleCommandData(dataBuffer, dataBuffer.Length, ref offset);
        }

        /// <summary>
        /// Parses data passed in by dataBuffer, adds it to current command buffer and checks if complete command can be delivered.
        /// </summary>
        /// <param name="dataBuffer">byte data, which might contain data</param>
        /// <param name="dataLength">the length of data</param>
        /// <param name="offset">the offset where to start parsing, at the time if leaving the method it contains the current offset
        /// which was processed</param>
        /// <returns>true if all bytes were parsed, false if invalid data was detected</returns>
        public bool HandleCommandData(byte[] dataBuffer, int dataLength, ref int offset)
        {
            ParameterHelper.ThrowIfNull(dataBuffer, "dataBuffer");

            // An offset equal to dataLength is allowed and simply parses nothing. A negative
            // offset is not checked here.
            if (offset > dataLength)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            int index = offset;

            lock (_resetLock)
            {
                while (index < dataLength)
                {
                    // At most 128 bytes are decoded per pass, fewer if the decoded chars, including
                    // pending bytes held by the decoder, would not fit into the 128-char buffer.
                    // A multi-byte character split across chunks is held back by the decoder until
                    // its remaining bytes arrive.
                    int count = (index + _charBuffer.Length) > dataLength ? dataLength - index : _charBuffer.Length;
                    while (count > 1 && _decoder.GetCharCount(dataBuffer, index, count) > _charBuffer.Length)
                    {
                        --count;
                    }
                    int numberOfChars = _decoder.GetChars(dataBuffer, index, count, _charBuffer, 0);
                    for (int charIndex = 0; charIndex < numberOfChars; ++charIndex)
                    {
                        char character = _charBuffer[charIndex];
                        switch (_state)
                        {
                            case SicsParserState.InCommand:
                                bool lineEndDetected = false;

                                if (character == Cr)
                                {
                                    // For CR, there are two possibilities. If CR has been specified as new line, we propagate it
                                    // back to the caller in the current offset. That has no conflict with an CR + LF as newline definition.
                                    // When CR + LF is the defined newline sequence, we detect an incomplete newline through state switch.
                                    lineEndDetected = true;
                                    // NewLine is read through its property, which takes the same
                                    // lock again. This is allowed because the lock is reentrant.
                                    if (NewLine == NewLine.CrLf)
                                    {
                                        _state = SicsParserState.InCommandEnding;
                                    }
                                    else if (NewLine == NewLine.Cr)
                                    {
                                        CommandFinished();
                                    }
                                    else
                                    {
                                        Logger.ErrorFormat("Unexpected CR in command ({0}) received.", _commandBuffer);
                                        // The bytes are re-counted from the chars decoded so far
                                        // in this chunk, so offset points at the byte where the
                                        // offending character begins, assuming the chunk started
                                        // on a character boundary.
                                        int numBytes = Encoding.GetByteCount(_charBuffer, 0, charIndex);
                                        offset = index + numBytes;
                                        return false;
                                    }
                                }
                                else if (character == Lf)
                                {
                                    lineEndDetected = true;
                                    if (NewLine == NewLine.Lf)
                                    {
                                        CommandFinished();
                                    }
                                    else
                                    {
                                        Logger.ErrorFormat("Unexpected LF in command ({0}) received.", _commandBuffer);
                                        int numBytes = Encoding.GetByteCount(_charBuffer, 0, charIndex);
                                        offset = index + numBytes;
                                        return false;
                                    }
                                }

                                if (!lineEndDetected)
                                {
                                    // Control characters other than the configured line ending are
                                    // rejected, and the command collected so far is kept until
                                    // Reset.
                                    if (!Char.IsControl(character))
                                    {
                                        _commandBuffer.Append(character);
                                        // A limit of zero means no limit. The check runs after the
                                        // append, so with a limit of 10 the eleventh character is
                                        // the one that fails.
                                        if (_maxAllowedCommandLength != 0 && _commandBuffer.Length > _maxAllowedCommandLength)
                                        {
                                            LogCommandLengthErrorIfNotConsecutive();
                                            // An overlong command consumes the rest of the buffer,
                                            // and the partial command stays in the buffer, so more
                                            // data keeps failing until a line end finishes it or
                                            // Reset is called.
                                            offset = dataLength;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        Logger.ErrorFormat("Invalid sics character ({0}) in command ({1}) received.",
                                            ToCodePoint(character),
                                            _commandBuffer);
                                        int numBytes = Encoding.GetByteCount(_charBuffer, 0, charIndex);
                                        offset = index + numBytes;
                                        return false;
                                    }
                                }

                                break;
                            case SicsParserState.InCommandEnding:
                                // Can only be reached when CR + LF is NewLine definition.
                                if (character == '\n')
                                {
                                    CommandFinished();
                                }
                                else
                                {
                                    Logger.ErrorFormat("Missing LF in command ending: Invalid character ({0}) in command ({1}).",
                                        ToCodePoint(character),
                                        _commandBuffer);
                                    int numBytes = Encoding.GetByteCount(_charBuffer, 0, charIndex);
                                    offset = index + numBytes;
                                    return false;
                                }

                                break;
                        }
                    }

                    index += count;
                }

                Logger.DebugFormat("SicsParser: Current command buffer ({0}).", _commandBuffer);
                // On success the offset always ends at dataLength. Any incomplete command stays
                // buffered for the next call.
                offset = index;
            }

            return true;
        }

        private static string ToCodePoint(char character)
        {
            return $"U+{Convert.ToUInt16(character):X4}";
        }

        private void CommandFinished()
        {
            _commandLengthError = false;
            // The handler is copied to a local so that a listener unsubscribing on another thread
            // cannot null it between the check and the call.
            EventHandler<SicsCommandEventArgs> commandCompleteHandler = CommandComplete;

            Logger.Debug("SicsParser: CommandFinished");

            /* Firing the CommandComplete event could have the consequence that this object
             * gets backrefenced (eg. anonymous class). When working synchronously,
             * states are trashed. Therefore the event firing is before the
             * Reset. */
            try
            {
                if (commandCompleteHandler != null)
                {
                    // An empty line, for example a bare line ending, makes ParseCommandString
                    // throw. The finally block still resets the parser, and the exception reaches
                    // the HandleCommandData caller.
                    var scf = SicsCommand.ParseCommandString(_commandBuffer);
                    if (_debugLoggerActive)
                    {
                        Logger.DebugFormat("Command received: {0}", scf);
                    }

                    commandCompleteHandler(this, new SicsCommandEventArgs(scf));
                }
            }
            finally
            {
                // The reset runs after the handlers, even if a handler throws, so the next command
                // always starts in a clean state. The decoder is kept, so pending bytes of a split
                // character in the current chunk are not lost.
                _state = SicsParserState.InCommand;
                _commandBuffer.Length = 0;
            }
        }

        public event EventHandler<SicsCommandEventArgs> CommandComplete;

        private void LogCommandLengthErrorIfNotConsecutive()
        {
            if (!_commandLengthError)
            {
                Logger.ErrorFormat(
                    "More than {0} characters detected in one command. The remaining characters in the data buffer are ignored.",
                    _maxAllowedCommandLength);
                _commandLengthError = true;
            }
        }
    }
}
