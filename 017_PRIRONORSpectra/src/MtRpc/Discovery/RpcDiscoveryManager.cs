namespace PRIRONOR.Spectra.MtRpc.Discovery
{
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading;

    /// <summary>Represents a helper class to discover registered reception service instances in a network.</summary>
    public sealed class RpcDiscoveryManager : IRpcDiscoveryManager, IDisposable
    {
        private readonly List<IDiscoveryClient> _clients = new List<IDiscoveryClient>();
        private bool _isDisposed;

        /// <summary>Initializes a new instance of the RpcDiscoveryManager class</summary>
        /// <param name="discoveryPort">port number where to send issue discovery requests.</param>
        /// <param name="listenerEndpoint">local endpoint on which to listen to discovery responses.</param>
        public RpcDiscoveryManager(int discoveryPort, IPEndPoint listenerEndpoint)
            : this(discoveryPort, new [] { listenerEndpoint })
        {

        }

        /// <summary>Initializes a new instance of the RpcDiscoveryManager class</summary>
        /// <param name="discoveryPort">port number where to send issue discovery requests.</param>
        /// <param name="localListenerEndpoints">local endpoints on which to listen to discovery responses.</param>
        public RpcDiscoveryManager(int discoveryPort, IEnumerable<IPEndPoint> localListenerEndpoints)
            : this(discoveryPort, localListenerEndpoints, SynchronousWorker.Instance)
        {

        }

        /// <summary>Initializes a new instance of the RpcDiscoveryManager class</summary>
        /// <param name="discoveryPort">port number where to send issue discovery requests.</param>
        /// <param name="localListenerEndpoints">local endpoints on which to listen to discovery responses.</param>
        /// <param name="discoveryWorker">worker thread used to dispatch network requests.</param>
        public RpcDiscoveryManager(int discoveryPort, IEnumerable<IPEndPoint> localListenerEndpoints, IWorker discoveryWorker)
        {
            // Checked before any client is built, so a null list fails here rather than inside the
            // Select below.
            if (localListenerEndpoints == null)
            {
                throw new ArgumentNullException("localListenerEndpoints");
            }

            // All UDP clients share this one provider, so every channel gets the same worker.
            var workerProvider = new SingleWorkerProvider(discoveryWorker);
            // One client per local endpoint; an empty sequence gives a manager that sends nothing
            // and always returns an empty result.
            _clients = localListenerEndpoints.Select(ep => new UdpDiscoveryClient(discoveryPort, ep, workerProvider)).OfType<IDiscoveryClient>().ToList();
        }
        /// <summary>Initializes a new instance of the RpcDiscoveryManager class</summary>
        /// <param name="clients">list of discovery clients to manage/query.</param>
        public RpcDiscoveryManager(IEnumerable<IDiscoveryClient> clients)
        {
            if (clients == null)
            {
                throw new ArgumentNullException("clients");
            }

            _clients = clients.ToList();
        }

        /// <summary>Discovers the services available in the network.</summary>
        /// <param name="discoveryTime">total time to wait for discovery answers.</param>
        /// <returns>a collection of discovery responses.</returns>

        public IEnumerable<DiscoveryResponse> DiscoverRpcServers(TimeSpan discoveryTime)
        {
            // Holding the list lock for the whole wait serializes concurrent discoveries and keeps
            // Dispose from clearing clients mid-run.
            lock (_clients)
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException("this discovery manager instance was already disposed.");
                }

                // Replies arrive on the clients' workers, so this list is filled from other
                // threads and is guarded by its own lock.
                var discoveredClients = new List<DiscoveryResponse>();
                EventHandler<DiscoveryResponseEventArgs> handler = (s, a) =>
                {
                    lock (discoveredClients)
                    {
                        discoveredClients.Add(a.Response);
                    }
                };

                try
                {
                    // The handler is attached before the request goes out so that an early reply
                    // is not missed.
                    foreach (var client in _clients)
                    {
                        client.HostDiscovered += handler;
                        client.RequestAnnouncement();
                    }

                    // The wait is in whole milliseconds; a span above Int32.MaxValue ms throws
                    // OverflowException here, and the finally block still detaches the handler.
                    Thread.Sleep(checked((int)discoveryTime.TotalMilliseconds));
                }
                finally
                {
                    // Detaching stops late replies from adding to a list that has already been
                    // returned.
                    foreach (var client in _clients)
                    {
                        client.HostDiscovered -= handler;
                    }
                }
                
                // Several replies from one address, for example a current and a legacy reply from
                // the same server, collapse to the first one received.
                return discoveredClients.Distinct(new DiscoveryResponseEqualiyComparer());
            }
        }

        /// <summary>Releases underlying resources.</summary>
        public void Dispose()
        {
            lock (_clients)
            {
                _isDisposed = true;
                // Only clients that implement IDisposable are released; the list is then cleared
                // so a later call finds nothing to query.
                foreach (var disposableClient in _clients.OfType<IDisposable>())
                {
                    disposableClient.Dispose();
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Compares by Address alone, so two servers on one host with different ports count as one.
        /// </summary>
        private class DiscoveryResponseEqualiyComparer : IEqualityComparer<DiscoveryResponse>
        {
            public bool Equals(DiscoveryResponse x, DiscoveryResponse y)
            {
                return x.Address.Equals(y.Address);
            }

            public int GetHashCode(DiscoveryResponse obj)
            {
                return obj.Address.GetHashCode();
            }
        }
    }
}
