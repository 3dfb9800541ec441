/*
 * Provides PWM set and get over the MtRpc layer through a proxy to a remote PWM control module. On
 * start it looks up that module and, if instance 0 is found, builds a proxy for its node. The
 * proxy is kept in a thread-safe reference that each call hands to the base class's Execute.
 * Shutting down releases that reference.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    public class PwmControllerRpcDevice : RpcDeviceServiceBase, IPwmControllerRpcDevice
    {
        /// <summary>
        /// Module identifier passed to the device lookup on start.
        /// </summary>
        const short PwmControlModuleId = 2005;

        readonly ProxyFactory<IPwmControlProxy> _pwmControlProxyFactory;
        readonly IRpcDispatcher _dispatcher;
        readonly ThreadSafeReference<IPwmControlProxy> _proxy = new ThreadSafeReference<IPwmControlProxy>();

        public PwmControllerRpcDevice(ProxyFactory<IPwmControlProxy> pwmControlProxyFactory, IRpcDispatcher dispatcher)
        {
            _pwmControlProxyFactory = pwmControlProxyFactory.ThrowIfNull("pwmControlProxyFactory");
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
        }

        public void SetPwmValue(byte deviceIndex, ushort pwmValue)
        {
            try
            {
                // The RPC-layer refusal exception is swapped for the Engineering namespace's
                // exception of the same name. The new one is thrown without the original as its
                // inner exception.
                Execute(_proxy, proxy => proxy.SetPwmValue(deviceIndex, pwmValue), "SetPwmValue");
            }
            catch (PRIRONOR.DaVinci.Devices.MtRpc.Engineering.PwmControlOperationRefusedException)
            {
                throw new PwmControlOperationRefusedException();
            }
        }

        public ushort GetPwmValue(byte deviceIndex)
        {
            return Execute(_proxy, proxy => proxy.GetPwmValue(deviceIndex), "GetPwmValue");
        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // Instance 0 is tried first. If it is missing, a lookup without an instance decides
            // the result: no module at all gives Unavailable with nothing logged, while a module
            // under another instance gives Misconfigured and is logged as an error.
            var proxyDevice = rpcDeviceLookup.LookupSingle(PwmControlModuleId, 0);
            if (proxyDevice == null)
            {
                var noNetworkResult = rpcDeviceLookup.LookupSingle(PwmControlModuleId) == null
                                        ? RpcDeviceServiceStartResult.Unavailable
                                        : RpcDeviceServiceStartResult.Misconfigured;

                if (noNetworkResult != RpcDeviceServiceStartResult.Unavailable)
                {
                    Logger.Error("Shutting down in error state. No PwmControl interface: " + noNetworkResult);
                }

                return noNetworkResult;
            }

            // The proxy is created only after a successful lookup, bound to the node found and to
            // the injected dispatcher.
            var proxy = _pwmControlProxyFactory(proxyDevice.NodeId, _dispatcher);
            _proxy.Set(proxy);

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Shutdown and resource release do the same thing: they drop the held proxy.
        /// </summary>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        protected override void ReleaseResources()
        {
            _proxy.Release();
        }
    }
}
