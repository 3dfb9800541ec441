/*
 * Runs a separate input processor process and talks to it over a pair of point-to-point message
 * queues, turning typed CJK keystrokes into candidate suggestion lists. Initialize starts the
 * process, opens both queues, clears the composition buffer and then sends the remembered
 * language. Every public call returns null or false until Initialize has succeeded.
 * AppendCharacter, Backspace and SetCompositionString edit the shared composition buffer and then
 * call GetSuggestionList. GetSuggestionList sends a request and blocks in
 * ReceiveSuggestionResponse until a reply echoing the same input arrives or a read fails. Cleanup
 * and Dispose close the queues, kill the process and empty the buffer.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// CJK input client.
    /// </summary>
    /// <remarks>
    /// Responsible for establishing the connection between the client application and the AsianInputProcessor (AIP). 
    /// </remarks>
    /// Note that on the client-side, the message queues are opened in reverse -- ie, the input queue of the AIP appears as an output queue to this client. This is 
    /// due to the use of input/output queue on both AIP and client-sides. The input queue is not readable using the Read() method on the Managed API object.
    internal class AsianInputService : IAsianInputService, IDisposable
    {
        /// <summary>
        /// Handle to the helper process started by StartAsianInputProcessor; it is null whenever no
        /// process is being tracked.
        /// </summary>
        private Process _inputProcessor;

        private PointToPointMessageQueue _queueRead;

        private PointToPointMessageQueue _queueWrite;
        
        /// <summary>
        /// Composition buffer shared by AppendCharacter, Backspace, SetCompositionString and Clear;
        /// whether it is empty decides IsInCompositionMode.
        /// </summary>
        private string _input;

        private bool _initialized;

        /// <summary>
        /// Language kept by SetLanguage even before initialization, so Initialize can send it once
        /// the queues exist.
        /// </summary>
        private AsianLanguage _language;

        private bool _disposed = false;

        public AsianInputService()
        {
            _input = String.Empty;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns>Success</returns>
        public bool Initialize()
        {
            // A second call returns false without restarting anything, so Cleanup has to run
            // before the service can be initialized again.
            if (_initialized)
            {
                return false;
            }

            // Starting the helper first kills any earlier instances, so the queues below are
            // opened while a freshly started process is running.
            if (!StartAsianInputProcessor())
            {
                OssLogManager.WriteLog("AsianInputService::Initialize: AsianInputProcessor failed to start");
                OssLogManager.FlushLog();
                return false;
            }

            try
            {
                _queueWrite = new PointToPointMessageQueue(PointToPointMessageQueue.Create("AsianInputProcessorIn", 20, 1000, false, PointToPointMessageQueue.Options.AllowBroken));
                _queueRead = new PointToPointMessageQueue(PointToPointMessageQueue.Create("AsianInputProcessorOut", 20, 1000, true, PointToPointMessageQueue.Options.AllowBroken));
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::Initialize: Failed to create message queues, exception {0}", ex));
                OssLogManager.FlushLog();
                return false;
            }

            Clear();

            // The flag is set before SetLanguage because SetLanguage returns false without sending
            // anything while it is false. If the language exchange then fails, Initialize returns
            // false but the instance stays initialized, so Cleanup will still close the queues.
            _initialized = true;
            if (!SetLanguage(_language))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clean up input stream and close message queue with the AsianInputProcessor.
        /// </summary>
        public void Cleanup()
        {
            if (!_initialized)
            {
                return;
            }

            // Closes both queues and kills the helper, then empties the buffer so
            // IsInCompositionMode reports false afterwards.
            _queueRead.Close();
            _queueWrite.Close();

            StopAsianInputProcessor();

            _input = String.Empty;
            _initialized = false;
        }

        /// <summary>
        /// Suggestions are requested for the whole buffer, not just the new character. Example:
        /// with "ni" buffered, appending "h" asks for up to 40 suggestions for "nih".
        /// </summary>
        public string[] AppendCharacter(string character)
        {
            if (!_initialized)
            {
                return null;
            }

            _input += character;
            return GetSuggestionList(_input, 40);
        }

        public string[] Backspace()
        {
            if (!_initialized)
            {
                return null;
            }

            // Null means there was nothing to delete, or the service is not initialized. An empty
            // array means the last character was just removed and composition has ended, and no
            // request goes to the helper in that case.
            if (String.IsNullOrEmpty(_input))
            {
                return null;
            }

            // Drops the last UTF-16 code unit. Example: "abc" becomes "ab", and suggestions are
            // then requested for "ab".
            _input = _input.Substring(0, (_input.Length - 1));
            if (String.IsNullOrEmpty(_input))
            {
                return new string[0];
            }

            return GetSuggestionList(_input, 40);
        }

        public string[] SetCompositionString(string compositionString)
        {
            if (!_initialized)
            {
                return null;
            }

            _input = compositionString;
            // Replaces the buffer as a whole; a null or empty string ends composition and returns
            // an empty array without a request.
            if (String.IsNullOrEmpty(_input))
            {
                return new string[0];
            }

            return GetSuggestionList(_input, 40);
        }

        public void Clear()
        {
            _input = String.Empty;
        }

        public string[] GetSuggestionList(string userInputString, int maxSuggestionListLength)
        {
            if (!_initialized)
            {
                return null;
            }

            if (String.IsNullOrEmpty(userInputString))
            {
                return null;
            }

            string[] _noSuggestions;
            // Limits of 0 and 1 are answered locally without a round trip. A limit of 0 gives no
            // entries, and a limit of 1 gives only the input itself, which is the entry a helper
            // reply must carry first.
            if (maxSuggestionListLength == 0)
            {
                _noSuggestions = new string[]
                                {
                                };
                return _noSuggestions;
            }

            if (maxSuggestionListLength == 1)
            {
                return new string[]
                    {
                        userInputString
                    };
            }

            // re-cut the input here in case an external caller passed us a very large input string
            userInputString = CutInputString(userInputString);

            // The request carries the already cut string, so the echo check in
            // ReceiveSuggestionResponse compares against the text that was actually sent.
            var request = AsianInputProtocol.CreateSuggestionListRequest(userInputString, maxSuggestionListLength);
            if (!SendMessage(request))
            {
                return null;
            }

            var suggestionList = ReceiveSuggestionResponse(userInputString);
            if (suggestionList == null)
            {
                return null;
            }

            return suggestionList.GetSuggestions();
        }

        public bool SetLanguage(AsianLanguage language)
        {
            // The language is stored before the initialization check, so a call made before
            // Initialize is not lost even though it returns false.
            _language = language;

            // State language for later initialization of AsianInputService.
            if (!_initialized)
            {
                return false; // _initialized will become true when we call Initialize again. We have to wait until then to call SetLanguage.
            }

            var request = AsianInputProtocol.CreateSetLanguageRequest(language);
            if (!SendMessage(request))
            {
                return false;
            }

            if (ReceiveResponse(AsianInputProtocol.MessageType.SetLanguageResponse) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false for a null message or a Win32 write failure, logging the latter; other
        /// exceptions propagate to the caller.
        /// </summary>
        private bool SendMessage(AsianInputProtocol.Message msg)
        {
            if (msg == null)
            {
                return false;
            }

            try
            {
                _queueWrite.Write(msg.Buffer, msg.Buffer.Length);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::SendMessage: Failed to write message to message queue, exception: {0}", ex));
                OssLogManager.FlushLog();
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Do not use this method directly in Add-on outside of this class.
        /// Use ReceiveResponse instead.
        /// </summary>
        private AsianInputProtocol.Message ReceiveMessage()
        {
            // Fixed 1000-byte buffer, and the same size is passed to Read as the buffer length;
            // Read reports a message that does not arrive in time with a TimeoutException.
            var buffer = new byte[1000];

            try
            {
                var flags = new PointToPointMessageQueue.MessageFlags();
                var bytesRead = _queueRead.Read(buffer, 1000, 2000, out flags);
                // Zero bytes, a timeout and a Win32 error all end in null, which every caller
                // treats as a failed exchange.
                if (bytesRead == 0)
                {
                    OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::SendMessage: Received 0 bytes from message queue."));
                    OssLogManager.FlushLog();
                    return null;
                }
            }
            catch (TimeoutException)
            {
                OssLogManager.WriteLog("AsianInputService::SendMessage: Failed to read message from message queue within timeout");
                OssLogManager.FlushLog();
                return null;
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::SendMessage: Failed to read message from message queue, exception: {0}", ex));
                OssLogManager.FlushLog();
                return null;
            }

            return AsianInputProtocol.ParseMessage(buffer);
        }

        public AsianInputProtocol.SuggestionListResponseMessage ReceiveSuggestionResponse(String userInputString)
        {
            var response = ReceiveResponse(AsianInputProtocol.MessageType.SuggestionListResponse);
            if (response == null)
            {
                return null;
            }

            var suggestionList = response as AsianInputProtocol.SuggestionListResponseMessage;

            // An empty reply is discarded and counts as a failure, because its first entry must be
            // the echoed input and there is none to match.
            if (suggestionList.GetSuggestions().Length < 1)
            {
                OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::ReceiveSuggestionResponse: Dropped SuggestionListResponse with empty list"));
                OssLogManager.FlushLog();
                return null;
            }

            // Drop responses for other input strings, as they may be from earlier calls.
            if (suggestionList.GetSuggestions()[0] != userInputString)
            {
                // A mismatched echo is treated as a stale reply, and the recursion reads the next
                // message, so the chain stops at a match or at the first failed read. Example:
                // after quickly typing "a" then "ab", a queued reply for "a" is logged and skipped
                // while waiting for "ab".
                OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::ReceiveSuggestionResponse: Dropped SuggestionListResponse with request string {0}, expected {1}", suggestionList.GetSuggestions()[0], userInputString));
                OssLogManager.FlushLog();
                return ReceiveSuggestionResponse(userInputString);
            }

            return suggestionList;
        }

        public AsianInputProtocol.Message ReceiveResponse(AsianInputProtocol.MessageType type)
        {
            var msg = ReceiveMessage();
            if (msg == null)
            {
                return null;
            }

            // Messages of any other type are logged and skipped by recursing. The result is
            // therefore the first message of the wanted type, or null once a read fails or times
            // out.
            if (msg.GetMessageType() != type)
            {
                OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::ReceiveResponse: Dropped message with type {0}, expected type {1}", msg.GetType(), type));
                OssLogManager.FlushLog();
                return ReceiveResponse(type);
            }

            return msg;
        }

        private Boolean StartAsianInputProcessor()
        {
            // Returns false without starting anything when the executable is missing. Otherwise
            // any running instances are stopped first, so only the new process remains.
            if (!File.Exists("\\Windows\\AsianInputProcessor.exe"))
            {
                return false;
            }

            StopAsianInputProcessor();

            _inputProcessor = Process.Start("\\Windows\\AsianInputProcessor.exe", String.Empty);

            return (_inputProcessor != null);
        }

        private void StopAsianInputProcessor()
        {
            // Kills the tracked process first; if it has already exited, the
            // InvalidOperationException is ignored.
            if (_inputProcessor != null)
            {
                try
                {
                    _inputProcessor.Kill();
                }
                catch (InvalidOperationException)
                {
                    // The helper has already exited.
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::StopAsianInputProcessor: Failed to kill AsianInputProcessor, ErrorCode={0}", ex.ErrorCode));
                }
                _inputProcessor = null;
            }

            // Find potential zombie processes left by earlier runs
            // and kill them.
            ProcessInfo[] processes = ProcessCE.GetProcesses();
            // Kills any other running process whose path ends with the executable name, compared
            // case-insensitively. Kill failures here and above are only logged, so stopping never
            // throws a Win32Exception.
            foreach (var process in processes)
            {
                if (process.FullPath.EndsWith("AsianInputProcessor.exe", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        OssLogManager.WriteLog(String.Format(CultureInfo.CurrentCulture, "AsianInputService::StopAsianInputProcessor: Failed to kill running AsianInputProcessor with PID {0}, ErrorCode={1}", process.Pid, ex.ErrorCode));
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the input processor is in composition mode
        /// </summary>
        public Boolean IsInCompositionMode
        {
            get
            {
                // True while the buffer holds at least one character; Clear, Cleanup and an
                // emptied buffer make it false.
                return !String.IsNullOrEmpty(_input);
            }
        }

        /// <summary>
        /// The finalizer path still runs Cleanup, so the helper is killed, but it leaves the queue
        /// Dispose calls to an explicit Dispose.
        /// </summary>
        ~AsianInputService()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // _disposed makes repeated calls do nothing. Cleanup runs on both the explicit and the
            // finalizer path, while the queues are disposed only when disposing is true.
            if (!_disposed)
            {
                // get rid of unmanaged resources
                Cleanup();

                if (disposing)
                {
                    // get rid of other managed resources
                    // i.e. member that implements IDisposable
                    if (_queueRead != null)
                    {
                        _queueRead.Dispose();
                    }

                    if (_queueWrite != null)
                    {
                        _queueWrite.Dispose();
                    }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null and otherwise returns the string unchanged or
        /// truncated to at most 127 UTF-16 units, since the integer division 255 / 2 gives 127.
        /// </summary>
        internal static string CutInputString(string userInputString)
        {
            if (userInputString == null)
            {
                throw new ArgumentNullException("userInputString", "Argument is null");
            }

            //We can't change the protocol format now, so we will only send first 127 characters. in case of surrogate pair characters, one more character will be removed
            int maxStringLength = 255 / 2;
            // Example: a 200-unit string keeps indices 0 to 126. If units 126 and 127 form a
            // surrogate pair, the limit drops to 126, so only indices 0 to 125 are kept and the
            // pair is not split. A string of exactly 127 units is returned as is.
            if (userInputString.Length > maxStringLength)
            {
                if (char.IsSurrogatePair(userInputString, maxStringLength - 1))
                {
                    maxStringLength = maxStringLength - 1;
                }

                int numOfCharToBeRemoved = userInputString.Length - maxStringLength;
                userInputString = userInputString.Remove(maxStringLength, numOfCharToBeRemoved);
            }
            return userInputString;
        }
    }
}
