using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using PRIRONOR.Spectra.Communication;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Wrapper around a <see cref="Socket"/> which is useful for listeners.
    /// </summary>
    public class ListenerSocket : SystemSocket, IListenerSocket
    {
        private bool _disposed;
        private readonly Object _lock;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListenerSocket"/> class.
        /// </summary>
        /// <param name="socket">Actual socket to use.</param>
        public ListenerSocket(Socket socket)
            : base(socket)
        {
            this._lock = new object();
        }

        #region IListenerSocket Members

        /// <summary>
        /// Determines whether the listener is diconnected (i.e. will not accept/receive any data).
        /// </summary>
        /// <returns>
        /// <c>true</c> when disconnected, or <c>false</c> otherwhise.
        /// </returns>
        public bool IsDisconnected()
        {
            // The lock pairs with the write in Dispose so other threads see the flag once disposal
            // has started.
            lock (this._lock)
            {
                if (this._disposed)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion


        #region Implementation

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> if method is called from <see cref="IDisposable.Dispose"/>, false if method is
        /// called from the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Sets the flag only on explicit disposal; finalizer calls leave it unchanged
                // before the base releases the socket.
                if (!this._disposed)
                {
                    this._disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
