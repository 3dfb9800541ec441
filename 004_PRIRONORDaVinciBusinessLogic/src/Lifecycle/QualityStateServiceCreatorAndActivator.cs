/*
 * Assembles the quality-state machinery and keeps every object it makes only in the container, so
 * each step looks them up there. Create builds a HardwareMonitor from fifteen device and
 * application services plus the business worker. It registers that monitor, a QualityStateService
 * that starts with an empty limitation list, and a DateTimeMonitor. Activate fills the service
 * with limitations, registers several companion monitors, and starts the date-time and hardware
 * monitors. Deactivate unregisters and disposes the companion monitors and the date-time monitor,
 * while Dispose handles the quality state service and the hardware monitor.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using log4net;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
    using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
    using PRIRONOR.DaVinci.Devices.Door;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Devices.InternalIonizer;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.StaticDetection;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using System;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess ;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid;
    using PRIRONOR.DaVinci.Devices.Mcp;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorDependency(typeof(ISystemMessageService))]
    [CreatorDependency(typeof(IDoorService))]
    [CreatorDependency(typeof(ISmartSensService))]
    [CreatorDependency(typeof(IWeighingDisplayService))]
    [CreatorDependency(typeof(IAlibiMemoryService))]
    [CreatorDependency(typeof(IBridgeInfo))]
    [CreatorDependency(typeof(IInternalIonizerRpcDevice))]
    [CreatorDependency(typeof(IDosingLiftService))]
    [CreatorDependency(typeof(IDosingModuleService))]
    [CreatorDependency(typeof(IPumpService))]
    [CreatorDependency(typeof(ISampleChangerService))]
    [CreatorDependency(typeof(IStaticDetection))]
    [CreatorDependency(typeof(IMcpDeviceService))]
    [CreatorDependency(typeof(IRfidReaderService))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IQualityStateService))]
    [CreatorRegistration(typeof(IHardwareMonitor))]
    [CreatorRegistration(typeof(IDateTimeMonitor))]
    public class QualityStateServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(QualityStateServiceCreatorAndActivator));

        private readonly IocContainer _container;

        public QualityStateServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        public void Create()
        {
            Log.Debug("Creating quality state service");

            var daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            var systemMessageService = _container.GetInstance<ISystemMessageService>();
            var doorService = _container.GetInstance<IDoorService>();
            var smartSensService = _container.GetInstance<ISmartSensService>();
            var weighingDisplayService = _container.GetInstance<IWeighingDisplayService>();
            var alibiMemoryService = _container.GetInstance<IAlibiMemoryService>();
            var bridgeInfo = _container.GetInstance<IBridgeInfo>();
            var internalIonizerRpcDevice = _container.GetInstance<IInternalIonizerRpcDevice>();
            var dosingLiftService = _container.GetInstance<IDosingLiftService>();
            var dosingModuleService = _container.GetInstance<IDosingModuleService>();
            var pumpService = _container.GetInstance<IPumpService>();
            var sampleChangerService = _container.GetInstance<ISampleChangerService>();
            var staticDetection = _container.GetInstance<IStaticDetection>();
            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");
            var mcpDeviceService = _container.GetInstance<IMcpDeviceService>();
            var rfidReaderService = _container.GetInstance<IRfidReaderService>();

            // The monitor is only constructed here; it is started at the very end of Activate,
            // after HardwareQualityLimitation has been given it.
            var hardwareMonitor = new HardwareMonitor(daVinciApplication, systemMessageService, doorService, smartSensService, weighingDisplayService, alibiMemoryService, bridgeInfo, internalIonizerRpcDevice, dosingLiftService, dosingModuleService, pumpService, sampleChangerService, staticDetection, mcpDeviceService, rfidReaderService, businessWorker);
            _container.RegisterStaticInstance<IHardwareMonitor>(hardwareMonitor);

            // The list starts empty and every limitation is added later in Activate, so between
            // Create and Activate the service holds none.
            _container.RegisterStaticInstance<IQualityStateService>(new QualityStateService(new List<BaseQualityLimitation>()));
            // Registered here but started only in Activate; it is Deactivate, not Dispose, that
            // unregisters and disposes it.
            _container.RegisterStaticInstance<IDateTimeMonitor>(new DateTimeMonitor());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Adds ten limitations in a fixed order, or eleven when the dosing lift device is enabled;
        /// only HardwareQualityLimitation takes a constructor argument, the monitor built in
        /// Create.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void Activate()
        {
            Log.Debug("Activating quality state service");

            // The quality state service and the hardware monitor come from registrations made in
            // Create, so Create must precede Activate or these lookups have nothing to return.
            var qualityStateService = _container.GetInstance<IQualityStateService>();
            var daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            var systemMessageService = _container.GetInstance<ISystemMessageService>();
            var hardwareMonitor = _container.GetInstance<IHardwareMonitor>();

            qualityStateService.AddQualityLimitation(new LevelingQualityLimitation());
            qualityStateService.AddQualityLimitation(new HardwareQualityLimitation(hardwareMonitor));
            qualityStateService.AddQualityLimitation(new BalanceBlockingQualityLimitation());
            qualityStateService.AddQualityLimitation(new SystemQualityLimitation());

            // Each monitor below is registered in the container just before the limitation of the
            // same name is added, so it is already resolvable when that limitation is constructed.
            _container.RegisterStaticInstance<ITestWeightMonitor>(new TestWeightMonitor());
            qualityStateService.AddQualityLimitation(new TestWeightQualityLimitation());

            // The date-time monitor already exists from Create; here it is only started.
            _container.GetInstance<IDateTimeMonitor>().Start();
            qualityStateService.AddQualityLimitation(new DateTimeQualityLimitation());

            _container.RegisterStaticInstance<ICalibrationMonitor>(new CalibrationMonitor());
            qualityStateService.AddQualityLimitation(new CalibrationQualityLimitation());

            _container.RegisterStaticInstance<IWeighingMonitor>(new WeighingMonitor());
            qualityStateService.AddQualityLimitation(new WeighingQualityLimitation());

            _container.RegisterStaticInstance<IToleranceProfileMonitor>(new ToleranceProfileMonitor());
            qualityStateService.AddQualityLimitation(new ToleranceProfileQualityLimitation());

            _container.RegisterStaticInstance<IServiceMonitor>(new ServiceMonitor());
            qualityStateService.AddQualityLimitation(new ServiceQualityLimitation());

            // Resolved by the key "DlcDevice"; when that device reports Disabled, neither the
            // routine test monitor nor its limitation is created.
            var dosingLift = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            if (!dosingLift.Disabled)
            {
                _container.RegisterStaticInstance<IRoutineTestMonitor>(new RoutineTestMonitor());
                qualityStateService.AddQualityLimitation(new RoutineTestQualityLimitation());
            }

            // This monitor is registered but not added as a limitation; instead it receives the
            // quality state service itself, along with the application and message services.
            var gwpViolationMonitor = new GwpViolationMonitor(daVinciApplication, qualityStateService, systemMessageService);
            _container.RegisterStaticInstance<IGwpViolationMonitor>(gwpViolationMonitor);

            // Starting the hardware monitor comes last, after all limitations are already in the
            // quality state service.
            hardwareMonitor.Start();
        }

        /// <summary>
        /// Takes the monitors down in roughly the reverse order of Activate. The limitations
        /// already added to the quality state service stay in place, and the hardware monitor is
        /// neither stopped nor disposed here.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating quality state service");

            IGwpViolationMonitor gwpViolationMonitor;
            // TryGetInstance returns false for a monitor that is not registered, such as the
            // routine test monitor when the dosing lift was disabled, and that monitor is then
            // skipped.
            if (_container.TryGetInstance(out gwpViolationMonitor))
            {
                // Unregistering before disposing keeps the container from returning an instance
                // that is already disposed.
                _container.UnregisterEntries<IGwpViolationMonitor>();
                gwpViolationMonitor.Dispose();
            }

            IRoutineTestMonitor routineTestMonitor;
            if (_container.TryGetInstance(out routineTestMonitor))
            {
                // These monitor interfaces are cast to IDisposable to reach Dispose, so an
                // implementation that is not IDisposable would raise InvalidCastException at the
                // cast.
                _container.UnregisterEntries<IRoutineTestMonitor>();
                ((IDisposable)routineTestMonitor).Dispose();
            }

            IServiceMonitor serviceMonitor;
            if (_container.TryGetInstance(out serviceMonitor))
            {
                _container.UnregisterEntries<IServiceMonitor>();
                ((IDisposable)serviceMonitor).Dispose();
            }

            IToleranceProfileMonitor toleranceProfileMonitor;
            if (_container.TryGetInstance(out toleranceProfileMonitor))
            {
                _container.UnregisterEntries<IToleranceProfileMonitor>();
                ((IDisposable)toleranceProfileMonitor).Dispose();
            }

            IWeighingMonitor weighingMonitor;
            if (_container.TryGetInstance(out weighingMonitor))
            {
                _container.UnregisterEntries<IWeighingMonitor>();
                ((IDisposable)weighingMonitor).Dispose();
            }

            ICalibrationMonitor calibrationMonitor;
            if (_container.TryGetInstance(out calibrationMonitor))
            {
                _container.UnregisterEntries<ICalibrationMonitor>();
                ((IDisposable)calibrationMonitor).Dispose();
            }

            IDateTimeMonitor dateTimeMonitor;
            if (_container.TryGetInstance(out dateTimeMonitor))
            {
                // This also removes the date-time monitor that Create registered, so a later
                // Activate needs Create to register a new one before GetInstance<IDateTimeMonitor>
                // can succeed.
                _container.UnregisterEntries<IDateTimeMonitor>();
                ((IDisposable)dateTimeMonitor).Dispose();
            }

            ITestWeightMonitor testWeightMonitor;
            if (_container.TryGetInstance(out testWeightMonitor))
            {
                _container.UnregisterEntries<ITestWeightMonitor>();
                ((IDisposable)testWeightMonitor).Dispose();
            }
        }

        /// <summary>
        /// Releases the quality state service and the hardware monitor, each unregistered before it
        /// is disposed; the monitors that Activate registers are left to Deactivate.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing quality state service");

                IQualityStateService qualityStateService;
                if (_container.TryGetInstance(out qualityStateService))
                {
                    _container.UnregisterEntries<IQualityStateService>();
                    ((IDisposable)qualityStateService).Dispose();
                }

                IHardwareMonitor hardwareMonitor;
                if (_container.TryGetInstance(out hardwareMonitor))
                {
                    _container.UnregisterEntries<IHardwareMonitor>();
                    ((IDisposable)hardwareMonitor).Dispose();
                }
            }
        }
    }
}
