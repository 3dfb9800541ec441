/*
 * Wraps an RPC listener and forwards each member to it unchanged. It offers no Dispose, so whoever
 * holds the wrapper can start and stop the listener but not release it.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    internal class NotDisposableRpcListenerAdapter : IRpcListener
    {
        private readonly IRpcListener _adaptedRpcPort;

        public NotDisposableRpcListenerAdapter(IRpcListener rpcPort)
        {
            _adaptedRpcPort = rpcPort.ThrowIfNull("rpcPort");
        }

        public event EventHandler<ConnectionEstablishedEventArgs> ConnectionEstablished
        {
            // Handlers are registered on the wrapped listener itself and stay there until removed.
            add { _adaptedRpcPort.ConnectionEstablished += value; }
            remove { _adaptedRpcPort.ConnectionEstablished -= value; }
        }
        public void StartListening(string hostId)
        {
            _adaptedRpcPort.StartListening(hostId);
        }

        public void StopListening()
        {
            _adaptedRpcPort.StopListening();
        }

        public bool IsListening { get { return _adaptedRpcPort.IsListening; } }
    }
}
