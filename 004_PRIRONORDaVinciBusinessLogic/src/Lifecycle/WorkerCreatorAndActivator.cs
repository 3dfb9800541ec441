/*
 * Creates eight dedicated worker threads, each a SingleThreadedWorker with its own thread name.
 * Each worker is published under a fixed key as IWorker in both the injected container and
 * IocContainer.Default, so code resolving from either container finds the same instance. The
 * business and blockable business workers may be wrapped for performance monitoring and are also
 * published as ISyncWorker. The fields keep the unwrapped workers, which Activate starts and
 * Deactivate stops, so Create has to run before either. Dispose removes every entry from both
 * containers, disposes each worker and clears the fields.
 */
using System;

using log4net;

using PRIRONOR.DaVinci.Base.Performance;
using PRIRONOR.DaVinci.BusinessLogic.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Each key below matches one keyed registration in Create; only the two business keys appear
    /// twice, once as IWorker and once as ISyncWorker.
    /// </summary>
    [CreatorRegistration(typeof(IWorker), Key = "DriverWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(ISyncWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "UsbDriverWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "CustomerMtSicsOutputWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "DeviceWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "OutputWorker")]
    [CreatorRegistration(typeof(IWorker), Key = "CommunicationDriverWorker")]
    [CreatorRegistration(typeof(ISyncWorker), Key = "BlockableBusinessWorker")]
    public class WorkerCreatorAndActivator : ICreatorAndSyncActivator
    {
        #region private fields
        private static readonly ILog Log = LogManager.GetLogger(typeof(WorkerCreatorAndActivator));

        /// <summary>
        /// Not readonly because Dispose sets it to null at the end.
        /// </summary>
        private IocContainer _container;
        /// <summary>
        /// These fields always hold the raw workers, even when a monitoring wrapper is what the
        /// containers hand out, so starting, stopping and disposing act on the thread itself.
        /// </summary>
        private SingleThreadedWorker _driverWorker;
        private SingleThreadedWorker _usbDriverWorker;
        private SingleThreadedWorker _communicationDriverWorker;
        private SingleThreadedWorker _deviceWorker;
        private SingleThreadedWorker _businessWorkerInternal;
        private SingleThreadedWorker _blockableBusinessWorkerInternal;
        private SingleThreadedWorker _outputWorker;
        private SingleThreadedWorker _customerMtSicsOutputWorker;

        #endregion private fields
        #region lifecycle

        public WorkerCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating worker threads");

            // Each worker is registered twice under the same key, once in the injected container
            // and once in the static default container, and Dispose has to remove both entries.
            _driverWorker = new SingleThreadedWorker("DriverThread");
            _container.RegisterStaticInstance<IWorker>(_driverWorker, "DriverWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(_driverWorker, "DriverWorker");
            
            _usbDriverWorker = new SingleThreadedWorker("USB DriverThread");
            _container.RegisterStaticInstance<IWorker>(_usbDriverWorker, "UsbDriverWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(_usbDriverWorker, "UsbDriverWorker");

            _communicationDriverWorker = new SingleThreadedWorker("CommunicationDriverThread");
            _container.RegisterStaticInstance<IWorker>(_communicationDriverWorker, "CommunicationDriverWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(_communicationDriverWorker, "CommunicationDriverWorker");

            _deviceWorker = new SingleThreadedWorker("DeviceThread");
            _container.RegisterStaticInstance<IWorker>(_deviceWorker, "DeviceWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(_deviceWorker, "DeviceWorker");

            _businessWorkerInternal = new SingleThreadedWorker("BusinessLogicThread");
            // The wrapper is chosen once here from the static IsLogEnabled flag; with logging off,
            // the raw worker itself is registered. The wrapper receives 50 for the business worker
            // and 2000 for the blockable one below.
            ISyncWorker businessLogicWorker = PerformanceMonitoringSyncWorkerWrapper.IsLogEnabled 
                ? new PerformanceMonitoringSyncWorkerWrapper(_businessWorkerInternal, 50) 
                : (ISyncWorker)_businessWorkerInternal;
            _container.RegisterStaticInstance<IWorker>(businessLogicWorker, "BusinessWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(businessLogicWorker, "BusinessWorker");
            // With no type argument, the generic parameter is inferred from the variable's static
            // type, so this registers the same object as ISyncWorker under the same key, which the
            // IWorker line above does not.
            _container.RegisterStaticInstance(businessLogicWorker, "BusinessWorker");
            IocContainer.Default.RegisterStaticInstance(businessLogicWorker, "BusinessWorker");

            _blockableBusinessWorkerInternal = new SingleThreadedWorker("BlockableBusinessLogicThread");
            ISyncWorker blockableBusinessWorker = PerformanceMonitoringSyncWorkerWrapper.IsLogEnabled
                ? new PerformanceMonitoringSyncWorkerWrapper(_blockableBusinessWorkerInternal, 2000)
                : (ISyncWorker)_blockableBusinessWorkerInternal;
            _container.RegisterStaticInstance<IWorker>(blockableBusinessWorker, "BlockableBusinessWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(blockableBusinessWorker, "BlockableBusinessWorker");
            _container.RegisterStaticInstance(blockableBusinessWorker, "BlockableBusinessWorker");
            IocContainer.Default.RegisterStaticInstance(blockableBusinessWorker, "BlockableBusinessWorker");

            _outputWorker = new SingleThreadedWorker("OutputThread");
            _container.RegisterStaticInstance<IWorker>(_outputWorker, "OutputWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(_outputWorker, "OutputWorker");

            _customerMtSicsOutputWorker = new SingleThreadedWorker("CustomerMtSicsThread");
            _container.RegisterStaticInstance<IWorker>(_customerMtSicsOutputWorker, "CustomerMtSicsOutputWorker");
            IocContainer.Default.RegisterStaticInstance<IWorker>(_customerMtSicsOutputWorker, "CustomerMtSicsOutputWorker");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Fails with a NullReferenceException if Create has not run or Dispose already has, since
        /// the fields are then null. Workers start in this order: driver, communication driver,
        /// device, business, blockable business, output, USB driver, customer output.
        /// </summary>
        public void Activate()
        {
            _driverWorker.Start();
            _communicationDriverWorker.Start();
            _deviceWorker.Start();
            _businessWorkerInternal.Start();
            _blockableBusinessWorkerInternal.Start();
            _outputWorker.Start();
            _usbDriverWorker.Start();
            _customerMtSicsOutputWorker.Start();
        }

        /// <summary>
        /// The first seven workers stop in the reverse of their start order, so output and business
        /// threads stop before the device and driver threads; the customer output worker comes last
        /// in both methods.
        /// </summary>
        public void Deactivate()
        {
            _usbDriverWorker.Stop();
            _outputWorker.Stop();
            _blockableBusinessWorkerInternal.Stop();
            _businessWorkerInternal.Stop();
            _deviceWorker.Stop();
            _communicationDriverWorker.Stop();
            _driverWorker.Stop();
            _customerMtSicsOutputWorker.Stop();
        }



        /// <summary>
        /// Each worker is handled only if its field is still set, and the field is cleared
        /// afterwards, so a second call finds every field null and does nothing except clear the
        /// container again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing worker threads");

                if (_outputWorker != null)
                {
                    // Entries are removed from both containers before the worker is disposed, so
                    // no later lookup returns a disposed worker.
                    _container.UnregisterEntry<IWorker>("OutputWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("OutputWorker");
                    _outputWorker.Dispose();
                    _outputWorker = null;
                }
                if (_businessWorkerInternal != null)
                {
                    // Both the IWorker and the ISyncWorker entries must go from each container;
                    // they may point to the monitoring wrapper, but only the raw worker held in
                    // the field is disposed.
                    _container.UnregisterEntry<IWorker>("BusinessWorker");
                    _container.UnregisterEntry<ISyncWorker>("BusinessWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("BusinessWorker");
                    IocContainer.Default.UnregisterEntry<ISyncWorker>("BusinessWorker");
                    _businessWorkerInternal.Dispose();
                    _businessWorkerInternal = null;
                }
                if (_blockableBusinessWorkerInternal != null)
                {
                    _container.UnregisterEntry<IWorker>("BlockableBusinessWorker");
                    _container.UnregisterEntry<ISyncWorker>("BlockableBusinessWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("BlockableBusinessWorker");
                    IocContainer.Default.UnregisterEntry<ISyncWorker>("BlockableBusinessWorker");
                    _blockableBusinessWorkerInternal.Dispose();
                    _blockableBusinessWorkerInternal = null;
                }
                if (_deviceWorker != null)
                {
                    _container.UnregisterEntry<IWorker>("DeviceWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("DeviceWorker");
                    _deviceWorker.Dispose();
                    _deviceWorker = null;
                }
                if (_communicationDriverWorker != null)
                {
                    _container.UnregisterEntry<IWorker>("CommunicationDriverWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("CommunicationDriverWorker");
                    _communicationDriverWorker.Dispose();
                    _communicationDriverWorker = null;
                }
                if (_usbDriverWorker != null)
                {
                    _container.UnregisterEntry<IWorker>("UsbDriverWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("UsbDriverWorker");
                    _usbDriverWorker.Dispose();
                    _usbDriverWorker = null;
                }
                if (_driverWorker != null)
                {
                    _container.UnregisterEntry<IWorker>("DriverWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("DriverWorker");
                    _driverWorker.Dispose();
                    _driverWorker = null;
                }
                if (_customerMtSicsOutputWorker != null)
                {
                    _container.UnregisterEntry<IWorker>("CustomerMtSicsOutputWorker");
                    IocContainer.Default.UnregisterEntry<IWorker>("CustomerMtSicsOutputWorker");
                    _customerMtSicsOutputWorker.Dispose();
                    _customerMtSicsOutputWorker = null;
                }
                // The container is cleared last because every block above needs it; after this,
                // calling Create on this instance would fail.
                _container = null;
            }
        }
        #endregion
    }
}
