using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader
{
    /// <summary>
    /// Implements the callback server itself, so the stub created in Activate routes incoming
    /// requests to the On... handlers of this instance.
    /// </summary>
    public class RfidReaderCallbackProvider : IRfidReaderCallbackProvider, IDisposable, IRfidReaderCallbackServer
    {
        public event EventHandler<TagInfoReceivedEventArgs> TagInfoReceived;

        public event EventHandler<TagReadDataReceivedEventArgs> TagReadDataReceived;

        public event EventHandler<TagWriteStateReceivedEventArgs> TagWriteStateReceived;

        private readonly IRpcDispatcher _rpcDispatcher;
        private readonly StubFactory<IRfidReaderCallbackServer, IRfidReaderCallbackStub> _stubFactory;
        /// <summary>
        /// Null while there are no activations. The first Activate creates it, and it is cleared
        /// when the last activation is removed or on dispose.
        /// </summary>
        private IRfidReaderCallbackStub _stub;

        private readonly object _lock = new object();
        /// <summary>
        /// Only the count decides the stub's lifetime. The ids let each caller remove exactly its
        /// own entry.
        /// </summary>
        private readonly LinkedList<Guid> _activations = new LinkedList<Guid>();

        private bool _disposed;


        public RfidReaderCallbackProvider (IRpcDispatcher rpcDispatcher, StubFactory<IRfidReaderCallbackServer, IRfidReaderCallbackStub> stubFactory)
        {
			_rpcDispatcher = ParameterHelper.ThrowIfNull (rpcDispatcher, "rpcDispatcher");
            _stubFactory = ParameterHelper.ThrowIfNull (stubFactory, "stubFactory");
        }

        [RpcRequestHandler ("BusinessWorker")]
        public void OnTagInfo (IRpcRequestHeader header, TagInfo tagInfo)
        {
            // Quick local refenrence to avoid race-conditions.
            EventHandler<TagInfoReceivedEventArgs> handler = TagInfoReceived;
            if (null != handler)
            {
                // Construct transport independent event args and notify client.
                var args = new TagInfoReceivedEventArgs (header.SourceNodeId, tagInfo);
                // Subscribers run on the calling RPC thread, outside the lock, and an exception
                // they throw propagates out of this request handler.
                handler (this, args);
            }
        }

        [RpcRequestHandler ("BusinessWorker")]
        public void OnTagReadData (IRpcRequestHeader header, TagReadData tagReadData)
        {
            // Quick local refenrence to avoid race-conditions.
            EventHandler<TagReadDataReceivedEventArgs> handler = TagReadDataReceived;
            if (null != handler)
            {
                // Construct transport independent event args and notify client.
                var args = new TagReadDataReceivedEventArgs (header.SourceNodeId, tagReadData);
                handler (this, args);
            }
        }

        [RpcRequestHandler ("BusinessWorker")]
        public void OnTagWriteState (IRpcRequestHeader header, TagWriteState tagWriteState)
        {
            // Quick local refenrence to avoid race-conditions.
            EventHandler<TagWriteStateReceivedEventArgs> handler = TagWriteStateReceived;
            if (null != handler)
            {
                // Construct transport independent event args and notify client.
                var args = new TagWriteStateReceivedEventArgs (header.SourceNodeId, tagWriteState);
                handler (this, args);
            }
        }

        /// <summary>
        /// Adds an activation object in this instance and starts 
        /// the "internal" callback providers service.
        /// </summary>
        public Guid Activate ()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException ("RfidReaderCallbackProvider");
                }

                // Add an ID to the list.
                var activationId = Guid.NewGuid ();
                _activations.AddLast (activationId);

                // Init service if it is not started yet.
                if (_stub == null)
                {
                    // Later activations reuse this stub, so several callers share one service.
                    _stub = _stubFactory (this, _rpcDispatcher);
                }

                return activationId;
            }
        }

        /// <summary>
        /// Removes an activation object in this instance and stops 
        /// the "internal" callback providers service if there are no more activations.
        /// </summary>
        public void Deactivate (Guid activationId)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException ("RfidReaderCallbackProvider");
                }

                // An unknown or already removed id is ignored, because LinkedList.Remove then just
                // returns false.
                _activations.Remove (activationId);

                // Also true when the id was unknown and nothing was active. Releasing is then
                // harmless because the stub is already null.
                if (0 == _activations.Count)
                {
                    ReleaseResources ();
                }
            }
        }

        private void ReleaseResources ()
        {
            // Dispose underlying services.
            var disposable = _stub as IDisposable;
            if (null != disposable)
            {
                disposable.Dispose ();
            }
            // Cleared so the next Activate after the count drops to zero builds a new stub.
            _stub = null;
        }


        #region IDisposable Members

        protected virtual void Dispose (bool disposing)
        {
            lock (_lock)
            {
                // A second Dispose does nothing, and with disposing false nothing is released
                // here.
                if (disposing && !_disposed)
                {
                    ReleaseResources ();

                    // Set only after the release, and from then on Activate and Deactivate throw.
                    _disposed = true;
                }
            }
        }

        public void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        #endregion
    }
}
