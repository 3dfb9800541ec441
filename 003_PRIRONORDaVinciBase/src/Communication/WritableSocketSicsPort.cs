using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Text;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Implementation of <see cref="SocketSicsPort"/> that additionally
    /// allows writing of messages and raw data to the underlying socket.
    /// </summary>
    public class WritableSocketSicsPort : SocketSicsPort, IWritableSocketSicsPort
    {
        private readonly ISocket _socket;

        /// <summary>
        /// Initializes a new instance of the <see cref="WritableSocketSicsPort"/> class.
        /// </summary>
        /// <param name="socket">The underlying socket to use for the port.</param>        
        /// <param name="writeOnly">
        /// A value indicating whether the port is read and write (<c>false</c>)
        /// or write-only (<c>true</c>). When <c>true</c>, replies must not be awaited, when
        /// <c>false</c> replies must be awaited.</param>
        /// <param name="maxAllowedCommandLength"> The maximum allowed length of a command (in characters) that can be processed.</param>
        public WritableSocketSicsPort(ISocket socket, bool writeOnly, int maxAllowedCommandLength)
            : base(socket, writeOnly, maxAllowedCommandLength)
        {
            // Stored again because the base class keeps its socket private and clears it on
            // dispose; this reference stays set.
            this._socket = socket;
        }

        #region IWritableSocketSicsPort Members

        /// <summary>
        /// Writes the specified text to the socket.
        /// </summary>
        /// <param name="text">The text to write to the stream.</param>
        public void Write(String text)
        {
            // ASCII encoding turns any non-ASCII character into '?'.
            this._socket.Send(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// Writes the specified array of bytes to the socket.
        /// </summary>
        /// <param name="buffer">The array of bytes to write to the socket.</param>
        /// <param name="offset">The position of the first byte to write in any.</param>
        /// <param name="count">The number of bytes to write.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            // A single Send call; writes are sent directly, not through the base stream.
            this._socket.Send(buffer, offset, count, SocketFlags.None);
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> if method is called from <see cref="IDisposable.Dispose"/>, false if method is
        /// called from the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
    }
}
