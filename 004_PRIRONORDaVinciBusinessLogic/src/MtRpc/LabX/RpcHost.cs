using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// The RPC endpoint of a LabX server: every connection one of its listeners accepts gets a channel from the
    /// channel strategy, which registers it with a context of the context manager. The host id names the endpoint
    /// to node discovery.
    /// </summary>
    /// <typeparam name="TContext">The type of the contexts the manager creates.</typeparam>
    public class RpcHost<TContext> : IRpcHost where TContext : RpcContext
    {
        private readonly RpcContextManagerBase<TContext> _contextManager;
        private readonly IRpcChannelStrategy _channelStrategy;
        private readonly List<IRpcListener> _listeners = new List<IRpcListener>();
        private readonly object _lock = new object();
        private bool _disposed;

        public RpcHost(RpcContextManagerBase<TContext> contextManager, IRpcChannelStrategy channelStrategy)
            : this(contextManager, channelStrategy, typeof(TContext).Name)
        {
        }

        public RpcHost(RpcContextManagerBase<TContext> contextManager, IRpcChannelStrategy channelStrategy, string hostId)
        {
            _contextManager = ParameterHelper.ThrowIfNull(contextManager, "contextManager");
            _channelStrategy = ParameterHelper.ThrowIfNull(channelStrategy, "channelStrategy");
            HostId = hostId;
        }

        /// <summary>
        /// Gets the name the listeners announce.
        /// </summary>
        public string HostId { get; private set; }

        public void AddListener(IRpcListener listener)
        {
            ParameterHelper.ThrowIfNull(listener, "listener");
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                _listeners.Add(listener);
                listener.ConnectionEstablished += OnConnectionEstablished;
            }
        }

        public void StartListening()
        {
            foreach (var listener in GetListeners())
            {
                if (!listener.IsListening)
                {
                    listener.StartListening(HostId);
                }
            }
        }

        public void StopListening()
        {
            foreach (var listener in GetListeners())
            {
                if (listener.IsListening)
                {
                    listener.StopListening();
                }
            }
        }

        public void Dispose()
        {
            IRpcListener[] listeners;
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                listeners = _listeners.ToArray();
                _listeners.Clear();
            }

            foreach (var listener in listeners)
            {
                listener.ConnectionEstablished -= OnConnectionEstablished;
                if (listener.IsListening)
                {
                    listener.StopListening();
                }

                var disposable = listener as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        private IRpcListener[] GetListeners()
        {
            lock (_lock)
            {
                return _listeners.ToArray();
            }
        }

        private void OnConnectionEstablished(object sender, ConnectionEstablishedEventArgs e)
        {
            _channelStrategy.CreateChannel(e.Port);
        }
    }
}
