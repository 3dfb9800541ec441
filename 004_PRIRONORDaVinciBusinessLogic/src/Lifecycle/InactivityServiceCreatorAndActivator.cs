/*
 * Creates three cooperating services that react to inactivity and attaches the conditions that
 * gate two of them. Create builds one InactivityService from the power control service, the device
 * keyed "DlcDevice", the load cell, the "BusinessWorker" worker and the date/time service. It then
 * builds the standby and automatic log-off services on top of it, gives them the same worker, and
 * registers all three under their interfaces. Activation first attaches condition delegates to the
 * standby and log-off services, then starts the inactivity service and activates the other two.
 * Dispose tears them down in reverse order of creation.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    using System;
    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
    using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.OperationController;
    using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Creator and activator of the InactivityService.
    /// </summary>
    [CreatorDependency(typeof(ISerialRpcDevice), Key = "DlcDevice")]
    [CreatorRegistration(typeof(IInactivityService))]
    [CreatorRegistration(typeof(IStandbyService))]
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IAutomaticLogOffService))]
    [CreatorDependency(typeof(IDateTimeService))]
    public class InactivityServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(InactivityServiceCreatorAndActivator));
        /// <summary>
        /// Registry that supplies the dependencies and holds the three created services between
        /// Create, Activate and Dispose.
        /// </summary>
        private readonly IocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="InactivityServiceCreatorAndActivator" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException"><paramref name="container" /> is <c>null</c>.</exception>
        public InactivityServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, nameof(container));
        }

        /// <summary>
        /// Creates the instance of the InactivityService
        /// </summary>
        public void Create()
        {
            Log.Debug("Create inactivity service");

            // This one worker instance is passed to all three services.
            IWorker worker = _container.GetInstance<IWorker>("BusinessWorker");
            IPowerControlService powerControlService = OperatingSystemServicesLocator.Current.GetInstance<IPowerControlService>();

            ISerialRpcDevice dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
            ILoadcell loadcell = _container.GetInstance<ILoadcell>();
            IDateTimeService dateTimeService = _container.GetInstance<IDateTimeService>();
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();

            // The inactivity service is built first because the standby and log-off services both
            // take it as a constructor argument.
            InactivityService inactivityService = new InactivityService(powerControlService, dlcDevice, loadcell, worker, dateTimeService);
            _container.RegisterStaticInstance<IInactivityService>(inactivityService);

            StandbyService standbyService = new StandbyService(inactivityService, daVinciApplication, worker);
            _container.RegisterStaticInstance<IStandbyService>(standbyService);

            AutomaticLogOffService automaticLogOffService = new AutomaticLogOffService(inactivityService, worker);
            _container.RegisterStaticInstance<IAutomaticLogOffService>(automaticLogOffService);
        }

        /// <summary>
        /// Disposes this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Activates the inactivity service.
        /// </summary>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating inactivity service");

            ConfigureInactivityServices();

            // Start is called through IInactivityService, while the standby and log-off services
            // are cast to IActivatableService to reach Activate. The cast throws
            // InvalidCastException if a registered instance does not implement that interface.
            _container.GetInstance<IInactivityService>().Start();
            ((IActivatableService)_container.GetInstance<IStandbyService>()).Activate();
            ((IActivatableService)_container.GetInstance<IAutomaticLogOffService>()).Activate();
        }

        /// <summary>
        /// Deactivates the inactivity service.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating inactivity service");
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing inactivity service");

                IAutomaticLogOffService automaticLogOffService;
                // Each service is removed from the container before it is disposed, so later
                // lookups cannot return a disposed instance. Log-off and standby go first because
                // both were constructed around the inactivity service, which is disposed last.
                // TryGetInstance lets disposal proceed for any service that was never registered.
                if (_container.TryGetInstance(out automaticLogOffService))
                {
                    _container.UnregisterEntries<IAutomaticLogOffService>();
                    automaticLogOffService.Dispose();
                }

                IStandbyService standbyService;
                if (_container.TryGetInstance(out standbyService))
                {
                    _container.UnregisterEntries<IStandbyService>();
                    standbyService.Dispose();
                }

                IInactivityService inactivityService;
                if (_container.TryGetInstance(out inactivityService))
                {
                    _container.UnregisterEntries<IInactivityService>();
                    inactivityService.Dispose();
                }
            }
        }

        /// <summary>
        /// Add conditions to IStandbyService and IAutomaticLogOffSevice.
        /// </summary>
        private void ConfigureInactivityServices()
        {
            // These are resolved when activation runs, not in Create. Apart from
            // IDaVinciApplication and the two services this class registers itself, none of them
            // appears in the class's CreatorDependency attributes.
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            IStandbyService standbyService = _container.GetInstance<IStandbyService>();
            IAutomaticLogOffService automaticLogOffService = _container.GetInstance<IAutomaticLogOffService>();
            IFunctionalTestService functionalTestService = _container.GetInstance<IFunctionalTestService>();
            IServiceModeController serviceModeController = _container.GetInstance<IServiceModeController>();
            IAdjustmentLauncher adjustmentLauncher = _container.GetInstance<IAdjustmentLauncher>();
            IFirmwareUpdateService firmwareUpdateService = _container.GetInstance<IFirmwareUpdateService>();
            IOperationController operationController = _container.GetInstance<IOperationController>();
            IWeighingTaskService weighingTaskService = _container.GetInstance<IWeighingTaskService>();
            ISecuritySettings securitySettings = _container.GetInstance<ISecuritySettings>();

            // Each lambda captures services resolved above and reads their properties whenever it
            // is invoked, not at the moment it is added.
            standbyService.AddStandbyCondition(() => functionalTestService.CurrentTest == null);
            standbyService.AddStandbyCondition(() => !serviceModeController.IsServiceActive);
            // True if any part is true. With user management enabled and the application in User
            // state, it holds only while no adjustment is executing. In LabX state, or with user
            // management off, a running adjustment does not make it false.
            standbyService.AddStandbyCondition(() => daVinciApplication.OperationState == OperationState.LabX || !SystemSettings.Security.UserManagementEnabled || !adjustmentLauncher.IsExecuting);
            // The device is looked up from the container each time the lambda runs rather than
            // captured once. With user management off the condition is always true; with it on,
            // the "DlcDevice" device must not be disabled.
            standbyService.AddStandbyCondition(() => !_container.GetInstance<ISerialRpcDevice>("DlcDevice").Disabled || !SystemSettings.Security.UserManagementEnabled);
            standbyService.AddStandbyCondition(() => firmwareUpdateService.CurrentScenario == FirmwareUpdateScenario.None);
            // Reads the injected security settings instance rather than the static
            // SystemSettings.Security used above. With user management on, it is true only while
            // no current item workflow is processing.
            standbyService.AddStandbyCondition(() => securitySettings.UserManagementEnabled == false || IsWeighingItemWorkflowProcessing(weighingTaskService) == false);

            // Added through AddAutomaticStandbyCondition, a separate call from the conditions
            // above. These are false while a routine test operation runs or an adjustment
            // executes.
            standbyService.AddAutomaticStandbyCondition(() => !operationController.IsOperationRunning<RoutineTestOperation>());
            standbyService.AddAutomaticStandbyCondition(() => !adjustmentLauncher.IsExecuting);

            // The log-off conditions repeat several standby checks without the user-management
            // exceptions. They add one condition that is false whenever the application is in LabX
            // state.
            automaticLogOffService.AddAutomaticLogOffCondition(() => functionalTestService.CurrentTest == null);
            automaticLogOffService.AddAutomaticLogOffCondition(() => !serviceModeController.IsServiceActive);
            automaticLogOffService.AddAutomaticLogOffCondition(() => !_container.GetInstance<ISerialRpcDevice>("DlcDevice").Disabled);
            automaticLogOffService.AddAutomaticLogOffCondition(() => daVinciApplication.OperationState != OperationState.LabX);
            automaticLogOffService.AddAutomaticLogOffCondition(() => !operationController.IsOperationRunning<RoutineTestOperation>());
            automaticLogOffService.AddAutomaticLogOffCondition(() => !adjustmentLauncher.IsExecuting);
        }

        /// <summary>
        /// Returns true if a current weighing item workflow exists and is processing, false otherwise.
        /// </summary>
        /// <param name="weighingTaskService">The weighing item service.</param>
        /// <returns>bool.</returns>
        private static bool IsWeighingItemWorkflowProcessing(IWeighingTaskService weighingTaskService)
        {
            // The lock is held across both reads of CurrentItemWorkflow, so the null check and the
            // IsProcessing read happen inside one ServiceLock scope. The using block disposes the
            // scope even if a read throws.
            using (new LockScope(ServiceLock.Instance))
            {
                return weighingTaskService.CurrentItemWorkflow != null && weighingTaskService.CurrentItemWorkflow.IsProcessing;
            }
        }
    }
}
