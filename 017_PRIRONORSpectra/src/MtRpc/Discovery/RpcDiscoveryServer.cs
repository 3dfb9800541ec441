namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using System;
    using System.Net;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>Represents a PRIRONOR-RPC server thread responding to discovery requests.</summary>
    public sealed class RpcDiscoveryServer : IDisposable
    {
        /// <summary>
        /// Stubs are static and shared by every server instance in the process.
        /// </summary>
        private static readonly DiscoveryStub DiscoveryStub = new DiscoveryStub();
        private static readonly LegacyDiscoveryStub LegacyDiscoveryStub = new LegacyDiscoveryStub();

        private readonly IRpcDispatcher _dispatcher;
        private readonly UdpDiscoveryListener _listener;

        /// <summary>Representts an implementation of <see cref="IDiscoveryServer"/> interface.</summary>
        private sealed class DiscoveryServerImpl : IDiscoveryServer
        {
            private readonly DiscoveryCallbackProxy _callbackProxy;
            private readonly string _hostId;
            private readonly ushort _portToAnnounce;

            internal DiscoveryServerImpl(string hostId, ushort portToAnnounce, DiscoveryCallbackProxy callbackProxy)
            {
                _hostId = hostId;
                _portToAnnounce = portToAnnounce;
                _callbackProxy = callbackProxy;
            }

            public void RequestAnnouncement()
            {
                // A fresh reply is built per request, so each announcement carries the host id and
                // port given at construction.
                _callbackProxy.Announce(new TcpIpDiscoveryResponse { HostId = _hostId, Port = _portToAnnounce });
            }
        }

        /// <summary>Representts an implementation of <see cref="ILegacyDiscoveryServer"/> interface.</summary>
        private sealed class LegacyDiscoveryServerImpl : ILegacyDiscoveryServer
        {
            private readonly LegacyDiscoveryCallbackProxy _callbackProxy;
            private readonly string _hostId;
            private readonly ushort _portToAnnounce;

            internal LegacyDiscoveryServerImpl(string hostId, ushort portToAnnounce, LegacyDiscoveryCallbackProxy callbackProxy)
            {
                _hostId = hostId;
                _portToAnnounce = portToAnnounce;
                _callbackProxy = callbackProxy;
            }

            public void RequestAnnouncement()
            {
                // Same announcement in the legacy reply shape, for clients that only understand
                // that format.
                _callbackProxy.Announce(new LegacyTcpIpDiscoveryResponse { HostId = _hostId, Port = _portToAnnounce });
            }
        }

        /// <summary>Initializes a new instance of the <see cref="RpcDiscoveryServer"/> class.</summary>
        /// <param name="hostId">unique string identifying this host.</param>
        /// <param name="announcedPort">TCP port announced during discovery.</param>
        /// <param name="listeningEndpoint">local endpoint on which to listen to discovery responses.</param>
        /// <param name="discoveryWorker">worker thread used to listen to network discovery requests.</param>
        public RpcDiscoveryServer(string hostId, ushort announcedPort, IPEndPoint listeningEndpoint, IWorker discoveryWorker)
        {
            // Requests are dispatched on the discovery worker; the no-queue delay is given in
            // milliseconds.
            _dispatcher = new RpcDispatcher(new SingleWorkerProvider(discoveryWorker), defaultTimeout: 500);
            var callbackProxy = new DiscoveryCallbackProxy(_dispatcher);
            var discoveryImpl = new DiscoveryServerImpl(hostId, announcedPort, callbackProxy);
            // The current and legacy stubs are both registered on one dispatcher, so a single
            // listener answers both kinds of request.
            _dispatcher.RegisterStub(DiscoveryStub, discoveryImpl);

            var legacyCallbackProxy = new LegacyDiscoveryCallbackProxy(_dispatcher);
            var legacyDiscoveryImpl = new LegacyDiscoveryServerImpl(hostId, announcedPort, legacyCallbackProxy);
            _dispatcher.RegisterStub(LegacyDiscoveryStub, legacyDiscoveryImpl);

            // The listener is created last because it starts receiving at once and needs the stubs
            // already registered.
            _listener = new UdpDiscoveryListener(listeningEndpoint, discoveryWorker, _dispatcher);
        }

        /// <summary>Initializes a new instance of the <see cref="RpcDiscoveryServer"/> class.</summary>
        /// <param name="hostId">unique string identifying this host.</param>
        /// <param name="announcedPort">TCP port announced during discovery.</param>
        /// <param name="listeningEndpoint">local endpoint on which to listen to discovery responses.</param>
        public RpcDiscoveryServer(string hostId, ushort announcedPort, IPEndPoint listeningEndpoint)
            : this(hostId, announcedPort, listeningEndpoint, SynchronousWorker.Instance)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="RpcDiscoveryServer"/> class.</summary>
        /// <param name="announcedPort">TCP port announced during discovery.</param>
        /// <param name="listeningEndpoint">local endpoint on which to listen to discovery responses.</param>
        public RpcDiscoveryServer(ushort announcedPort, IPEndPoint listeningEndpoint)
            : this(string.Empty, announcedPort, listeningEndpoint)
        {
        }

        /// <summary>Releases underlying resources.</summary>
        public void Dispose()
        {
            // Closing the socket first stops new requests before the stub is unregistered.
            _listener.Dispose();
            _dispatcher.UnregisterStub(DiscoveryStub);
        }
    }
}
