/*
 * Wraps a server-side port behind IRpcPort, re-raising its frame and state events as this
 * adapter's own events and passing sends and state reads straight through. Disposing detaches both
 * handlers and sets the wrapped port to Closed.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtRpc
{
    internal class DisposableRpcPortAdapter : IRpcPort, IDisposable
    {
        private readonly ServerSideSicsRpcPort _rpcPort;

        public DisposableRpcPortAdapter(ServerSideSicsRpcPort rpcPort)
        {
            _rpcPort = ParameterHelper.ThrowIfNull(rpcPort, "rpcPort");
            // These subscriptions are removed in Dispose, so after disposal the wrapped port no
            // longer calls into this adapter.
            _rpcPort.FrameReceived += RpcPortOnFrameReceived;
            _rpcPort.StateChanged += RpcPortOnStateChanged;
        }

        private void RpcPortOnStateChanged(RpcPortState newState)
        {
            // Copying the delegate first means a subscriber that removes itself after the null
            // check cannot cause a call on null.
            var handler = StateChanged;
            if (handler != null) 
                handler(newState);
        }

        private void RpcPortOnFrameReceived(byte[] frame)
        {
            var handler = FrameReceived;
            if (handler != null)
                handler(frame);
        }

        public RpcPortState State
        {
            get { return _rpcPort.State; }
        }

        public void SendFrame(byte[] frame, int length)
        {
            _rpcPort.SendFrame(frame, length);
        }

        public event FrameReceivedEventHandler FrameReceived;
        public event StateChangedEventHandler StateChanged;

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                _rpcPort.StateChanged -= RpcPortOnStateChanged;
                _rpcPort.FrameReceived -= RpcPortOnFrameReceived;
                _rpcPort.State = RpcPortState.Closed;
            }
        }
    }
}
