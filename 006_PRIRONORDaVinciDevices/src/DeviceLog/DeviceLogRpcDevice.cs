/*
 * Connects to exactly one device log interface whose device type is among the configured ones, and
 * passes log level reads and changes on to it. OnStarting looks the interface up, keeps its node
 * id and device type, builds a proxy for that node and publishes it in a thread-safe reference. It
 * then activates the callback provider for the node. SetLogLevel and GetLogLevel reach the device
 * only through that proxy reference. On shutdown, ReleaseResources deactivates the callbacks for
 * the stored node and releases the proxy.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
    using PRIRONOR.DaVinci.Devices.MtRpc.MessagingSystem;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.MtRpc;

    public class DeviceLogRpcDevice : RpcDeviceServiceBase, IDeviceLogRpcDevice
    {
        private readonly ThreadSafeReference<IDeviceLogProxy> _deviceLogProxyReference = new ThreadSafeReference<IDeviceLogProxy>();
        private readonly List<DeviceType> _deviceTypesToConnect;
        private readonly ProxyFactory<IDeviceLogProxy> _deviceLogProxyFactory;
        private readonly IDeviceLogCallbackProvider _deviceLogCallbackProvider;
        private readonly IRpcDispatcher _rpcDispatcher;
        /// <summary>
        /// Null while no interface is connected; a value means callbacks were activated for that
        /// node and must be deactivated on release.
        /// </summary>
        private byte? _sourceNodeId;

        public DeviceLogRpcDevice(IEnumerable<DeviceType> deviceTypesToConnect, ProxyFactory<IDeviceLogProxy> deviceLogProxyFactory, IRpcDispatcher rpcDispatcher, IDeviceLogCallbackProvider deviceLogCallbackProvider)
        {
            // Materialized once with ToList, so each start filters against the same fixed set of
            // types.
            _deviceTypesToConnect = ParameterHelper.ThrowIfNull(deviceTypesToConnect, "deviceTypesToConnect").ToList();
            _deviceLogProxyFactory = ParameterHelper.ThrowIfNull(deviceLogProxyFactory, "deviceLogProxyFactory");
            _rpcDispatcher = ParameterHelper.ThrowIfNull(rpcDispatcher, "rpcDispatcher");
            _deviceLogCallbackProvider = ParameterHelper.ThrowIfNull(deviceLogCallbackProvider, "deviceLogCallbackProvider");
        }

        /// <summary>
        /// Assigned only when OnStarting finds a single match; until then it holds the enum's
        /// default value.
        /// </summary>
        public DeviceType DeviceType { get; private set; }

        public void SetLogLevel(LogLevel logLevel)
        {
            Execute(_deviceLogProxyReference, proxy => proxy.SetLogLevel(logLevel), "SetLogLevel");
        }

        public LogLevel GetLogLevel()
        {
            var result = Execute(_deviceLogProxyReference, proxy => proxy.GetLogLevel(), "GetLogLevel");

            return result;
        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            try
            {
                var lookupResult = rpcDeviceLookup.Lookup(RpcDeviceType.DeviceLog, 0);
                // For configured types {A, B}, a lookup returning A and C keeps only A, so Count
                // is 1 and the connection proceeds; a lookup returning both A and B gives Count 2
                // and an initialization error.
                var devices = lookupResult.Where(device => _deviceTypesToConnect.Contains(device.DeviceType)).ToList();
                if (devices.Count == 1)
                {
                    _sourceNodeId = devices[0].NodeId;
                    DeviceType = devices[0].DeviceType;
                    // The proxy is stored before callbacks are activated, so both are in place by
                    // the time Success is returned.
                    var deviceLogProxy = _deviceLogProxyFactory.Invoke(_sourceNodeId.Value, _rpcDispatcher);
                    _deviceLogProxyReference.Set(deviceLogProxy);
                    _deviceLogCallbackProvider.Activate(_sourceNodeId.Value, DeviceType);
                }
                else if (devices.Count > 1)
                {
                    Logger.Error("Shutting down in error state. Multiple device log interfaces.");
                    return RpcDeviceServiceStartResult.InitializationError;
                }
                else if (devices.Count == 0)
                {
                    // The first lookup found no configured type, so the lookup is repeated without
                    // the second argument. A configured type found there means the device exists
                    // but did not match the first lookup, which is an error. Finding none means
                    // the device is simply absent: that returns Unavailable and logs nothing.
                    var otherDevicesWithSameRpcDeviceType = rpcDeviceLookup.Lookup(RpcDeviceType.DeviceLog);
                    var result = otherDevicesWithSameRpcDeviceType.Any(device => _deviceTypesToConnect.Contains(device.DeviceType))
                        ? RpcDeviceServiceStartResult.InitializationError : RpcDeviceServiceStartResult.Unavailable;

                    if (result != RpcDeviceServiceStartResult.Unavailable)
                    {
                        Logger.Error("Shutting down in error state. No device log interface: " + result);
                    }

                    return result;
                }
            }
            catch (TimeoutException exception)
            {
                LogExceptionDuringStartup(exception);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (System.IO.IOException exception)
            {
                LogExceptionDuringStartup(exception);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (ObjectDisposedException exception)
            {
                LogExceptionDuringStartup(exception);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (SpectraException exception)
            {
                LogExceptionDuringStartup(exception);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            // Reached only through the single-match branch, because the other branches return
            // early.
            return RpcDeviceServiceStartResult.Success;
        }

        private void LogExceptionDuringStartup(Exception exception)
        {
            Logger.Warn("OnStarting has failed when trying to access device log. The device log was possibly already disconnected again.", exception);
        }

        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        /// <summary>
        /// Clearing the node id after deactivation means a second call skips Deactivate and only
        /// releases the proxy reference.
        /// </summary>
        protected override void ReleaseResources()
        {
            if (_sourceNodeId.HasValue)
            {
                _deviceLogCallbackProvider.Deactivate(_sourceNodeId.Value);
                _sourceNodeId = null;
            }

            _deviceLogProxyReference.Release();
        }
    }
}
