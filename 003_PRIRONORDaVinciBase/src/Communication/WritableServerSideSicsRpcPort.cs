using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Implementation of <see cref="ServerSideSicsRpcPort"/>
    /// and allows writing of messages and raw data to the underlying stream.
    /// </summary>
    public class WritableServerSideSicsRpcPort : ServerSideSicsRpcPort, IWritableSicsPort
    {
        private readonly IWritableSicsPort _sicsPort;

        /// <summary>
        /// Initializes a new instance of the <see cref="WritableServerSideSicsRpcPort"/> class.
        /// </summary>
        /// <param name="sicsPort">The underlying SICS port to use by this port.</param>
        public WritableServerSideSicsRpcPort(IWritableSicsPort sicsPort)
            : base(sicsPort)
        {
            // Raw writes are forwarded to the wrapped port, bypassing the RPC layer of the base
            // class.
            this._sicsPort = sicsPort;
        }

        #region IWritableSicsPort Members

        /// <summary>
        /// Writes the specified array of bytes to the serial connected device.
        /// </summary>
        /// <param name="buffer">The array of bytes to write to the stream.</param>
        /// <param name="offset">The position of the first byte to write in any.</param>
        /// <param name="count">The number of bytes to write.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            this._sicsPort.Write(buffer, offset, count);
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
