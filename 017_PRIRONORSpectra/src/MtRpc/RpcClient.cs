/*
 * Owns at most one RPC context at a time, built over a port chosen by the address scheme, and
 * guards it with a single lock. Connect creates the port and context, opens the port and blocks
 * until a channel state change signals the wait event or the timeout passes. If that fails, it
 * tears down the context it made and throws. Context connection changes are relayed to subscribers
 * through workers. Dispose disconnects and blocks further use.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.MtRpc
{
    public abstract class RpcClient<TContext> : IRpcClient
        where TContext : class, IRpcContext
    {
        readonly Uri _address;
        /// <summary>
        /// Connect holds this lock for the whole open wait, so ConnectionState, CallOnContext and
        /// Disconnect block until connecting ends.
        /// </summary>
        readonly object _contextLock = new object();

        readonly IRpcWorkerProvider _workerProvider;

        /// <summary>
        /// Signaled by HandleChannelStateChanged on any channel state change, and Connect waits on
        /// it after opening the port.
        /// </summary>
        readonly AutoResetEvent _connectingDone = new AutoResetEvent(false);

        volatile bool _isDisposed;
        TContext _context;
        /// <summary>
        /// Set either by a caught Connect failure or by a channel Error event during the open wait.
        /// It is cleared at the start of each Connect.
        /// </summary>
        Exception _connectionException;

        static readonly ILog Logger = LogManager.GetLogger(typeof(RpcClient<TContext>));

        protected RpcClient(Uri address, IRpcWorkerProvider workerProvider)
        {
            _address = address;
            _workerProvider = workerProvider;
        }

        /// <summary>
        /// Connect calls this under the lock with the new port and then subscribes to the returned
        /// context's Channel and connection events.
        /// </summary>
        protected abstract TContext CreateContext(IRpcPort rpcPort);

        #region IRpcClient Members

        public Uri Address
        {
            get { return _address; }
        }

        public event EventHandler<ContextConnectionStateChangedEventArgs> ConnectionStateChanged;

        public RpcContextConnectionState ConnectionState
        {
            get
            {
                lock (_contextLock)
                {
                    if (_context == null)
                    {
                        return RpcContextConnectionState.Disconnected;
                    }
                    return _context.ConnectionState;
                }
            }
        }

        public void Connect()
        {
            Connect(TimeSpan.FromSeconds(10));
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The Exception is wrapped and rethrown")]
        public void Connect(TimeSpan connectionTimeout)
        {
            TContext ownContext = null;
            // Every failure in this block, including the already-connected and disposed checks, is
            // caught and rethrown below as a SpectraCommunicationException with the original as
            // inner exception.
            try
            {
                lock (_contextLock)
                {
                    EnsureNotDisposed();

                    if (_context != null)
                    {
                        throw new InvalidOperationException("the client is already connected, call disconnect first.");
                    }

                    _connectionException = null;

                    IReconnectableRpcPort port = CreatePort();
                    _context = CreateContext(port);
                    // This stays null if the already-connected check threw, which keeps the
                    // cleanup below from touching the existing context.
                    ownContext = _context;
                    // Channel events are subscribed before Open so that a state change raised
                    // while opening still signals the wait.
                    _context.Channel.StateChanged += HandleChannelStateChanged;
                    _context.ConnectionStateChanged += HandleContextStateChanged;

                    port.Open();

                    // The checked cast throws for timeouts past int.MaxValue milliseconds, and
                    // that exception is then caught. A TimeSpan of -1 ms waits indefinitely, and
                    // false means no channel change arrived in time.
                    if (!_connectingDone.WaitOne(checked((int)connectionTimeout.TotalMilliseconds), false))
                    {
                        throw new SpectraCommunicationException("channel did not react to open during the specified timeout.");
                    }
                }
            }
            catch (Exception ex)
            {
                _connectionException = ex;
            }
            finally
            {
                // The channel subscription only serves the open wait, so it is removed on every
                // path, while the context connection subscription stays until Disconnect.
                if (_context != null)
                {
                    _context.Channel.StateChanged -= HandleChannelStateChanged;
                }
            }

            // Connecting fails both when an exception was caught and when the channel reached
            // Error, even if that event carried no exception.
            if (_connectionException != null || _context.Channel.State == RpcChannelState.Error)
            {
                // Only a context created by this attempt is released; an existing connection stays.
                lock (_contextLock)
                {
                    if (ownContext != null && _context == ownContext)
                    {
                        Disconnect();
                    }
                }
                throw new SpectraCommunicationException("could not etablish connection to remote side", _connectionException);
            }
            Logger.DebugFormat("connected to '{0}' (Node ID {1})", Address, _context.NodeId);
        }

        protected void EnsureNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("RpcClient");
            }
        }

        public void Disconnect()
        {
            lock (_contextLock)
            {
                if (_context != null)
                {
                    CleanupContext(_context);

                    var context = _context as IDisposable;
                    if (context != null)
                    {
                        context.Dispose();
                    }

                    // Unsubscribing and clearing _context inside the lock means later calls see no
                    // context and ConnectionState reports Disconnected. A second Disconnect finds
                    // nothing and only logs.
                    _context.ConnectionStateChanged -= HandleContextStateChanged;
                    _context = null;
                }
            }
            Logger.DebugFormat("disconnected from '{0}'", Address);
        }

        void HandleContextStateChanged(object sender, ContextConnectionStateChangedEventArgs connectionStateChangedEventArgs)
        {
            EventHandler<ContextConnectionStateChangedEventArgs> eventHandler = ConnectionStateChanged;
            if (eventHandler != null)
            {
                // Each subscriber is dispatched separately, on the worker the provider returns for
                // that handler's method, instead of being invoked directly by the thread raising
                // the context event.
                foreach (EventHandler<ContextConnectionStateChangedEventArgs> handler in eventHandler.GetInvocationList())
                {
                    var localHandler = handler;
                    IWorker worker = _workerProvider.GetWorker(localHandler.Method);
                    worker.DoTask(() => localHandler(this, connectionStateChangedEventArgs));
                }
            }
            else
            {
                Logger.DebugFormat("no listeners registered for HandleContextStateChanged of connection '{0}'", Address);
            }
        }

        void HandleChannelStateChanged(object sender, RpcChannelStateChangedEventArgs channelStateChangedEventArgs)
        {
            // Any new state releases the Connect wait, and only Error also records the channel's
            // exception for Connect to report.
            if (channelStateChangedEventArgs.NewState == RpcChannelState.Error)
            {
                _connectionException = channelStateChangedEventArgs.Exception;
            }
            _connectingDone.Set();
        }

        protected virtual void CleanupContext(TContext context)
        {
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "this is an internal factory method, the value will be disposed")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "it shall use lower case explicitly")]
        IReconnectableRpcPort CreatePort()
        {
            string scheme = _address.Scheme.ToLower(CultureInfo.InvariantCulture);
            switch (scheme)
            {
                case "tcp":
                    return new ClientSideTcpIpRpcPort(RpcUri.CreateIpEndpoint(_address));
                default:
                    // Schemes other than tcp go to the CreateCustomPort hook. Its default null
                    // leads to a NotSupportedException, which Connect wraps.
                    IReconnectableRpcPort localPort = CreateCustomPort();
                    if (localPort == null)
                    {
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                                      "the transport '{0}' is not supported (no port exists)", _address.Scheme));
                    }
                    return localPort;
            }
        }

        protected virtual IReconnectableRpcPort CreateCustomPort()
        {
            return null;
        }

        /// <summary>
        /// Runs the action under the context lock, so it cannot overlap Connect, Disconnect or
        /// Dispose, and a long action holds up every other lock user.
        /// </summary>
        protected TResult CallOnContext<TResult>(Func<TContext, TResult> action)
        {
            lock (_contextLock)
            {
                EnsureNotDisposed();
                if (_context == null)
                {
                    throw new InvalidOperationException("the RPC client can not be used.");
                }

                return action(_context);
            }
        }

        public TProxy GetProxy<TProxy>() where TProxy : class, IProxy
        {
            return CallOnContext(c => c.GetProxy<TProxy>());
        }

        #endregion

        #region IDisposable Support

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "done in a thread safe way.")]
        public void Dispose()
        {
            // The lock and the flag make Dispose run once even under concurrent calls. Setting
            // _isDisposed first makes later Connect and CallOnContext throw
            // ObjectDisposedException.
            lock (_contextLock)
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                Logger.DebugFormat("disposing client for '{0}'", Address);
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                Disconnect();
                _connectingDone.Close();
            }
        }

        #endregion
    }
}
