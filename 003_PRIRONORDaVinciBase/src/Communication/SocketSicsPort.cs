using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Implementation of <see cref="StreamSicsPort"/> to work over a <see cref="ISocket"/>.
    /// </summary>
    public class SocketSicsPort : StreamSicsPort, ISocketSicsPort
    {
        /// <summary>
        /// Logger is registered under StreamSicsPort's type, so messages appear under that
        /// category.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StreamSicsPort));

        private readonly Object _lock = new object();
        private ISocket _socket;
        private EventHandler _socketUnavailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="SocketSicsPort"/> class.
        /// </summary>
        /// <param name="socket">The underlying socket to use for the port.</param>
        /// <param name="writeOnly">
        /// A value indicating whether the port is read and write (<c>false</c>)
        /// or write-only (<c>true</c>). When <c>true</c>, replies must not be awaited, when
        /// <c>false</c> replies must be awaited.</param>
        /// <param name="maxAllowedCommandLength">The maximum allowed length of a command (in characters) that can be processed.</param>
        public SocketSicsPort(ISocket socket, bool writeOnly, int maxAllowedCommandLength)
            : base(socket.ThrowIfNull("socket").CreateStream(), writeOnly, maxAllowedCommandLength)
        {
            this._socket = socket;
        }

        #region ISocketSicsPort Members

        /// <summary>
        /// Occurs when the <see cref="ISicsPort"/> knows that the underlying stream
        /// is no longer usable - either due to an exception thrown on read or write,
        /// or due to the remote host has closed the stream.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public event EventHandler SocketUnavailable
        {
            // Synchronized accessors lock on this instance, serializing subscription changes.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._socketUnavailable += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._socketUnavailable -= value; }
        }

        /// <summary>
        /// Starts asynchronously reading.
        /// </summary>
        void ISocketSicsPort.Start()
        {
            base.Start();
        }
        #endregion

        #region StreamSicsPort Members

            /// <summary>
            /// Handles the exception of a stream reader.
            /// </summary>
            /// <param name="exception">The exception that occurred while reading</param>
        protected override void HandleReadException(Exception exception)
        {
            // Disposed or IO failures on read mean the connection is gone; subscribers are told
            // before the base handler runs.
            if (exception is ObjectDisposedException || exception is IOException)
            {
                this.FireSocketUnavailable();
            }

            base.HandleReadException(exception);
        }

        /// <summary>
        /// Handles exceptions when writing to the socket.
        /// </summary>
        /// <param name="exception">The exception.</param>
        protected override void HandleWriteException(Exception exception)
        {
            if (exception is IOException)
            {
                this.FireSocketUnavailable();
            }

            base.HandleWriteException(exception);
        }

        /// <summary>
        /// Intercepts when the end of stream has been reached.
        /// </summary>
        /// <remarks>
        /// Polls the socket to test whether it is closed.
        /// </remarks>
        protected override void HandleEndOfStream()
        {
            ISocket socket;
            // Copies the socket under the lock so a concurrent Dispose clearing it cannot null it
            // mid-poll.
            lock (this._lock)
            {
                if (this._socket == null)
                {
                    return;
                }

                socket = this._socket;
            }

            try
            {
                /*
                 * When a TCP socket is in the passive close state, it's possible that the remote host
                 * has reset, which in C terms, this is done by sending a RST flag to the socket.
                 * 
                 * Unfortunately, there's no way in .NET to determine whether this is the case.
                 *
                 * Using Receive() and ReceiveAsync() will throw an exception:
                 *      non blocking call could not be completed immediately
                 *      
                 * Using Poll() will:
                 *      Returns true if the Socket state is listening and there are pending connections,
                 *      data is available to be received or the connection has been closed, reset,
                 *      or terminated; otherwise, returns false
                 *      
                 * Available:
                 *      Amount of data waiting in the buffer, or 0 when closed
                 *  
                 * Connected:
                 *      True if connection is active, false if closed
                 *      
                 * Summary:
                 * When closed (Available == 0, Connected == false),
                 * when reset (Poll == true)
                 */
                bool poll = socket.Poll(1000, SelectMode.SelectRead);
                bool availableZero = socket.Available == 0;
                // Readable with zero bytes available means the peer closed or reset; a
                // not-connected socket counts as lost too. With a 1000 microsecond poll this waits
                // at most 1 ms.
                if (poll && availableZero || !socket.Connected)
                {
                    this.FireSocketUnavailable();
                }
            }
            catch (SocketException e)
            {
                this.FireSocketUnavailable();
                Logger.Warn(
                    String.Format(CultureInfo.InvariantCulture, "Socket was closed by remote host. Error code {0}",
                        e.ErrorCode));
            }
            catch (ObjectDisposedException e)
            {
                Logger.Debug("Unable to poll socket, already disposed", e);
                // Ignore, happens when we are disconnecting
            }
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Raises the <see cref="SocketUnavailable"/> event on the <see cref="StreamSicsPort"/>
        /// and notifies all handlers that the connection has been lost.
        /// </summary>
        private void FireSocketUnavailable()
        {
            // A local copy avoids a race with Dispose setting the handler field to null between
            // check and call.
            EventHandler e = this._socketUnavailable;

            if (e != null)
            {
                e(this, new EventArgs());
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> if method is called from <see cref="IDisposable.Dispose"/>, false if method is
        /// called from the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are dropped first so no loss notification fires during teardown.
                this._socketUnavailable = null;
                lock (this._lock)
                {
                    this._socket = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
