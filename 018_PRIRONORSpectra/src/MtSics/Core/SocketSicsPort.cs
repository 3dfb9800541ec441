/*
 * Wraps a connected socket in a NetworkStream for the StreamSicsPort base and overrides its read,
 * write and end-of-stream hooks to raise SocketUnavailable when the connection looks lost. The
 * base handling still runs after the event is raised.
 */
using System;
using System.Net.Sockets;

using log4net;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtSics.Core
{
    public class SocketSicsPort : StreamSicsPort
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StreamSicsPort));

        private Socket _socket;

        public SocketSicsPort(Socket socket, bool writeOnly)
            : base(new NetworkStream(ParameterHelper.ThrowIfNull(socket, "socket")), writeOnly)
        {
            _socket = socket;
        }

        public SocketSicsPort(Socket socket, bool writeOnly, int maxAllowedCommandLength)
            : base(new NetworkStream(ParameterHelper.ThrowIfNull(socket, "socket")), writeOnly, maxAllowedCommandLength)
        {
            _socket = socket;
        }

        public event EventHandler SocketUnavailable;

        protected override void HandleReadException(Exception exception)
        {
            // A disposed stream or an I/O failure on read means the socket is gone, so listeners
            // hear of it before the base handler runs.
            if (exception is ObjectDisposedException || exception is System.IO.IOException)
            {
                FireSocketUnavailable();
            }
            base.HandleReadException(exception);
        }

        protected override void HandleWriteException(Exception exception)
        {
            if (exception is System.IO.IOException)
            {
                FireSocketUnavailable();
            }
            base.HandleWriteException(exception);
        }

        protected override void HandleEndOfStream()
        {
            if (_socket == null)
            {
                return;
            }
            try
            {
                // Poll waits up to 1000 microseconds; a socket that reports readable with zero
                // bytes available has been closed by the peer.
                bool part1 = _socket.Poll(1000, SelectMode.SelectRead);
                bool part2 = (_socket.Available == 0);

                // For example, part1 true and part2 true means an orderly close; a dropped
                // Connected flag alone also counts as lost.
                if ((part1 && part2) || !_socket.Connected)
                {
                    FireSocketUnavailable();
                }
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Unable to poll socket, already disposed", ex);
            }
        }

        private void FireSocketUnavailable()
        {
            // Copying the handler first keeps an unsubscribe between the null check and the call
            // from invoking null.
            EventHandler socketUnavailableHandler = SocketUnavailable;
            if (socketUnavailableHandler != null)
            {
                socketUnavailableHandler(this, new EventArgs());
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Clearing _socket makes any later HandleEndOfStream return early at the null
                // check.
                SocketUnavailable = null;
                _socket = null;
            }
            base.Dispose(disposing);
        }
    }
}
