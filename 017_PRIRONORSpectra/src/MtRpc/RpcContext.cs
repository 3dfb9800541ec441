namespace PRIRONOR.Spectra.MtRpc
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using log4net;
    using log4net.Core;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    ///   Abstract base class for all contexts.
    /// </summary>
    public abstract class RpcContext : IDisposable, IRpcContext
    {
        #region Fields

        #region Static Fields

        /// <summary>
        ///   Gets the tracer for this class
        /// </summary>
        private static readonly ILog Tracer = LogManager.GetLogger(typeof(RpcContext));

        /// <summary>
        ///   The proxy interface type
        /// </summary>
        private static readonly Type ProxyBaseInterface = typeof(IProxy);

        #endregion

        /// <summary>
        ///   collection of disposable objects
        /// </summary>
        private readonly List<IDisposable> _disposableObjects = new List<IDisposable>();

        /// <summary>
        ///   map of proxies, registered with this context.
        /// </summary>
        private readonly Dictionary<Type, IProxy> _proxies = new Dictionary<Type, IProxy>();

        /// <summary>
        ///   The worker on which proxy and stub objects are executed.
        /// </summary>
        private readonly IWorker _contextWorker;

        /// <summary>
        /// Holds the channel node id.
        /// </summary>
        private byte _nodeId;

        /// <summary>
        ///   Flag indicating whether this context has been disposed.
        /// </summary>
        private volatile bool _isDisposed;
        #endregion

        #region State & Accessors

        /// <summary>
        /// the current context connection state
        /// </summary>
        private RpcContextConnectionState _connectionState;

        #endregion

        #region Construction, Destruction

        /// <summary>
        ///   Initializes a new instance of the <see cref="RpcContext" /> class.
        /// </summary>        
        /// <param name="nodeId"> The node Id to use for this context. </param>
        /// <param name="channel"> The RpcChannel underlying this context. <see cref="IRpcChannel"/> </param>
        /// <param name="dispatcher"> Optional dispatcher to serve requests tied to this context. </param>
        /// <param name="contextWorker"> The worker on which proxy and stub objects are executed. </param>
        protected RpcContext(byte nodeId, IRpcChannel channel, IRpcDispatcher dispatcher, IWorker contextWorker)
        {
            // Channel is dereferenced below, so it must not be null.
            this._contextWorker = contextWorker;

            this._nodeId = nodeId;
            this.Dispatcher = dispatcher;
            
            this.Channel = channel;
            // Subscribed before AssignChannel, so channel state changes raised while the
            // dispatcher takes the channel already update ConnectionState.
            this.Channel.StateChanged += this.HandleChannelStateChanged;

            if (this.Dispatcher != null)
            {
                this.Dispatcher.AssignChannel(channel);
            }
        }

        /// <summary>
        ///   Gets or sets the spectra channel, which is assigned to this context.
        /// </summary>
        public IRpcChannel Channel { get; private set; }

        /// <summary>
        ///   Gets or sets the spectra dispatcher, which is assigned to this context.
        /// </summary>
        protected IRpcDispatcher Dispatcher { get; private set; }

        /// <summary>
        /// gets the worker on which proxy and stub objects should be executed.
        /// </summary>
        public IWorker Worker
        {
            get { return this._contextWorker; }
        }

        /// <summary>
        ///   Disposes all sockets and unregisters all stubs.
        /// </summary>
        public void Dispose()
        {
            if (!this._isDisposed)
            {
                // The flag is set before cleanup, so EnsureNotDisposed rejects proxies and stubs
                // added during teardown. A second Dispose does nothing.
                this._isDisposed = true;
                this.Dispose(true);

                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        ///   Disposes all sockets and unregisters all stubs.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> dispose has been called by a user and not the GC..</param>
        protected virtual void Dispose(bool disposing)
        {
            Tracer.Log(Level.Debug, m => m("{0} context", disposing ? "disposing" : "finalizing"), () => this.NodeId.ToString());

            // cleanup managed objects here
            if (disposing)
            {
                // Set first, so ConnectionStateChanged subscribers hear Disconnected while stubs,
                // proxies and the channel are still registered.
                this.ConnectionState = RpcContextConnectionState.Disconnected;
                
                if (this.Dispatcher != null)
                {
                    // Copied with ToArray so unregistering does not change the collection being
                    // enumerated.
                    foreach (IStub stub in this.Dispatcher.RegisteredStubs.ToArray())
                    {
                        // make sure that it is not necessary to use something like
                        // "as IDisposable" to clean up the stubs. Otherwise we have to
                        // remember which ones a disposable.
                        this.Dispatcher.UnregisterStub(stub);
                    }

                    foreach (IProxy proxy in this.Dispatcher.RegisteredProxies.ToArray())
                    {
                        this.Dispatcher.UnregisterProxy(proxy);
                    }
                }

                lock (this._disposableObjects)
                {
                    // Owned proxies and servers are disposed in the order they were added. If one
                    // throws, the rest are not disposed and the list is not cleared.
                    this._disposableObjects.ForEach(o => o.Dispose());
                    this._disposableObjects.Clear();
                }

                // Unsubscribed before the channel is disposed, so state changes raised by its
                // teardown do not reach this context.
                this.Channel.StateChanged -= this.HandleChannelStateChanged;

                var disposableChannel = this.Channel as IDisposable;
                if (disposableChannel != null)
                {
                    disposableChannel.Dispose();
                }

                this.Channel = null;
            }
        }

        /// <summary>
        ///   Finalizes an instance of the <see cref="RpcContext" /> class.
        /// </summary>
        ~RpcContext()
        {
            // The finalizer path only logs. Managed members are left alone because they may
            // already have been finalized.
            this.Dispose(false);
        }

        #endregion

        #region Proxy and Stub Handling

        /// <summary>
        ///   returns the proxy, which implements the provided interface.
        /// </summary>
        /// <typeparam name="TProxy"> The proxy type to return. <see cref="IProxy" /> <see cref="IServer" /> <see cref="IStub" /> </typeparam>
        /// <returns> An <see cref="IProxy" /> with the respective server behind it. <see cref="IProxy" /> <see cref="IServer" /> <see cref="IStub" /> </returns>
        public virtual TProxy GetProxy<TProxy>() where TProxy : class, IProxy
        {
            EnsureNotDisposed();
            IProxy proxy = null;
            // Lookup is by exact type. TProxy must be one of the IProxy-derived interfaces the
            // proxy was registered under, not its concrete class.
            if (!this._proxies.TryGetValue(typeof(TProxy), out proxy))
            {
                throw new SpectraOperationFailedException("the desired proxy is not registered");
            }

            return (TProxy)proxy;
        }

        /// <summary>
        /// adds a disposable for tracking and cleanup
        /// </summary>
        /// <param name="disposable">the disposable to be tracked and cleaned up</param>
        private void AddDisposable(IDisposable disposable)
        {
            if (disposable != null)
            {
                lock (this._disposableObjects)
                {
                    this._disposableObjects.Add(disposable);
                }
            }
        }

        /// <summary>
        ///   Adds a proxy to the known proxies and its dispatcher to the known proxy dispatchers.
        /// </summary>
        /// <typeparam name="TProxy">
        /// The type of the known proxy <see cref="IProxy"/>.
        /// </typeparam>
        /// <param name="proxy">The proxy to be added.</param>
        protected void AddProxy<TProxy>(TProxy proxy) where TProxy : IProxy
        {
            EnsureNotDisposed();

            /* must be disposed because no other object will take 
                * ownership of proxy
                * -> iprcchannel also be owned by this context!
                */
            this.AddDisposable(proxy as IDisposable);

            Type proxyType = proxy.GetType();

            // Register the proxy with all its implementations of IProxy-derived interfaces.
            foreach (Type interfaceType in proxyType.GetInterfaces())
            {
                // GetInterfaces includes inherited interfaces. Example: with IB : IA : IProxy and
                // proxy class P : IB, IDisposable, P is registered under IA and IB, but not under
                // IProxy or IDisposable.
                if ((interfaceType != ProxyBaseInterface) && ProxyBaseInterface.IsAssignableFrom(interfaceType))
                {
                    // Add throws ArgumentException if an interface already has a proxy. By then
                    // the proxy is already tracked for disposal and may be registered under some
                    // of its other interfaces.
                    this._proxies.Add(interfaceType, proxy);
                }
            }
        }

        /// <summary>
        ///   Adds a stub to the known stubs and registers its dispatcher in the known stubs dispatchers.
        /// </summary>
        /// <typeparam name="TServer"> The server type backing the stub. <see cref="IServer"/> </typeparam>
        /// <param name="stub">
        /// The stub to add.
        /// </param>
        /// <param name="server">
        /// Backend server object.
        /// </param>
        /// <param name="owned">
        /// Must be true if this context owns the server object.
        /// </param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters", 
            Justification = "force the interface to be the correct type for the server type.")]
        protected void AddStub<TServer>(IStub<TServer> stub, TServer server, bool owned) where TServer : class, IServer
        {
            this.EnsureNotDisposed();

            if (owned)
            {
                // Only owned servers are disposed with the context. With owned false, the caller
                // keeps responsibility for the server.
                this.AddDisposable(server as IDisposable);
            }

            this.Dispatcher.RegisterStub(stub, server);
        }

        /// <summary>
        /// Adds the stub.
        /// </summary>
        /// <typeparam name="TServer">The type of the server.</typeparam>
        /// <param name="stub">The stub.</param>
        /// <param name="server">The server.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "force the interface to be the correct type for the server type.")]
        protected void AddStub<TServer>(IStub<TServer> stub, TServer server) where TServer : class, IServer
        {
            // This overload always treats the server as owned by the context.
            this.AddStub(stub, server, true);
        }

        #endregion

        #region Event Handling

        /// <summary>
        ///   Occurs when the connection state of this context changes.
        /// </summary>
        public event EventHandler<ContextConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        ///   Handles disconnect and reconnect of the RPC channel underlying this context.
        /// </summary>
        /// <param name="sender">
        ///   The sender. <see cref="IRpcChannel"/>
        /// </param>
        /// <param name="e">
        ///   The <see cref="PRIRONOR.Spectra.MtRpc.RpcChannelStateChangedEventArgs"/> instance containing the event data. <see cref="RpcChannelStateChangedEventArgs"/>
        /// </param>
        private void HandleChannelStateChanged(object sender, RpcChannelStateChangedEventArgs e)
        {
            switch (e.NewState)
            {
                case RpcChannelState.Open:
                    this.ConnectionState = RpcContextConnectionState.Connected;
                    break;
                case RpcChannelState.Reconnecting:
                    this.ConnectionState = RpcContextConnectionState.Reconnecting;
                    break;
                // Every channel state other than Open and Reconnecting counts as Disconnected.
                default:
                    this.ConnectionState = RpcContextConnectionState.Disconnected;
                    break;
            }
        }

        /// <summary>
        /// Raises an event if someone is listening and the connection state has changed.
        /// </summary>
        protected virtual void OnContextConnectionStateChanged()
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null delegate.
            EventHandler<ContextConnectionStateChangedEventArgs> handler = this.ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, new ContextConnectionStateChangedEventArgs(this._connectionState));
            }
        }

        #endregion

        /// <summary>
        ///   Convenience method for ensuring this object is not disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// The RpcContext
        /// </exception>
        private void EnsureNotDisposed()
        {
            if (this._isDisposed)
            {
                throw new ObjectDisposedException("RpcContext");
            }
        }

        #region Node Id

        /// <summary>
        ///   Gets the node id of this context. First try to retrieve the information from the attached channel and only if this is NULL return the context node id
        /// </summary>
        /// <value> The node id. </value>
        /// <see cref="IRpcContext"/>
        public byte NodeId
        {
            get
            {
                if (this._nodeId == 0xFD)
                {
                    // If the node ID is anonymous (0xfd), we may have gotten a real node ID assigned from the remote side
                    // at some later point. Ask the channel if that has happened.

                    IRpcChannel channel = this.Channel;

                    // Walks the InnerChannel chain to the first IContextAwareRpcChannel. Its
                    // AssignedNodeId is cached, so once that id is not 0xFD no further lookups
                    // happen. If no channel in the chain is context aware, 0xFD is returned.
                    do
                    {
                        var contextAwareRpcChannel = channel as IContextAwareRpcChannel;
                        if (contextAwareRpcChannel != null)
                        {
                            this._nodeId = contextAwareRpcChannel.AssignedNodeId;
                            break;
                        }

                        channel = channel.InnerChannel;
                    }
                    while (channel != null);
                }

                return this._nodeId;
            }
        }

        #endregion

        #region Connection State

        /// <summary>
        ///   Gets the connection state.
        /// </summary>
        /// <value> The connection state. <see cref="RpcContextConnectionState" /> </value>
        public RpcContextConnectionState ConnectionState
        {
            get
            {
                return this._connectionState;
            }

            private set
            {
                // Raises ConnectionStateChanged only on a real change. Assigning the current value
                // logs nothing and raises nothing.
                if (_connectionState != value)
                {
                    Tracer.Log(Level.Debug, m => m("connection state changed from '{0}' to '{1}'", this._connectionState, value), () => this.NodeId.ToString());
                    this._connectionState = value;
                    this.OnContextConnectionStateChanged();
                }
            }
        }

        #endregion
    }
}
