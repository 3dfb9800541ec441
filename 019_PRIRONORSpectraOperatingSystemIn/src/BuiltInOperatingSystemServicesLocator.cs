namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// The service locator of the operating system services built into this assembly. Each
    /// service is created on its first request and handed out again on later requests; Dispose
    /// disposes the created services in reverse order of creation.
    /// </summary>
    internal sealed class BuiltInOperatingSystemServicesLocator : IServiceLocator
    {
        private readonly object _lock = new object();

        private readonly Dictionary<Type, Func<IDisposable>> _factories;

        private readonly Dictionary<Type, IDisposable> _instances = new Dictionary<Type, IDisposable>();

        private readonly List<IDisposable> _creationOrder = new List<IDisposable>();

        private bool _disposed;

        public BuiltInOperatingSystemServicesLocator()
        {
            _factories = new Dictionary<Type, Func<IDisposable>>
            {
                { typeof(IAsianInputService), () => new AsianInputService() },
                { typeof(IAudioService), () => new AudioService() },
                { typeof(IBacklightControlService), ServiceFactory.CreateBacklightControlService },
                { typeof(ICryptographyService), () => new CryptographyService() },
                { typeof(IDeviceInfoService), () => new DeviceInfoService() },
                { typeof(IDeviceNotificationService), () => new DeviceNotificationService() },
                { typeof(IGpioControlService), () => new GpioControlService() },
                { typeof(INetworkService), ServiceFactory.CreateNetworkService },
                { typeof(IOperatingSystemImageInstallerService), () => new OperatingSystemImageInstallerService(GetInstance<IPowerControlService>()) },
                { typeof(IOptionalComponentsInstallerService), () => new OptionalComponentsInstallerService(GetInstance<IRegistryManipulationService>()) },
                { typeof(IPerformanceMonitorService), () => new PerformanceMonitorService() },
                { typeof(IPowerControlService), () => new PowerControlService() },
                { typeof(IRegistryManipulationService), () => new RegistryManipulationService() },
                { typeof(ISplashScreenService), () => new SplashScreenService() },
                { typeof(IStatusLightService), ServiceFactory.CreateStatusLightService },
                { typeof(ISystemControlService), () => new SystemControlService(GetInstance<ITimeService>()) },
                { typeof(ITimeService), () => TimeService.Instance },
                { typeof(IUsbFunctionService), ServiceFactory.CreateUsbFunctionService }
            };
        }

        public IDisposable GetInstance(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                IDisposable instance;
                if (_instances.TryGetValue(serviceType, out instance))
                {
                    return instance;
                }

                Func<IDisposable> factory;
                if (!_factories.TryGetValue(serviceType, out factory))
                {
                    throw new NotSupportedException(string.Format(
                        CultureInfo.InvariantCulture,
                        "The operating system service '{0}' is not available.",
                        serviceType.FullName));
                }

                instance = factory();
                _instances.Add(serviceType, instance);
                _creationOrder.Add(instance);
                return instance;
            }
        }

        public T GetInstance<T>() where T : class, IDisposable
        {
            return (T)GetInstance(typeof(T));
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                for (int i = _creationOrder.Count - 1; i >= 0; i--)
                {
                    _creationOrder[i].Dispose();
                }

                _creationOrder.Clear();
                _instances.Clear();
            }
        }
    }
}
