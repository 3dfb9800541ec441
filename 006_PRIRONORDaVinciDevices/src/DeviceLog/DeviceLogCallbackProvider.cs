/*
 * Delivers device log RPC callbacks to subscribers, tagging each log with the device type
 * registered for the node that sent it. Activate records a node-to-type mapping and creates the
 * RPC stub on the first registration, and Deactivate drops the stub again once no node is left.
 * OnDeviceLog resolves the sender under the shared lock, then raises DeviceLogReceived outside it.
 * After Dispose, Activate and Deactivate throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;


namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    public class DeviceLogCallbackProvider : IDeviceLogCallbackProvider, IDeviceLogCallbackServer
    {
        private readonly StubFactory<IDeviceLogCallbackServer, IDeviceLogCallbackStub> _stubFactory;
        private readonly IRpcDispatcher _rpcDispatcher;
        private readonly object _lock = new object();
        /// <summary>
        /// Maps a source node id from the RPC header to the device type reported with its logs;
        /// guarded by _lock.
        /// </summary>
        private readonly Dictionary<byte, DeviceType> _deviceTypes = new Dictionary<byte, DeviceType>();
        private IDeviceLogCallbackStub _stub;
        private bool _disposed;


        public DeviceLogCallbackProvider(StubFactory<IDeviceLogCallbackServer, IDeviceLogCallbackStub> stubFactory, IRpcDispatcher rpcDispatcher)
        {
            _stubFactory = stubFactory.ThrowIfNull("stubFactory");
            _rpcDispatcher = rpcDispatcher.ThrowIfNull("rpcDispatcher");
        }


        #region IDeviceLogCallback

        public event EventHandler<DeviceLogReceivedEventArgs> DeviceLogReceived;
     
        #endregion

        #region IDeviceLogCallbackServer

        [RpcRequestHandler("BusinessWorker")]
        public void OnDeviceLog(IRpcRequestHeader header, DeviceLogInfo logInfo)
        {
           
            DeviceType deviceType;

            lock (_lock)
            {
                // A log from a node that was never activated, or was already deactivated, throws
                // and raises no event.
                if (!_deviceTypes.TryGetValue(header.SourceNodeId, out deviceType))
                {
                    throw new InvalidOperationException("Unexpected source node id: " + header.SourceNodeId);
                }
            }
            var e = new DeviceLogReceivedEventArgs(deviceType, logInfo);             
            // Copying the delegate to a local keeps an unsubscribe on another thread from nulling
            // it between the check and the call.
            var handler = DeviceLogReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

     
        #endregion

        #region IDeviceLogCallbackProvider

        public void Activate(byte sourceNodeId, DeviceType deviceType)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("DeviceLogProvider");
                }

                // Dictionary.Add throws ArgumentException if this node id is already active, so
                // each Activate needs a matching Deactivate first.
                _deviceTypes.Add(sourceNodeId, deviceType);

                // One stub serves every active node; it is created only when none exists, e.g.
                // after the last Deactivate released it.
                if (_stub == null)
                {
                    _stub = _stubFactory.Invoke(this, _rpcDispatcher);
                }
            }
        }

        public void Deactivate(byte sourceNodeId)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException("DeviceLogProvider");
                }

                _deviceTypes.Remove(sourceNodeId);

                // Removing an unknown id changes nothing, but the stub is still released if no
                // node is registered.
                if (_deviceTypes.Count == 0)
                {
                    ReleaseResources();
                }
            }
        }

        private void ReleaseResources()
        {
            // The stub is disposed only if it implements IDisposable; it is cleared either way so
            // the next Activate builds a new one.
            if (_stub is IDisposable)
            {
                ((IDisposable)_stub).Dispose();
            }

            _stub = null;
        }
     
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            lock (_lock)
            {
                // A second Dispose, or a call with disposing false, does nothing.
                if (disposing && !_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
     
        #endregion
    }
}
