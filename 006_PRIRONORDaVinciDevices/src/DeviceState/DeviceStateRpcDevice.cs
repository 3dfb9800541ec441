namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    using System;
    using System.Linq;
    using Base.Threading;
    using Generated;
    using SerialRpcDevice;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Exceptions;
    using Spectra.MtRpc;

    /// <summary>
    /// Implementation of <see cref="IDeviceStateRpcDevice"/>.
    /// </summary>
    public class DeviceStateRpcDevice : RpcDeviceServiceBase, IDeviceStateRpcDevice
    {
        private readonly DeviceType _deviceTypeToConnect;
        private readonly ProxyFactory<IDeviceStateProxy> _deviceStateProxyFactory;
        private readonly IDeviceStateCallbackProvider _deviceStateCallbackProvider;
        private readonly IRpcDispatcher _rpcDispatcher;
        /// <summary>
        /// Written at startup and released at shutdown; AcknowledgeState reads it through Execute,
        /// so a call that arrives before start or after shutdown sees no proxy.
        /// </summary>
        private readonly ThreadSafeReference<IDeviceStateProxy> _deviceStateProxyReference = new ThreadSafeReference<IDeviceStateProxy>();
        private byte? _sourceNodeId; // The source node/sender of the device state messages i.e. the node to listen to.

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceStateRpcDevice"/> class.
        /// </summary>
        public DeviceStateRpcDevice(
            DeviceType deviceTypeToConnect,
            ProxyFactory<IDeviceStateProxy> deviceStateProxyFactory,
            IRpcDispatcher rpcDispatcher,
            IDeviceStateCallbackProvider deviceStateCallbackProvider)
        {
            _deviceTypeToConnect = deviceTypeToConnect;
            _deviceStateProxyFactory = deviceStateProxyFactory.ThrowIfNull("deviceStateProxyFactory");
            _rpcDispatcher = rpcDispatcher.ThrowIfNull("rpcDispatcher");
            _deviceStateCallbackProvider = deviceStateCallbackProvider.ThrowIfNull("deviceStateCallbackProvider");
        }

        /// <summary>
        /// Acknowledges a device state message to cease it from being constantly repeated.
        /// </summary>
        /// <param name="msgId">The device state message to acknowledge.</param>
        public void AcknowledgeState(ushort msgId)
        {
            Execute(_deviceStateProxyReference, proxy => proxy.AcknowledgeState(msgId), "AcknowledgeState");
        }

        /// <summary>
        /// Event raised when the service is run.
        /// This method must be implemented by derived classes to control the life-time of the device service. 
        /// </summary>
        /// <param name="rpcDeviceLookup">
        /// An interface to use for looking up the node id of this rpc device and
        /// its various intended rpc device connections.
        /// </param>
        /// <returns>The start result of this service.</returns>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            try
            {
                // Only entries from the lookup with the extra 0 argument that match our device
                // type count; exactly one is needed to pick the node to listen to.
                var potential =
                    rpcDeviceLookup.Lookup((short)RpcDeviceType.DeviceState, 0)
                        .Where(device => _deviceTypeToConnect == device.DeviceType)
                        .ToList();
                if (potential.Count != 1)
                {
                    // Two matching interfaces leave it unclear which node to use, so startup stops
                    // as an initialization error rather than picking one.
                    if (potential.Count > 1)
                    {
                        Logger.ErrorFormat(
                            "Shutting down in error state. Multiple device state interfaces for DeviceType={0}.",
                            _deviceTypeToConnect);
                        return RpcDeviceServiceStartResult.InitializationError;
                    }

                    // No device for given type is found.
                    var reason = rpcDeviceLookup.Lookup((short)RpcDeviceType.DeviceState)
                                                .Any(device => _deviceTypeToConnect == device.DeviceType)
                                             ? RpcDeviceServiceStartResult.InitializationError
                                             : RpcDeviceServiceStartResult.Unavailable;
                    // Unavailable is an expected outcome and is not logged as an error; only
                    // InitializationError is.
                    if (reason != RpcDeviceServiceStartResult.Unavailable)
                    {
                        Logger.ErrorFormat(
                            "Shutting down in error state. No device state interface for DeviceType={0}, Reason={1}.",
                            _deviceTypeToConnect,
                            reason);
                    }

                    return reason;
                }

                // The node id is stored before the proxy is made and the callback is activated, so
                // ReleaseResources can deactivate it even if a later step fails.
                _sourceNodeId = potential[0].NodeId;
                var deviceStateProxy = _deviceStateProxyFactory(_sourceNodeId.Value, _rpcDispatcher);
                _deviceStateProxyReference.Set(deviceStateProxy);

                // Activate runs last, after the proxy is set, so a callback from this node already
                // finds a proxy to acknowledge with.
                _deviceStateCallbackProvider.Activate(_sourceNodeId.Value, _deviceTypeToConnect);
            }
            catch (TimeoutException e)
            {
                // This exceptions is probably normal if the device is shut down before it is started.
                // The device would otherwise then be in the repeatedly starting loop, when it tries to connect to a non-existing node.
                LogExceptionDuringStartup(e);
                // Each of these four exceptions is logged as a warning and gives
                // InitializationError, so a failed connection ends startup rather than being
                // thrown to the caller.
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (System.IO.IOException e)
            {
                // This exceptions is probably normal if the device is shut down before it is started.
                // The device would otherwise then be in the repeatedly starting loop, when it tries to connect to a non-existing node.
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (ObjectDisposedException e)
            {
                // This exceptions is probably normal if the device is shut down before it is started.
                // The device would otherwise then be in the repeatedly starting loop, when it tries to connect to a non-existing node.
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (SpectraException e)
            {
                // This exceptions is probably normal if the device is shut down before it is started.
                // The device would otherwise then be in the repeatedly starting loop, when it tries to connect to a non-existing node.
                LogExceptionDuringStartup(e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Logs at warning level because these startup failures are expected when the node goes
        /// away before or while connecting.
        /// </summary>
        private void LogExceptionDuringStartup(Exception exception)
        {
            Logger.WarnFormat(
                "OnStarting has failed when trying to access device state for {0}. " +
                "The device state was possibly already disconnected again. Exception: {1}",
                _deviceTypeToConnect,
                exception);
        }

        /// <summary>Event raised when the service is shutting down.</summary>
        /// <remarks>This method can be implemented by derived classes to perform additional clean
        /// up after the main service has been shut down.</remarks>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        /// <summary>
        /// Releases resources used by this service upon shutting down.
        /// </summary>
        protected override void ReleaseResources()
        {
            // The null check keeps Deactivate from running twice, since OnShuttingDown and the
            // base class may both call this method.
            if (_sourceNodeId != null)
            {
                _deviceStateCallbackProvider.Deactivate(_sourceNodeId.Value);
                _sourceNodeId = null;
            }

            // The proxy is released even when no node was ever chosen, so this is valid after a
            // failed or Unavailable start.
            _deviceStateProxyReference.Release();
        }
    }
}
