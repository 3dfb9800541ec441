/*
 * Keeps an RPC callback stub alive only while at least one caller holds an activation, and turns
 * incoming move-to-absolute-position results into a .NET event. Activate records a new Guid and
 * builds the stub through the factory on first use, passing this object so the stub can route
 * calls to OnMoveToAbsolutePositionResult. Deactivate removes a Guid and, when none remain,
 * disposes and drops the stub. A single lock guards the activation list, the stub and the disposed
 * flag, and once disposed both Activate and Deactivate throw.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    public class PositionControlCallbackProvider : IPositionControlCallbackProvider, IDisposable, MtRpc.Engineering.IPositionControlCallbackServer
    {
        public PositionControlCallbackProvider(StubFactory<IPositionControlCallbackServer, IPositionControlCallbackStub> stubFactory, IRpcDispatcher rpcDispatcher)
        {
            _stubFactory = ParameterHelper.ThrowIfNull(stubFactory, "stubFactory");
            _rpcDispatcher = ParameterHelper.ThrowIfNull(rpcDispatcher, "rpcDispatcher");
        }

        public event EventHandler<MoveToAbsolutePositionResultReceivedEventArgs> MoveToAbsolutePositionResultReceived;

        [RpcRequestHandler("BusinessWorker")]
        public void OnMoveToAbsolutePositionResult(IRpcRequestHeader header, PositionControlIdentifier nodeIdentifier,
         byte index, MtRpc.Engineering.MoveToAbsolutePositionStatus status, float position)
        {
            var args = new MoveToAbsolutePositionResultReceivedEventArgs(header.SourceNodeId, index, status, position);
            // Copying the delegate to a local keeps an unsubscribe on another thread from nulling
            // it between the check and the call.
            var handler = MoveToAbsolutePositionResultReceived;
            if (null != handler)
            {
                handler(this, args);
            }
        }

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public Guid Activate()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("PositionUpdateProvider");
                }

                // Each activation gets its own Guid, so counting needs no reference count: two
                // Activate calls share one stub, and it survives until both Guids are deactivated.
                var activationId = Guid.NewGuid();
                _activations.AddLast(activationId);

                if (_stub == null)
                {
                    _stub = _stubFactory.Invoke(this, _rpcDispatcher);
                }

                return activationId;
            }
        }

        public void Deactivate(Guid activationId)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("PositionUpdateProvider");
                }

                // An unknown Guid removes nothing; if the list is then empty, release still runs
                // and is harmless because the stub is null-checked.
                _activations.Remove(activationId);

                if (_activations.Count == 0)
                {
                    ReleaseResources();
                }
            }
        }

        private void ReleaseResources()
        {
            if (_stub is IDisposable)
            {
                (_stub as IDisposable).Dispose();
            }
            // Clearing the field lets a later Activate build a fresh stub.
            _stub = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (_lock)
            {
                // The flag makes a second Dispose call a no-op.
                if (disposing && !_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }
        }

        private readonly StubFactory<IPositionControlCallbackServer, IPositionControlCallbackStub> _stubFactory;
        private readonly IRpcDispatcher _rpcDispatcher;
        private readonly LinkedList<Guid> _activations = new LinkedList<Guid>();
        private IPositionControlCallbackStub _stub;

        private readonly object _lock = new object();
        private bool _disposed = false;
    }
}
