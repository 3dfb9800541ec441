/*
 * Drives the feeder over RPC and relays the status updates it pushes back. OnStarting finds the
 * feeder node of type 25 at index 0, then creates a command proxy and a callback stub that routes
 * device calls to OnStatusUpdate on this object. ReleaseResources disposes the stub and releases
 * the proxy. Commands are synchronous proxy calls with a 1000 ms timeout whose bool result is
 * passed back through ExecuteLegacy. _lock guards event subscription and the setup and teardown of
 * the stub and proxy.
 */
using System;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.Devices.Feeder
{
    /// <summary>
    /// A service for controlling the feeder
    /// </summary>
    public class FeederDeviceService : RpcDeviceServiceBase, IFeederDeviceService, IFeederCallbackServer
    {
        /// <summary>
        /// Milliseconds passed to each feeder command.
        /// </summary>
        private const int DefaultCallTimeout = 1000;
        private const short FeederDeviceType = 25;
        /// <summary>
        /// Backing delegate for StatusChanged; the custom accessors change it under _lock.
        /// </summary>
        private EventHandler<FeederStatusEventArgs> _feederStatusChanged;
        /// <summary>
        /// Created in OnStarting, then disposed and cleared in ReleaseResources.
        /// </summary>
        private IFeederCallbackStub _stub;
        private readonly IRpcDispatcher _dispatcher;
        private readonly ProxyFactory<IFeederProxy> _feederProxyFactory;
        private readonly StubFactory<IFeederCallbackServer, IFeederCallbackStub> _feederCallbackStubFactory;
        private readonly object _lock = new object();
        private readonly Base.Threading.ThreadSafeReference<IFeederProxy> _proxy = new Base.Threading.ThreadSafeReference<IFeederProxy>();

        /// <summary>
        /// Creates a new <see cref="FeederDeviceService" /> instance.
        /// </summary>
        /// <param name="feederProxyFactory">Factory to create IServer instance for RPC</param>
        /// <param name="feederStubFactory">Factory to create IServer instance for RpcStub</param>
        /// <param name="dispatcher">The <see cref="IRpcDispatcher"/></param>
        public FeederDeviceService(ProxyFactory<IFeederProxy> feederProxyFactory, StubFactory<IFeederCallbackServer, IFeederCallbackStub> feederStubFactory, IRpcDispatcher dispatcher)
        {
            _feederProxyFactory = ParameterHelper.ThrowIfNull(feederProxyFactory, "feederProxyFactory");
            _feederCallbackStubFactory = ParameterHelper.ThrowIfNull(feederStubFactory, "feederStubFactory");
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
        }

        /// <inheritdoc cref="IFeederCallbackServer"/>
        [RpcRequestHandler("BusinessWorker")]
        public void OnStatusUpdate(FeederStatus status)
        {
            // The flag is set only if IfStarted runs the lambda, so updates arriving outside the
            // started state are dropped.
            var firePropertyChanged = false;
            IfStarted(() => firePropertyChanged = true);

            if (firePropertyChanged)
            {
                // The delegate field is read once by the null-conditional call, which keeps a
                // concurrent unsubscribe from clearing it between the check and the call. Handlers
                // run outside _lock.
                _feederStatusChanged?.Invoke(this, new FeederStatusEventArgs(status));
            }
        }

        /// <inheritdoc cref="IFeederDeviceService.Start"/>
        public bool Start()
        {
            return ExecuteLegacy(_proxy, proxy => proxy.Start(DefaultCallTimeout), "Start");
        }

        /// <inheritdoc cref="IFeederDeviceService.Stop"/>
        public bool Stop()
        {
            return ExecuteLegacy(_proxy, proxy => proxy.Stop(DefaultCallTimeout), "Stop");
        }

        /// <inheritdoc cref="IFeederDeviceService.Feed"/>
        public bool Feed()
        {
            return ExecuteLegacy(_proxy, proxy => proxy.Feed(DefaultCallTimeout), "Feed");
        }

        /// <inheritdoc cref="IFeederDeviceService.SetFeedRate"/> 
        public bool SetFeedRate(FeedRateLevel level)
        {
            return ExecuteLegacy(_proxy, proxy => proxy.SetFeedLevel(level, DefaultCallTimeout), "Feed");
        }

        /// <inheritdoc cref="IFeederDeviceService.Discharge"/> 
        public bool Discharge()
        {
            return ExecuteLegacy(_proxy, proxy => proxy.Discharge(DefaultCallTimeout), "Discharge");
        }

        /// <inheritdoc cref="IFeederDeviceService.StatusChanged"/>
        public event EventHandler<FeederStatusEventArgs> StatusChanged
        {
            add
            {
                lock (_lock)
                {
                    _feederStatusChanged += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _feederStatusChanged -= value;
                }
            }
        }

        /// <inheritdoc cref="RpcDeviceServiceBase.OnStarting"/>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            IRpcDevice feederNode;

            try
            {
                // If the lookup at index 0 fails, a lookup without an index decides the result:
                // Error when some device of this type exists, NotAvailable otherwise.
                feederNode = rpcDeviceLookup.LookupSingle(FeederDeviceType, 0);

                if (feederNode == null)
                {
                    Logger.Error("No single device implementing Feeder interface, shutting down in error state");
                    return rpcDeviceLookup.LookupSingle(FeederDeviceType) != null ? RpcDeviceServiceStartResult.Error : RpcDeviceServiceStartResult.NotAvailable;
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.ObjectDisposedException || e is TimeoutException)
            {
                // I/O, disposed-object and timeout failures during lookup are logged and reported
                // as InitializationError instead of being thrown.
                LogExceptionDuringStartup(e);
                
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (SpectraException e)
            {
                // Framework exceptions from the lookup get the same treatment.
                LogExceptionDuringStartup(e);

                return RpcDeviceServiceStartResult.InitializationError;
            }

            // Takes the same lock as OnShuttingDown, so setup and teardown of the proxy and stub
            // cannot interleave.
            lock (_lock)
            {
                var proxy = _feederProxyFactory(feederNode.NodeId, _dispatcher);
                _proxy.Set(proxy);
                // The stub binds this object as the callback server, which is how OnStatusUpdate
                // gets called.
                _stub = _feederCallbackStubFactory(this, _dispatcher);
            }
            
            return RpcDeviceServiceStartResult.Success;
        }

        private void LogExceptionDuringStartup(Exception exception)
        {
            Logger.Warn("OnStarting has failed when trying to access feeder. The feeder was possibly already disconnected again.", exception);
        }

        /// <inheritdoc cref="RpcDeviceServiceBase.OnShuttingDown"/>
        protected override void OnShuttingDown()
        {
            // Teardown runs under _lock so it cannot overlap OnStarting's setup.
            lock (_lock)
            {
                ReleaseResources();
            }
        }

        /// <inheritdoc cref="RpcDeviceServiceBase.ReleaseResources"/>
        protected override void ReleaseResources()
        {
            // The stub must be IDisposable. If it is not, NotImplementedException is thrown before
            // the proxy is released.
            if (_stub != null)
            {
                var stub = _stub as IDisposable;
                if (stub != null)
                {
                    stub.Dispose();
                }
                else
                {
                    throw new NotImplementedException("The IStub implementation should derive from StubBase!");
                }

                _stub = null;
            }
           
            _proxy.Release();
        }
    }
}
