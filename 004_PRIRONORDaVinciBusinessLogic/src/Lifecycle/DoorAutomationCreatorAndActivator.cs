/*
 * Builds and wires automatic door handling in two parts. The configuration part is a settings
 * object backed by the database. It is registered under both the modifiable and the read-only
 * interface and handed to authentication as a user settings extension. The execution part is a
 * weighing stability detector plus the door automation service, built on the door service and two
 * business workers. Create must run before Activate, because every later step fetches what Create
 * registered from the container. The first activation also initializes the configuration from the
 * bridge type and the doors the door service reports.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Log4Net = log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Initialization of door functionality.
    /// </summary>
    [CreatorDependency(typeof(IDaVinciApplication))]
    [CreatorDependency(typeof(ILoadcell))]
    [CreatorDependency(typeof(ILoadcellSettings))]
    [CreatorRegistration(typeof(IWeighingStabilityDetectionDoorService))]
    [CreatorDependency(typeof(DaVinciDatabase))]
    [CreatorDependency(typeof(ILockTransactionScopeFactory))]
    [CreatorDependency(typeof(PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.IAuditTrailService))]
    [CreatorDependency(typeof(IPermissionService))]
    [CreatorDependency(typeof(IAuthenticationService))]
    [CreatorDependency(typeof(IDoorService))]
    [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(ICreatorAndActivator), Key = "DoorAutomationCreator")]
    [CreatorRegistration(typeof(IModifiableDoorAutomationConfiguration))]
    [CreatorRegistration(typeof(IReadOnlyDoorAutomationConfiguration))]
    [CreatorRegistration(typeof(IDoorAutomationService))]
    public class DoorAutomationCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        private static readonly Log4Net.ILog Log = Log4Net.LogManager.GetLogger(typeof(DoorAutomationCreatorAndActivator));

        /// <summary>
        /// Shared registry that every step reads dependencies from and writes its products into, so
        /// no created service is kept in a field here.
        /// </summary>
        private readonly IocContainer _container;
        /// <summary>
        /// Set after the first complete activation so InitializeConfiguration runs once; neither
        /// Deactivate nor Dispose resets it.
        /// </summary>
        private bool _isInitialized;

        public DoorAutomationCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        #region ICreatorAndActivator Members

        /// <summary>
        /// Create the door automation and all dependencies.
        /// </summary>
        public void Create()
        {
            Log.Debug("Creating door automation");
            // Registered under the same key that Dispose later unregisters, matching the
            // CreatorRegistration attribute above.
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "DoorAutomationCreator");

            // The two parts are built independently; they are joined only in
            // ActivateExecutionPart, where the read-only configuration is assigned to the
            // automation service.
            CreateConfigurationPart();
            CreateExecutionPart();
        }

        /// <summary>
        /// Activate the door automation.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
        {
            // Runs the private parameterless Activate through the base class helper, passing the
            // caller's callback along.
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Deactivate all door automation.
        /// </summary>
        public void Deactivate()
        {
            Log.Debug("Deactivating door automation");
            // The configuration lookup below uses GetInstance, so it expects Create to have run,
            // while the execution part uses TryGetInstance and skips services that are not
            // registered.
            DeactivateConfigurationPart();
            DeactivateExecutionPart();
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Activate()
        {
            Log.Debug("Activating door automation");
            // On the first pass the configuration learns its layout type before it is activated;
            // later passes reuse it.
            if (!_isInitialized)
            {
                InitializeConfiguration();
            }

            ActivateConfigurationPart();
            ActivateExecutionPart();
            // Set only after both parts activate, so an exception in either leaves the flag false
            // and the next activation initializes again.
            _isInitialized = true;
        }

        private void CreateConfigurationPart()
        {
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            DaVinciDatabase daVinciDatabase = _container.GetInstance<DaVinciDatabase>();
            IAutomaticDoorSettingsEntityRepository automaticDoorSettingsEntityRepository = daVinciDatabase.SettingDal.AutomaticDoorSettingsEntityRepository;
            ILockTransactionScopeFactory lockTransactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();
            // Settings are persisted through the door settings repository of the database, with
            // the lock transaction scope factory guarding access.
            AutomaticDoorSettingsPersistency automaticDoorSettingsPersistency = new AutomaticDoorSettingsPersistency(automaticDoorSettingsEntityRepository, lockTransactionScopeFactory);
            IPermissionService permissionService = _container.GetInstance<IPermissionService>();
            DoorAutomationConfiguration doorAutomationConfiguration = new DoorAutomationConfiguration(daVinciApplication, automaticDoorSettingsPersistency, permissionService);
            // One object serves both interfaces, so editors and readers share the same state;
            // DisposeConfigurationPart removes both registrations.
            _container.RegisterStaticInstance<IModifiableDoorAutomationConfiguration>(doorAutomationConfiguration);
            _container.RegisterStaticInstance<IReadOnlyDoorAutomationConfiguration>(doorAutomationConfiguration);
            IAuthenticationService authenticationService = _container.GetInstance<IAuthenticationService>();
            // Beyond the container, the authentication service also holds this configuration as a
            // user settings extension.
            authenticationService.RegisterUserSettingsExtension(doorAutomationConfiguration);
        }

        private void CreateExecutionPart()
        {
            IDoorService doorService = _container.GetInstance<IDoorService>();
            ILoadcell loadcell = _container.GetInstance<ILoadcell>();
            ILoadcellSettings loadcellSettings = _container.GetInstance<ILoadcellSettings>();
            // The stability detector runs on the blockable worker, while the automation service
            // below gets the plain business worker.
            IWorker blockableWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
            IDaVinciApplication daVinciApplication = _container.GetInstance<IDaVinciApplication>();
            WeighingStabilityDetectionDoorService weighingStabilityDetectionDoorService = new WeighingStabilityDetectionDoorService(loadcell, loadcellSettings, blockableWorker, daVinciApplication);
            _container.RegisterStaticInstance<IWeighingStabilityDetectionDoorService>(weighingStabilityDetectionDoorService);
            IWorker worker = _container.GetInstance<IWorker>("BusinessWorker");
            // The two close-door calculators differ only in their boolean argument. The stability
            // detector is passed in here and is also added as a trigger during activation.
            DoorAutomationService doorAutomationService = new DoorAutomationService(doorService, new CloseDoorActionsCalculator(true), new CloseDoorActionsCalculator(false), new OpenDoorActionsCalculator(), weighingStabilityDetectionDoorService, worker);
            _container.RegisterStaticInstance<IDoorAutomationService>(doorAutomationService);
        }

        private void ActivateConfigurationPart()
        {
            // Cast to the concrete class registered in CreateConfigurationPart to reach its
            // Activate; the cast throws if another implementation is registered under this
            // interface.
            DoorAutomationConfiguration doorAutomationConfiguration = (DoorAutomationConfiguration)_container.GetInstance<IModifiableDoorAutomationConfiguration>();
            doorAutomationConfiguration.Activate();
        }

        /// <summary>
        /// Initializes the automatic door configuration.
        /// </summary>
        /// <remarks>Note that the door service must be ready to use before calling this method.</remarks>
        private void InitializeConfiguration()
        {
            DoorAutomationConfiguration doorAutomationConfiguration = (DoorAutomationConfiguration)_container.GetInstance<IModifiableDoorAutomationConfiguration>();
            BridgeType bridgeType = _container.GetInstance<IBridgeInfo>().BridgeType;
            // The bridge type, refined by the available doors, decides the layout the
            // configuration is initialized with.
            DoorAutomationConfigurationType doorAutomationConfigurationType = DetermineDoorAutomationConfigurationType(bridgeType);
            doorAutomationConfiguration.Initialize(doorAutomationConfigurationType);
        }

        /// <summary>
        /// Maps the bridge type to a configuration type. OneRadialDoor gives OneRadial, None and
        /// XsTwoRadialDoors give NoDoors, and ThreeLinearDoors depends on the doors found. Any
        /// other value throws InvalidOperationException.
        /// </summary>
        private DoorAutomationConfigurationType DetermineDoorAutomationConfigurationType(BridgeType bridgeType)
        {
            IDoorService doorService = _container.GetInstance<IDoorService>();
            DoorAutomationConfigurationType doorAutomationConfigurationType;

            switch (bridgeType)
            {
                case BridgeType.OneRadialDoor:
                    doorAutomationConfigurationType = DoorAutomationConfigurationType.OneRadial;
                    break;
                case BridgeType.ThreeLinearDoors:
                    {
                        // The doors reported by the door service decide the layout: 5 gives the
                        // full set, 4 lacks the top door, and 3 or 2 depend on RightOuter being
                        // present. Zero or more than 5 falls through to NoDoors.
                        System.Collections.Generic.List<DoorIdentifier> availableDoors = doorService.AvailableDoors.ToList();

                        if (availableDoors.Count == 5)
                        {
                            doorAutomationConfigurationType = DoorAutomationConfigurationType.FiveLinearLeftRightTopWithInnerLeftRight;
                        }
                        else if (availableDoors.Count == 4)
                        {
                            // Unsupported layouts like this one are logged as errors but still
                            // returned, so initialization continues with an invalid configuration
                            // type instead of failing.
                            doorAutomationConfigurationType = DoorAutomationConfigurationType.FourLinearLeftRightWithInnerLeftRightInvalidConfiguration;
                            Log.ErrorFormat("Not supported door configuration {0}. Missing top door.", doorAutomationConfigurationType);
                        }
                        else if (availableDoors.Count == 3)
                        {
                            // With three doors, RightOuter tells the outer side doors apart from the
                            // inner ones. Without it, only the inner layout is possible.
                            if (doorService.AvailableDoors.Contains(DoorIdentifier.RightOuter))
                            {
                                doorAutomationConfigurationType = DoorAutomationConfigurationType.ThreeLinearLeftRightTop;
                            }
                            else
                            {
                                doorAutomationConfigurationType = DoorAutomationConfigurationType.ThreeLinearWithInnerLeftRightTopInvalidConfiguration;
                                Log.ErrorFormat("Not supported door configuration {0}. Missing outer side doors.", doorAutomationConfigurationType);
                            }
                        }
                        else if (availableDoors.Count == 2)
                        {
                            // Same RightOuter test as for three doors. Two doors with RightOuter,
                            // for example, give the outer left/right layout; without it only inner
                            // side doors are assumed.
                            if (doorService.AvailableDoors.Contains(DoorIdentifier.RightOuter))
                            {
                                doorAutomationConfigurationType = DoorAutomationConfigurationType.TwoLinearLeftRight;
                            }
                            else
                            {
                                doorAutomationConfigurationType = DoorAutomationConfigurationType.TwoLinearInnerLeftRightInvalidConfiguration;
                                Log.ErrorFormat("Not supported door configuration {0}. Missing outer side doors and top door.", doorAutomationConfigurationType);
                            }
                        }
                        else if (availableDoors.Count == 1)
                        {
                            // A single door is judged by identity, not count. Flap is supported
                            // and Top is logged as invalid. Any other identifier throws
                            // ArgumentOutOfRangeException, which propagates out of
                            // InitializeConfiguration and leaves _isInitialized false.
                            DoorIdentifier doorIdentifier = doorService.AvailableDoors.ElementAt(0);

                            switch (doorIdentifier)
                            {
                                case DoorIdentifier.Flap:
                                    doorAutomationConfigurationType = DoorAutomationConfigurationType.OneLinearFlap;
                                    break;
                                case DoorIdentifier.Top:
                                    doorAutomationConfigurationType = DoorAutomationConfigurationType.OneLinearTopInvalidConfiguration;
                                    Log.ErrorFormat("Not supported door configuration {0}. Missing side doors.", doorAutomationConfigurationType);
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("doorIdentifier", StringHelper.Format("'{0}' is not supported.", doorIdentifier));
                            }
                        }
                        else
                        {
                            doorAutomationConfigurationType = DoorAutomationConfigurationType.NoDoors;
                        }
                    }
                    break;
                case BridgeType.None:
                case BridgeType.XsTwoRadialDoors:
                    doorAutomationConfigurationType = DoorAutomationConfigurationType.NoDoors;
                    break;
                default:
                    // Guards against bridge types this switch does not list.
                    throw new InvalidOperationException("Unknown bridge type: " + bridgeType);
            }

            return doorAutomationConfigurationType;
        }

        private void ActivateExecutionPart()
        {
            // The command execution handler and the standby service must also implement
            // IDoorAutomationTrigger, or these casts throw.
            IDoorAutomationTrigger commandExecutionHandler = (IDoorAutomationTrigger)_container.GetInstance<ICommandExecutionHandler>();
            ISmartSensService smartSensService = _container.GetInstance<ISmartSensService>();
            IDoorAutomationTrigger standbyService = (IDoorAutomationTrigger)_container.GetInstance<IStandbyService>();
            IDoorAutomationService doorAutomationService = _container.GetInstance<IDoorAutomationService>();
            IReadOnlyDoorAutomationConfiguration readOnlyDoorAutomationConfiguration = _container.GetInstance<IReadOnlyDoorAutomationConfiguration>();

            // The service is activated first, then given its configuration, then its triggers.
            doorAutomationService.Activate();
            doorAutomationService.ActiveConfiguration = readOnlyDoorAutomationConfiguration;
            doorAutomationService.AddTrigger(commandExecutionHandler);
            // Added without a cast, so ISmartSensService itself converts to the trigger parameter
            // type at compile time.
            doorAutomationService.AddTrigger(smartSensService);
            doorAutomationService.AddTrigger(standbyService);

            IWeighingStabilityDetectionDoorService weighingStabilityDetectionDoorService = _container.GetInstance<IWeighingStabilityDetectionDoorService>();
            // The detector is activated before it is added as the last trigger, after the command,
            // SmartSens and standby triggers.
            weighingStabilityDetectionDoorService.Activate();
            doorAutomationService.AddTrigger(weighingStabilityDetectionDoorService);
        }

        private void DeactivateConfigurationPart()
        {
            IModifiableDoorAutomationConfiguration modifiableDoorAutomationConfiguration = _container.GetInstance<IModifiableDoorAutomationConfiguration>();
            modifiableDoorAutomationConfiguration.Deactivate();
        }

        private void DeactivateExecutionPart()
        {
            IDoorAutomationService doorAutomationService;
            // TryGetInstance lets deactivation pass over services that are already gone, for
            // example after Dispose.
            if (_container.TryGetInstance(out doorAutomationService))
            {
                doorAutomationService.Deactivate();
            }

            IWeighingStabilityDetectionDoorService weighingStabilityDetectionDoorService;
            if (_container.TryGetInstance(out weighingStabilityDetectionDoorService))
            {
                weighingStabilityDetectionDoorService.Deactivate();
            }
        }

        /// <summary>
        /// Only the managed path does work. The configuration is torn down first, then the
        /// execution part, and finally this creator's own container entry.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing door automation");
                DisposeConfigurationPart();
                DisposeExecutionPart();
                _container.UnregisterEntry<ICreatorAndActivator>("DoorAutomationCreator");
            }
        }

        private void DisposeConfigurationPart()
        {
            IModifiableDoorAutomationConfiguration modifiableDoorAutomationConfiguration;
            if (_container.TryGetInstance(out modifiableDoorAutomationConfiguration))
            {
                // Registrations are removed before disposal, so later lookups cannot hand out a
                // disposed configuration.
                _container.UnregisterEntries<IModifiableDoorAutomationConfiguration>();
                _container.UnregisterEntry<IReadOnlyDoorAutomationConfiguration>(String.Empty);
                ((IDisposable)modifiableDoorAutomationConfiguration).Dispose();
            }
        }

        private void DisposeExecutionPart()
        {
            IDoorAutomationService doorAutomationService;
            if (_container.TryGetInstance(out doorAutomationService))
            {
                // Same order as for the configuration: unregister first, then dispose.
                _container.UnregisterEntries<IDoorAutomationService>();
                doorAutomationService.Dispose();
            }

            IWeighingStabilityDetectionDoorService weighingStabilityDetectionDoorService;
            if (_container.TryGetInstance(out weighingStabilityDetectionDoorService))
            {
                _container.UnregisterEntries<IWeighingStabilityDetectionDoorService>();
                weighingStabilityDetectionDoorService.Dispose();
            }

            // Also tears down the IDoorService that DoorCreatorAndActivator registers; the
            // instance is disposed only when it implements IDisposable, since the as-cast yields
            // null otherwise.
            IDoorService container;
            if (_container.TryGetInstance(out container))
            {
                _container.UnregisterEntries<IDoorService>();
                (container as IDisposable)
                    .WhenNotNull(d =>
                    {
                        d.Dispose();
                    });
            }
        }
        #endregion
    }
}
