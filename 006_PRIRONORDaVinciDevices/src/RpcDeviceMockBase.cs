namespace PRIRONOR.DaVinci.Devices
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Base of the device mocks that stand in for an RPC device service: Start and Shutdown move the
    /// status and call the mock's OnStart and OnShutdown; every status change is raised.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public abstract class RpcDeviceMockBase : IRpcDeviceService
    {
        private readonly object _lock = new object();
        private ServiceStatus _serviceStatus = ServiceStatus.NotInitialized;

        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        public ServiceStatus ServiceStatus
        {
            get
            {
                return _serviceStatus;
            }

            protected set
            {
                lock (_lock)
                {
                    if (_serviceStatus == value)
                    {
                        return;
                    }

                    _serviceStatus = value;
                }

                var handler = ServiceStatusChanged;
                if (handler != null)
                {
                    handler(this, new RpcServiceStatusChangedEventArgs(value));
                }
            }
        }

        public bool IsAvailable
        {
            get
            {
                var status = ServiceStatus;
                return status == ServiceStatus.Started || status == ServiceStatus.Error || status == ServiceStatus.Stopped;
            }
        }

        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            if (ServiceStatus == ServiceStatus.Deactivated)
            {
                return RpcDeviceServiceStartResult.Unavailable;
            }

            if (ServiceStatus != ServiceStatus.Started && ServiceStatus != ServiceStatus.Error)
            {
                ServiceStatus = ServiceStatus.Started;
                OnStart();
            }

            return RpcDeviceServiceStartResult.Success;
        }

        public void Shutdown()
        {
            OnShutdown();
            ServiceStatus = ServiceStatus.Stopped;
        }

        public void Deactivate()
        {
            if (ServiceStatus == ServiceStatus.Started || ServiceStatus == ServiceStatus.Error)
            {
                OnShutdown();
            }

            ServiceStatus = ServiceStatus.Deactivated;
        }

        public void SimulateServiceError()
        {
            ServiceStatus = ServiceStatus.Error;
        }

        public void Dispose()
        {
            ServiceStatus = ServiceStatus.NotInitialized;
        }

        protected abstract void OnStart();

        protected abstract void OnShutdown();
    }
}
