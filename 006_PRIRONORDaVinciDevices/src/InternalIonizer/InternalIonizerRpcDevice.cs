/*
 * Wraps the internal ionizer, reached over RPC, as a device service. OnStarting finds the device
 * node, stores a proxy and a callback stub in thread-safe holders, and asks the device once
 * whether it is available. The status, switch-on and switch-off commands pass the stored proxy to
 * the base class's Execute, retrying on InternalIonizerUnknownErrorException. Status pushes from
 * the device arrive through OnStatusUpdate and are raised as InternalIonizerStatusChanged.
 * OnStarting must run before any command, and ReleaseResources clears both holders.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.Communication.Serialization;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer
{
    [IsNotThreadSafe("Synchronization must be done explicitly from outside (e.g. by using an exclusive dispatcher).")]
#pragma warning disable 618
    public partial class InternalIonizerRpcDevice : RpcDeviceServiceBase, IInternalIonizerRpcDevice, IInternalIonizerCallbackServer
#pragma warning restore 618    
    {
        private const int DefaultTimeout = 1000;
        /// <summary>
        /// Counts attempts, not extra retries: with 3, the device call runs at most three times
        /// before the operation fails.
        /// </summary>
        private const int MaximumRetries = 3;
        private static readonly ILog Log = LogManager.GetLogger(typeof(InternalIonizerRpcDevice));
        /// <summary>
        /// Both holders are filled in OnStarting and emptied in ReleaseResources.
        /// </summary>
        private readonly ThreadSafeReference<IInternalIonizerProxy> _proxy = new ThreadSafeReference<IInternalIonizerProxy>();
        private readonly ThreadSafeReference<IInternalIonizerCallbackStub> _callbackStub = new ThreadSafeReference<IInternalIonizerCallbackStub>();
        private readonly ProxyFactory<IInternalIonizerProxy> _internalIonizerProxyFactory;
        private readonly StubFactory<IInternalIonizerCallbackServer, IInternalIonizerCallbackStub> _internalIonizerCallbackStubFactory;
        private readonly IRpcDispatcher _rpcDispatcher;

        public InternalIonizerRpcDevice(ProxyFactory<IInternalIonizerProxy> internalIonizerProxyFactory, StubFactory<IInternalIonizerCallbackServer, IInternalIonizerCallbackStub> internalIonizerCallbackStubFactory, IRpcDispatcher rpcDispatcher)
        {
            _internalIonizerProxyFactory = internalIonizerProxyFactory.ThrowIfNull("internalIonizerProxyFactory");
            _internalIonizerCallbackStubFactory = internalIonizerCallbackStubFactory.ThrowIfNull("internalIonizerCallbackStubFactory");
            _rpcDispatcher = rpcDispatcher.ThrowIfNull("rpcDispatcher");
        }

        /// <summary>
        /// Set only in OnStarting from the device's IsAvailable answer; it stays false if startup
        /// returns early.
        /// </summary>
        public bool IsInternalIonizerAvailable { get; private set; }

        public event EventHandler<InternalIonizerStatusChangedEventArgs> InternalIonizerStatusChanged;

        /// <summary>
        /// Repeats the ExecuteWithRetry loop because this call returns a value. Only
        /// InternalIonizerUnknownErrorException is retried; any other exception leaves at once.
        /// </summary>
        public InternalIonizerStatus ReadInternalIonizerStatus()
        {
            var unknownException = default(InternalIonizerUnknownErrorException);
            var retries = 0;

            while (retries < MaximumRetries)
            {
                try
                {
                    return Execute(_proxy, proxy => proxy.GetCurrentStatus(DefaultTimeout), "ReadInternalIonizerStatus");
                }
                catch (InternalIonizerUnknownErrorException ex)
                {
                    unknownException = ex;
                    Log.WarnFormat(CultureInfo.InvariantCulture, "ReadInternalIonizerStatus failed with InternalIonizerUnknownErrorException.");
                    retries++;
                }
            }

            // Reached only after three failed attempts (retries 0, 1 and 2). The last caught
            // exception becomes the inner exception.
            TriggerError("ReadInternalIonizerStatus failed with InternalIonizerUnknownErrorException.");
            throw new SpectraOperationFailedException("IInternalIonizerProxy.GetCurrentStatus failed.", unknownException);
        }

        public void SwitchOff()
        {
            ExecuteWithRetry(proxy => proxy.SwitchOff(DefaultTimeout), "SwitchOff", "SwitchOff");

            Log.Debug("Switched off");
        }

        public void SwitchOn(uint ionizingMillisecondsTimeout)
        {
            // The caller's ionizing timeout goes to the device unchanged, next to the fixed RPC
            // timeout.
            ExecuteWithRetry(proxy => proxy.SwitchOn(ionizingMillisecondsTimeout, DefaultTimeout), "SwitchOn", "SwitchOn");

            Log.DebugFormat("Switched on with safe timeout: {0} (ms)", ionizingMillisecondsTimeout);
        }

        /// <summary>
        /// methodName feeds the log and error text, while deviceMethodName names the operation in
        /// the thrown exception. Both callers pass the same name for each.
        /// </summary>
        private void ExecuteWithRetry(Action<IInternalIonizerProxy> methodToExecute, string methodName, string deviceMethodName)
        {
            var unknownException = default(InternalIonizerUnknownErrorException);
            var retries = 0;

            while (retries < MaximumRetries)
            {
                try
                {
                    Execute(_proxy, methodToExecute, methodName);
                    return;
                }
                catch (InternalIonizerUnknownErrorException ex)
                {
                    unknownException = ex;
                    Log.WarnFormat("{0} failed with InternalIonizerUnknownErrorException.", methodName);
                    retries++;
                }
            }

            TriggerError(string.Format(CultureInfo.InvariantCulture, "{0} failed with InternalIonizerUnknownErrorException.", methodName));
            throw new SpectraOperationFailedException(string.Format(CultureInfo.InvariantCulture, "{0} failed.", deviceMethodName), unknownException);
        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // The first lookup asks for the device with the extra argument 0.
            var internalIonizer = rpcDeviceLookup.LookupSingle((short)RpcDeviceType.InternalIonizer, 0);

            if (internalIonizer == null)
            {
                // A second lookup without that argument tells the two failures apart: nothing
                // found means SoftwareNotAvailable, while a match that failed the first lookup
                // means HardwareNotAvailable.
                var result = rpcDeviceLookup.LookupSingle((short)RpcDeviceType.InternalIonizer) == null
                                 ? RpcDeviceServiceStartResult.SoftwareNotAvailable
                                 : RpcDeviceServiceStartResult.HardwareNotAvailable;

                Log.WarnFormat("Startup failed: {0}", result);
                return result;
            }

            // The proxy is bound to the node id from the lookup.
            var proxy = _internalIonizerProxyFactory(internalIonizer.NodeId, _rpcDispatcher);
            _proxy.Set(proxy);

            // Passing this as the server routes the device's callbacks to OnStatusUpdate.
            var stub = _internalIonizerCallbackStubFactory(this, _rpcDispatcher);
            _callbackStub.Set(stub);

            // Availability is asked once, without the retry loop, so an exception here escapes
            // OnStarting.
            IsInternalIonizerAvailable = _proxy != null && Execute(_proxy, x => x.IsAvailable(DefaultTimeout), "OnStarting");

            Log.Info("Startup successful");
            return RpcDeviceServiceStartResult.Success;
        }

        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        protected override void ReleaseResources()
        {
            // After release, OnStarting must run again to rebuild the proxy and stub.
            _proxy.Release();
            _callbackStub.Release();

            Log.Debug("Resources released");
        }

        #region Rpc methods that are callable from outside

        [RpcRequestHandler("BusinessWorker")]
        public void OnStatusUpdate(InternalIonizerStatus status)
        {
            // A Timeout status is treated as an error, not a status change: subscribers are not
            // notified, and the error is raised and thrown back to the caller.
            if (status == InternalIonizerStatus.Timeout)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "OnStatusUpdate called with status {0}.", status);
                TriggerError(message);
                throw new SpectraOperationFailedException(message);
            }

            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot null it.
            var handler = InternalIonizerStatusChanged;
            if (handler != null)
            {
                handler(this, new InternalIonizerStatusChangedEventArgs(status));
            }
        }

        #endregion
    }
}
