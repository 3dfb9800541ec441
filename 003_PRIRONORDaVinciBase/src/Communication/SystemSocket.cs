/*
 * Wraps a System.Net.Sockets.Socket behind ISocket, passing each member straight to the wrapped
 * socket so callers can depend on the interface. EndAccept wraps every accepted connection in its
 * own SystemSocket, so accepted sockets are ISocket too and each wrapper owns and closes its own
 * socket. Close and Dispose share one path, and the socket is closed at most once.
 */
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PRIRONOR.DaVinci.Base.Communication
{
    public class SystemSocket : ISocket, IDisposable
    {
        private readonly Socket _socket;
        private bool _disposed;

        public SystemSocket(Socket socket)
        {
            _socket = ParameterHelper.ThrowIfNull(socket, "socket");
        }

        public Stream CreateStream()
        {
            // A NetworkStream built this way does not own the socket, so disposing the stream
            // leaves the socket open; the socket is closed only through Close or Dispose here.
            return new NetworkStream(_socket);
        }

        public int Available
        {
            get
            {
                return _socket.Available;
            }
        }

        public bool Connected
        {
            get
            {
                return _socket.Connected;
            }
        }

        public bool Poll(int microSeconds, SelectMode mode)
        {
            return _socket.Poll(microSeconds, mode);
        }

        public IAsyncResult BeginAccept(AsyncCallback callback, Object state)
        {
            return _socket.BeginAccept(callback, state);
        }

        public void Bind(EndPoint localEP)
        {
            _socket.Bind(localEP);
        }

        public void Listen(int backlog)
        {
            _socket.Listen(backlog);
        }

        public EndPoint LocalEndPoint
        {
            get
            {
                return _socket.LocalEndPoint;
            }
        }

        public EndPoint RemoteEndPoint
        {
            get
            {
                return _socket.RemoteEndPoint;
            }
        }

        public void Close()
        {
            Dispose();
        }

        public ISocket EndAccept(IAsyncResult asyncResult)
        {
            // The returned wrapper owns the new connection's socket, so the caller must close or
            // dispose it separately from this listening socket.
            return new SystemSocket(_socket.EndAccept(asyncResult));
        }

        public int Send(Byte[] buffer)
        {
            return _socket.Send(buffer);
        }

        public int Send(Byte[] buffer, Int32 offset, Int32 size, SocketFlags socketFlags)
        {
            return _socket.Send(buffer, offset, size, socketFlags);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is released; the flag stops repeated Close or Dispose calls
        /// from closing the socket again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    _disposed = true;
                    _socket.Close();
                }
            }
        }
    }
}
