using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using PRIRONOR.Spectra.BaseFramework;

using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides point-to-point file message queue APIs.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711", Justification = "Name is ok.")]
    public class PointToPointMessageQueue : IDisposable
    {
        /// <summary>
        /// The queue handle comes from the caller; this class never closes it, it only closes the
        /// wait handle built over it.
        /// </summary>
        private IntPtr _queueHandle;
        private bool _disposed;
        private PointToPointMessageQueueWaitHandle _waitableHandle;

        /// <summary>
        /// Initializes a new instance of PointToPointMessageQueue.
        /// </summary>
        /// <param name='queueHandle'>
        /// Queue handle.
        /// </param> 
        public PointToPointMessageQueue(IntPtr queueHandle)
        {
            // A zero handle is rejected up front because the wait handle and every native call
            // would otherwise operate on it.
            if (queueHandle == IntPtr.Zero)
            {
                throw new ArgumentNullException("queueHandle");
            }
            this._queueHandle = queueHandle;
            // The wait handle wraps the same native handle, so waiting on it observes this queue.
            this._waitableHandle = new PointToPointMessageQueueWaitHandle(this._queueHandle);
        }

        /// <summary>
        /// Creates a message queue.
        /// </summary>
        /// <param name='readAccess'> 
        /// Read acccess.
        /// </param>
        /// <returns>
        /// Queue handle.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        public static IntPtr Create(bool readAccess)
        {
            // Zero counts and sizes are passed straight to the native call; no defaults are
            // substituted here.
            return Create(null, 0, 0, readAccess, Options.None);
        }

        /// <summary>
        /// Creates a message queue.
        /// </summary>
        /// <param name='maxMessageSize'> 
        /// Message Size.
        /// </param>
        /// <param name='readAccess'> 
        /// Read acccess.
        /// </param>
        /// <returns>
        /// Queue handle.
        /// </returns>
        public static IntPtr Create(int maxMessageSize, bool readAccess)
        {
            return Create(null, 0, maxMessageSize, readAccess, Options.None);
        }

        /// <summary>
        /// Creates a message queue.
        /// </summary>
        /// <param name='maxMessages'> 
        /// Maximum messages.
        /// </param>
        /// <param name='maxMessageSize'> 
        /// Message Size.
        /// </param>
        /// <param name='readAccess'> 
        /// Read acccess.
        /// </param>
        /// <param name='options'> 
        /// Options.
        /// </param>        
        /// <returns>
        /// Queue handle.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        public static IntPtr Create(int maxMessages, int maxMessageSize, bool readAccess, Options options)
        {
            return Create(null, maxMessages, maxMessageSize, readAccess, options);
        }

        /// <summary>
        /// Creates a message queue.
        /// </summary>
        /// <param name='name'> 
        /// Name.
        /// </param>
        /// <param name='maxMessages'> 
        /// Maximum messages.
        /// </param>
        /// <param name='maxMessageSize'> 
        /// Message Size.
        /// </param>
        /// <param name='readAccess'> 
        /// Read acccess.
        /// </param>
        /// <param name='options'> 
        /// Options.
        /// </param>
        /// <returns> 
        /// Queue handle.
        /// </returns> 
        public static IntPtr Create(string name, int maxMessages, int maxMessageSize, bool readAccess, Options options)
        {
            // prepare message queue options
            MSGQUEUEOPTIONS nativeOptions = new MSGQUEUEOPTIONS();
            // Options values are passed through unchanged as native flag bits, so their numbers
            // must stay in step with the native definitions.
            nativeOptions.dwFlags = (int)options;
            nativeOptions.dwMaxMessages = maxMessages;
            nativeOptions.cbMaxMessage = maxMessageSize;
            // The native structure takes an integer flag rather than a managed bool, hence the
            // explicit 1 or 0.
            nativeOptions.bReadAccess = readAccess ? 1 : 0;

            // create message queue
            IntPtr nativeQueueHandle = NativeMethods.CreateMsgQueue(name, nativeOptions);

            if (nativeQueueHandle != IntPtr.Zero)
            {
                // The last error is read even though a handle came back, because a non-zero handle
                // can still arrive with an error code set.
                int lasterror = Marshal.GetLastWin32Error();

                // Only 0 and 183 count as success; any other code throws even though a handle was
                // returned.
                if ((lasterror == 0) || (lasterror == 183))
                {
                    return nativeQueueHandle;
                }
                else
                {
                    ExceptionTranslator.ThrowFrom(lasterror);
                }
            }
            else
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }

            // Reached only if ExceptionTranslator returns without throwing; a zero handle returned
            // here is rejected by the constructor.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Gets a waitable handle.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "Name is ok.")]
        public SystemWaitHandle WaitableHandle
        {
            get
            {
                return _waitableHandle;
            }
        }

        internal IntPtr Handle
        {
            get
            {
                return _queueHandle;
            }
        }

        /// <summary>
        /// Reads a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <returns> 
        /// Read Count.
        /// </returns> 
        public int Read(byte[] buffer, int count)
        {
            MessageFlags flags;
            // A timeout of -1 waits without limit, so this read blocks until the native call
            // returns.
            return InternalRead(buffer, count, -1, out flags);
        }

        /// <summary>
        /// Reads a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <param name='flags'> 
        /// Message Flags.
        /// </param>
        /// <returns>
        /// Read Count.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1726", Justification = "WEC7 API, see MSDN.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        [SuppressMessage("Microsoft.Design", "CA1021", Justification = "WEC7 API, see MSDN.")]
        public int Read(byte[] buffer, int count, out MessageFlags flags)
        {
            return InternalRead(buffer, count, -1, out flags);
        }

        /// <summary>
        /// Reads a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <param name='timeout'> 
        /// Timeout.
        /// </param>
        /// <param name='flags'> 
        /// Message Flags .
        /// </param>
        /// <returns> 
        /// Read Count.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        [SuppressMessage("Microsoft.Naming", "CA1726", Justification = "WEC7 API, see MSDN.")]
        [SuppressMessage("Microsoft.Design", "CA1021", Justification = "WEC7 API, see MSDN.")]
        public int Read(byte[] buffer, int count, int timeout, out MessageFlags flags)
        {
            return InternalRead(buffer, count, timeout, out flags);
        }

        /// <summary>
        /// Writes a message queue.
        /// </summary>
        /// <param name='buffer'>
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        public void Write(byte[] buffer, int count)
        {
            InternalWrite(buffer, count, -1, MessageFlags.None);
        }

        /// <summary>
        /// Writes a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <param name='flags'> 
        /// Message Flags.
        /// </param>
        [SuppressMessage("Microsoft.Naming", "CA1726", Justification = "WEC7 API, see MSDN.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        public void Write(byte[] buffer, int count, MessageFlags flags)
        {
            InternalWrite(buffer, count, -1, flags);
        }

        /// <summary>
        /// Writes a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <param name='timeout'> 
        /// Timeout.
        /// </param>
        /// <param name='flags'> 
        /// Message Flags
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        [SuppressMessage("Microsoft.Naming", "CA1726", Justification = "WEC7 API, see MSDN.")]
        public void Write(byte[] buffer, int count, int timeout, MessageFlags flags)
        {
            InternalWrite(buffer, count, timeout, flags);
        }

        /// <summary>
        /// Waits on a message queue.
        /// </summary>
        /// <returns> 
        /// True.
        /// </returns>
        public bool Wait()
        {
            return Wait(-1);
        }

        /// <summary>
        /// Waits on a message queue.
        /// </summary>
        /// <param name='timeout'> 
        /// Timeout.
        /// </param>
        /// <returns> 
        /// True.
        /// </returns>
        public bool Wait(int timeout)
        {
            // Passing false means no synchronization context is exited before waiting.
            return WaitableHandle.WaitOne(timeout, false);
        }

        /// <summary>
        /// Aborts waiting on a message queue.
        /// </summary>
        public void AbortWait()
        {
            // The field already has this type, so the cast yields null only after Dispose has
            // cleared it, and AbortWait is then a no-op.
            PointToPointMessageQueueWaitHandle messageQueueWaitHandle = this.WaitableHandle as PointToPointMessageQueueWaitHandle;
            if (messageQueueWaitHandle != null)
            {
                // Signalling the handle releases a thread blocked in Wait.
                messageQueueWaitHandle.Set();
            }
        }

        /// <summary>
        /// Closes a message queue.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        public void Close()
        {
            this.Dispose();
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes this instance
        /// </summary>
        /// <param name='disposing'> 
        /// Flag for disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // dispose waitable handle
                    if (_waitableHandle != null)
                    {
                        // Once this is cleared, WaitableHandle returns null, so Wait must not be
                        // called after disposal.
                        _waitableHandle.Close();
                        _waitableHandle = null;
                    }
                    // The native queue handle is only cleared here, never closed by this class.
                    _queueHandle = IntPtr.Zero;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Queue Message Flags.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726", Justification = "WEC7 API, see MSDN.")]
        [SuppressMessage("Microsoft.Naming", "CA1717", Justification = "Name is ok.")]
        [SuppressMessage("Microsoft.Design", "CA1034", Justification = "Nesting is ok.")]
        public enum MessageFlags
        {
            /// <summary>
            /// No flag.
            /// </summary>
            None = 0,
            /// <summary>
            /// Alert flag.
            /// </summary>
            Alert = 1
        }

        /// <summary>
        /// Queue Options.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034", Justification = "Nesting is ok.")]
        [Flags]
        public enum Options
        {
            /// <summary>
            /// No option.
            /// </summary>
            None = 0,
            /// <summary>
            /// No precommit.
            /// </summary>
            [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "Name is ok.")]
            NoPrecommit = 1,
            /// <summary>
            /// Allow broken.
            /// </summary>
            AllowBroken = 2
        }

        /// <summary>
        /// Invokes internal read on a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <param name='timeout'> 
        /// Timeout.
        /// </param>
        /// <param name='flags'> 
        /// Message Flags.
        /// </param>
        /// <returns> 
        /// Read Count.
        /// </returns>
        private int InternalRead(byte[] buffer, int count, int timeout, out MessageFlags flags)
        {
            // validate arguments
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // Arguments are validated before the disposed check, so bad arguments throw
            // ArgumentException even on a disposed queue.
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", "count must not be < 0");
            }

            // count may be smaller than buffer.Length; only the first count bytes are offered to
            // the native call.
            if (count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count", "count must not be > buffer.Length");
            }

            EnsureNotDisposed();

            // read message queue
            int numberOfBytesRead;
            int nativeFlags;

            bool success = NativeMethods.ReadMsgQueue(
                                                       this._queueHandle,
                                                       buffer,
                                                       count,
                                                       out numberOfBytesRead,
                                                       timeout,
                                                       out nativeFlags);
            if (!success)
            {
                int lasterror = Marshal.GetLastWin32Error();
                // 1460 becomes TimeoutException so callers using a finite timeout can tell an
                // expired wait from other failures.
                if (lasterror == 1460)
                {
                    throw new TimeoutException();
                }
                ExceptionTranslator.ThrowFrom(lasterror);
            }
            // The native flag value is cast directly, so values other than None and Alert pass
            // through unnamed.
            flags = (MessageFlags)nativeFlags;

            return numberOfBytesRead;
        }

        /// <summary>
        /// Invokes internal write to a message queue.
        /// </summary>
        /// <param name='buffer'> 
        /// Message Buffer.
        /// </param>
        /// <param name='count'> 
        /// Message Count.
        /// </param>
        /// <param name='timeout'> 
        /// Timeout.
        /// </param>
        /// <param name='flags'> 
        /// Message Flags.
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Reserved for future use")]
        private void InternalWrite(byte[] buffer, int count, int timeout, MessageFlags flags)
        {
            // validate arguments
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count", "count must not be < 0");
            }

            if (count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count", "count must not be > buffer.Length");
            }

            // write to message queue
            bool success = NativeMethods.WriteMsgQueue(
                                                        this._queueHandle,
                                                        buffer,
                                                        count,
                                                        timeout,
                                                        (int)flags);
            if (!success)
            {
                int lasterror = Marshal.GetLastWin32Error();
                // As in the read path, 1460 becomes TimeoutException and every other code goes
                // through ExceptionTranslator.
                if (lasterror == 1460)
                {
                    throw new TimeoutException();
                }
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// If object is disposed this method Throws the exception.
        /// </summary>
        private void EnsureNotDisposed()
        {
            if (_disposed)
            {
                // The exception carries no object name.
                throw new ObjectDisposedException(null);
            }
        }
    }
}
