using System;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// Loopback Sics Server used for server simulation. 
    /// This server handles XU1005 requests only.
    /// </summary>
    public class InterfaceLoopbackSicsServer : IDisposable
    {
        /// <summary>
        /// Wraps one SicsServer with XU1005Action registered once in the constructor.
        /// </summary>
        private ISicsServer _sicsServer;
        private ISicsPort _clientPort;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceLoopbackSicsServer" /> class.
        /// </summary>
        public InterfaceLoopbackSicsServer(ISicsServer sicsServer)
        {
            // Throws for a null server.
            this._sicsServer = ParameterHelper.ThrowIfNull(sicsServer, "sicsServer");
            this._sicsServer.AddCommandAction(new XU1005Action());
        }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The client port.
        /// </value>
        public ISicsPort ClientPort
        {
            get
            {
                return this._clientPort;
            }

            set
            {
                // Once disposed, assigning a port throws, so owners must detach the port before
                // calling Dispose.
                if (this._disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // Only a changed port is passed on; assigning the same port again does nothing.
                if (this._clientPort != value)
                {
                    this._clientPort = value;
                    this._sicsServer.ClientPort = this._clientPort;
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first Dispose(true) has an effect; Dispose(false) leaves the instance
            // usable.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Get rid of managed resources
                    this._disposed = true;
                    // Detaches the server from its port; the server itself is not disposed here.
                    this._sicsServer.ClientPort = null;
                    this._sicsServer = null;
                    this._clientPort = null;
                }
            }
        }
    }
}
