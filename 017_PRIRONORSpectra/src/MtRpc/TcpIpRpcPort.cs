namespace PRIRONOR.Spectra.MtRpc
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;

    using log4net;
    using log4net.Core;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    /// <summary>
    ///   TcpIp based rpc port
    /// </summary>
    public partial class TcpIpRpcPort : IRpcPort, IDisposable
    {
        #region Fields

        #region Static Fields

        /// <summary>
        ///   Gets the tracer for this clas
        /// </summary>
        private static readonly ILog Tracer = LogManager.GetLogger(typeof(TcpIpRpcPort));

        /// <summary>
        /// determines if timeout on read from socket is available
        /// </summary>
        private static bool _isTcpReceiveTimeoutSupported = true;

        #endregion

        #region Constants

        #endregion

        /// <summary>
        /// Gets or sets the remote endpoint.
        /// </summary>
        public Uri RemoteEndpoint { get; private set; }

        #region Public Methods

        /// <summary>
        /// Disposes the object and performs cleanup
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region IRpcPort Members

        /// <summary>
        ///   Occurs when a frame has been received
        /// </summary>
        public event FrameReceivedEventHandler FrameReceived;

        /// <summary>
        ///   Gets the current state
        /// </summary>
        public RpcPortState State
        {
            get
            {
                return this._state;
            }

            private set
            {
                // Goes through OnStateChanged with no equality check, so assigning the current
                // state again still raises StateChanged.
                this.OnStateChanged(value);
            }
        }

        /// <summary>
        ///   Occurs when the state of the port has changed
        /// </summary>
        public event StateChangedEventHandler StateChanged;

        #endregion

        #region Methods

        #region Static Methods

        internal static Socket CreateSocket(AddressFamily addressFamily)
        {
            // The code does not work on Windows XP, if we do not explicitly set proto to tcp.
            // In newer versions of Windows that is not needed. We could also start with XP...
            return new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
        }

        #endregion

        #region General Methods

        /// <summary>
        ///   Begin reading out a frame
        /// </summary>
        private void ListenForFrame()
        {
            // Fills the shared four-byte header buffer. Every read reuses it, so only one header
            // read may be outstanding at a time. EndRead in HandleFrameStart may report fewer than
            // four bytes.
            this._stream.BeginRead(
                this._tcpFrameHeaderBytes, 
                0, 
                this._tcpFrameHeaderBytes.Length, 
                this.HandleFrameStart, 
                null);
        }

        #endregion

        #region IRpcPort Methods

        /// <summary>
        ///   Opens the port
        /// </summary>
        public virtual void Open()
        {
            // Only an already open port is rejected; a port in any other state can be opened
            // again.
            if (this.State == RpcPortState.Open)
            {
                throw new SpectraCommunicationException("The port is already open");
            }

            // State is set before the first read starts, so StateChanged handlers see Open first.
            // ListenForFrame uses _stream, so a socket must be set before Open.
            this.State = RpcPortState.Open;
            this.ListenForFrame();
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        ///   byte buffer for reading the frame header
        /// </summary>
        private readonly byte[] _tcpFrameHeaderBytes = new byte[4];

        /// <summary>
        /// thread synchronization object for setting/assigning the socket
        /// </summary>
        private readonly object _streamLock = new object();

        /// <summary>
        /// the network stream of the assigned socket
        /// </summary>
        private NetworkStream _stream;

        private volatile bool _wasUsedForSending;

        #endregion

        #region State & Accessor

        /// <summary>
        /// Port state
        /// </summary>
        private RpcPortState _state = RpcPortState.Closed;

        #endregion

        #region Construction, Destruction

        /// <summary>
        /// Initializes a new instance of the TcpIpRpcPort class. 
        /// </summary>
        /// <param name="socket">
        /// existing socket (may be null)
        /// </param>
        public TcpIpRpcPort(Socket socket)
        {
            // a socket is optional in this constructor. If a socket is provided we use this otherwise the user
            // must first set a socket.
            if (socket != null)
            {
                this.SetSocket(socket);
            }
        }

        #endregion

        #region General Methods

        /// <summary>
        /// dispose stream
        /// </summary>
        private void DisposeStream()
        {
            // Takes the lock documented for assigning the socket, so the stream is not replaced
            // while it is being disposed.
            lock (this._streamLock)
            {
                // because we do not prevent that the socket will be assigned again to stream we have to prevent that stream is 
                // empty and so an exception was thrown -> prevent this by checking if not null
                if (this._stream != null)
                {
                    this._stream.Dispose();
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///   Invoked when the state of the port changed.
        /// </summary>
        /// <param name="newState">The new state.</param>
        protected virtual void OnStateChanged(RpcPortState newState)
        {
            RpcPortState oldState = this._state;
            // _state is stored before handlers run, so a handler reading State already sees the
            // new value. Handlers run synchronously on the thread that set State.
            this._state = newState;

            Tracer.Log(
                Level.Debug, 
                m => m("port state changed to '{0}'", this._state));

            if (this.StateChanged != null)
            {
                this.StateChanged(newState);
            }
        }

        /// <summary>
        ///   Unregisters the port
        /// </summary>
        /// <param name="isDisposing">if set to <c>true</c> [is disposing].</param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposing)
            {
                // When called with false, nothing is released.
                return;
            }

            // Dropping the handlers releases the references to subscribers; any later state or
            // frame event reaches nobody.
            this.FrameReceived = null;
            this.StateChanged = null;
            this.DisposeStream();
        }

        #endregion

        #region Reply

        #endregion
    }
}
