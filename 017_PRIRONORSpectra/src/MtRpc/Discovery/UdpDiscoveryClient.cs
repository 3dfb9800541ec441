namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>Represents a discovery client sending UDP datagrams over-the-air.</summary>
    public sealed class UdpDiscoveryClient : IDiscoveryClient, IDiscoveryCallbackServer, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UdpDiscoveryClient));
        private static readonly DiscoveryCallbackStub CallbackStub = new DiscoveryCallbackStub();

        private readonly RpcDispatcher _dispatcher;
        private readonly Func<IWorker, IRpcChannel> _channelFactory;
        private readonly IRpcWorkerProvider _workerProvider;
        private readonly object _clientLock = new object();
        private readonly DiscoveryProxy _proxy;

        private volatile bool _isDisposed;
        private IRpcChannel _channel;

        /// <summary>Initializes a new instance of the <see cref="UdpDiscoveryClient"/> class.</summary>
        /// <param name="discoveryPort">Port number where to issue discovery datagrams/</param>
        /// <param name="localListenerEndpoint">local endpoint on which to listen to discovery responses.</param>
        /// <param name="workerProvider">entity object providing IWorker objects on demand.</param>
        public UdpDiscoveryClient(int discoveryPort, IPEndPoint localListenerEndpoint, IRpcWorkerProvider workerProvider)
            : this(worker => new UdpDiscoveryChannel(localListenerEndpoint, discoveryPort, worker), workerProvider)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UdpDiscoveryClient"/> class.</summary>
        /// <param name="channelFactory">caleback object used to create the discovery communication channel.</param>
        /// <param name="workerProvider">worker used to dispatch request and responses</param>
        public UdpDiscoveryClient(Func<IWorker, IRpcChannel> channelFactory, IRpcWorkerProvider workerProvider)
        {
            _channelFactory = channelFactory;
            _workerProvider = workerProvider;
            _dispatcher = new RpcDispatcher(_workerProvider, 5000);
            // The client is itself the callback target, so replies from servers arrive through
            // Announce.
            _dispatcher.RegisterStub(CallbackStub, this);
            _proxy = new DiscoveryProxy(_dispatcher);
        }

        /// <summary>Gets raised when a host has responded to a discovery request.</summary>
        public event EventHandler<DiscoveryResponseEventArgs> HostDiscovered;

        /// <summary>Issues a discovery request onto the network</summary>
        public void RequestAnnouncement()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("the instance has already been disposed and can no longer be used");
            }

            try
            {
                // The lock keeps Open and Close from racing with Dispose on the same channel.
                lock (_clientLock)
                {
                    // The channel is created lazily, so the socket is only bound on first use.
                    Open();
                    _proxy.RequestAnnouncement();
                }
            }
            catch (SocketException e)
            {
                Logger.ErrorFormat("error while opening UDP port -> {0}", e.Message);
                // Closing drops the failed channel, so the next request tries to open a fresh one.
                Close();
            }
        }

        /// <summary>Releases all underlying resources.</summary>
        public void Dispose()
        {
            lock (_clientLock)
            {
                if (!_isDisposed)
                {
                    _isDisposed = true;
                    Close();
                    _proxy.Dispose();
                }
            }
        }

        /// <summary>Announcement callback enabled by the remote reception servers.</summary>
        public void Announce(DiscoveryResponse discoveryResponse)
        {
            // The lock and the disposed check stop events from being raised after Dispose has
            // returned.
            lock (_clientLock)
            {
                if (HostDiscovered != null && !_isDisposed)
                {
                    HostDiscovered(this, new DiscoveryResponseEventArgs(discoveryResponse));
                }
            }
        }

        /// <summary>Initializes the underlying communication channel.</summary>
        private void Open()
        {
            if (_channel == null)
            {
                // Called under _clientLock; the channel is bound to the worker given by the
                // provider at this moment.
                _channel = _channelFactory(_workerProvider.GetWorker(null));
                _dispatcher.AssignChannel(_channel);
            }
        }

        /// <summary>Closes the underlying communication channel.</summary>
        private void Close()
        {
            var disposableChannel = _channel as IDisposable;
            if (disposableChannel != null)
            {
                Logger.Debug("Closing discovery channel");
                disposableChannel.Dispose();
            }
            // Cleared even if the channel is not disposable, so Open builds a new one next time.
            _channel = null;
        }
    }
}
