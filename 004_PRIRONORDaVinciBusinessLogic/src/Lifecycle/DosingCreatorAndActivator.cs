/*
 * Builds the dosing services from dependencies resolved out of the IoC container, registers them
 * back into the same container as static instances, and then drives their lifecycle. Create must
 * run before Activate or Deactivate, because those call straight into fields that only Create
 * assigns. The lambdas created in Create read the _dosingService field when they run, not when
 * they are built. Dispose unregisters each service and nulls its field, so repeated calls skip the
 * work already done.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
	/// <summary>
	///   Component creator and activator for the DoseseurServices.Process.
	/// </summary>
	[CreatorDependency(typeof(ISampleChangerService))]
	[CreatorDependency(typeof(IWeighingTaskApplicationFacade))]
	[CreatorRegistration(typeof(ISampleChangerInitializer))]
	[CreatorDependency(typeof(IPeripheralManager))]
	[CreatorDependency(typeof(IPumpService))]
	[CreatorDependency(typeof(IDoorAutomationService))]
	[CreatorDependency(typeof(IWeighingService))]
	[CreatorDependency(typeof(ITimerFactory))]
	[CreatorDependency(typeof(IDateTimeAccess))]
	[CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorDependency(typeof(IResourceManager<IAntistaticService>))]
    [CreatorDependency(typeof(IResourceManager<IStaticDetectionService>))]
	[CreatorDependency(typeof(IDosingModuleService))]
	[CreatorDependency(typeof(ILiquidDosingHeadDataService))]
	[CreatorDependency(typeof(IPowderDosingHeadDataService))]
	[CreatorDependency(typeof(IPowderDosingTestHeadDataService))]
	[CreatorDependency(typeof(IMinWeighTestHeadDataService))]
	[CreatorDependency(typeof(IServiceHeadDataService))]
	[CreatorDependency(typeof(IDosingHeadReserverFactory))]
	[CreatorDependency(typeof(IDosingLiftService))]
	[CreatorDependency(typeof(ILoadcellSettings))]
	[CreatorDependency(typeof(ILockTransactionScopeFactory))]
	[CreatorDependency(typeof(IModulesDosingSettings))]
	[CreatorDependency(typeof(ISystemMessageService))]
	[CreatorDependency(typeof(IStandbyService))]
	[CreatorDependency(typeof(IPermissionService))]
	[CreatorDependency(typeof(IAuditTrailService))]
	[CreatorDependency(typeof(ILocalization))]
	[CreatorDependency(typeof(IPrintService))]
	[CreatorDependency(typeof(IOperationController))]
	[CreatorDependency(typeof(IRfidReaderService))]
	[CreatorDependency(typeof(IGoToHomeProcessFactory))]
	[CreatorDependency(typeof(IAdjustmentStartConditionService))]
	[CreatorRegistration(typeof(IDosingHeadConfigurationService))]
	[CreatorRegistration(typeof(IDosingLiftConfigurationService))]
	[CreatorRegistration(typeof(IDosingValidator))]
	[CreatorRegistration(typeof(IDosingService))]
	[CreatorRegistration(typeof(ISampleChangerControlService))]  // needs to be registered as this is used by manual step
	[CreatorRegistration(typeof(ISampleChangerAdjustmentApplicationFacade))]
	[CreatorRegistration(typeof(IDosingHeadDataPrintService))]
	[CreatorRegistration(typeof(IDosingHeadPurgeService))]
	public class DosingCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
	{
		// One static logger is shared by every instance; it records only the debug markers at the
		// start of Create and Dispose.
		private static readonly ILog Log = LogManager.GetLogger(typeof(DosingCreatorAndActivator));

		// The container is both where dependencies come from and where the created services are
		// registered, so Dispose unregisters from the same container.
		private readonly IocContainer _container;
		// One instance serves as both IDosingService and ISampleChangerControlService. Lambdas in
		// Create read this field, and Dispose sets it to null after disposing it.
		private DosingService _dosingService;
		// Kept so that Activate, Deactivate and Dispose can reach the purge service after Create.
		private DosingHeadPurgeService _dosingHeadPurgeService;
		// Kept so that it can be activated and deactivated; Dispose deactivates it but does not
		// dispose it.
		private SampleChangerInitializer _sampleChangerInitializer;
		// Held only so that Dispose can tell whether registration happened; this class never calls
		// it.
		private DosingHeadDataPrintService _dosingHeadDataPrintService;
		// Held only so that Dispose can tell whether registration happened and release the
		// reference.
		private SampleChangerAdjustmentApplicationFacade _sampleChangerAdjustmentApplicationFacade;
		// Disposed last in Dispose, after the print service that was built on it has been
		// released.
		private DosingHeadConfigurationService _dosingHeadConfigurationService;
		

		// Create needs the container, so it is checked for null at construction rather than at
		// first use.
		public DosingCreatorAndActivator(IocContainer container)
		{
			_container = ParameterHelper.ThrowIfNull(container, "container");
		}

		/// <summary>
		///   Inject dependencies into this instance for PCC.D.
		/// </summary>
		[SuppressMessage(
			"Microsoft.Maintainability",
			"CA1506:AvoidExcessiveClassCoupling",
			Justification = "Is a consequence of this class being a factory.")]
		public void Create()
		{
			// Create resolves every dependency first, then builds the services in dependency
			// order, and registers them only at the end.
			Log.Debug("Creating dosing process factory");

			var dosingLiftService = _container.GetInstance<IDosingLiftService>();
			var pumpService = _container.GetInstance<IPumpService>();
			var sampleChangerService = _container.GetInstance<ISampleChangerService>();
			var powderDosingHeadDataService = _container.GetInstance<IPowderDosingHeadDataService>();
			var powderDosingTestHeadDataService = _container.GetInstance<IPowderDosingTestHeadDataService>();

			var liquidDosingHeadDataService = _container.GetInstance<ILiquidDosingHeadDataService>();
			var minWeighTestHeadDataService = _container.GetInstance<IMinWeighTestHeadDataService>();
			var serviceHeadDataService = _container.GetInstance<IServiceHeadDataService>();
			var lockTransactionScopeFactory = _container.GetInstance<ILockTransactionScopeFactory>();
			var modulesDosingSettings = _container.GetInstance<IModulesDosingSettings>();

			var doorAutomationService = _container.GetInstance<IDoorAutomationService>();
			var systemMessageService = _container.GetInstance<ISystemMessageService>();
			var standbyService = _container.GetInstance<IStandbyService>();
			var auditTrailService = _container.GetInstance<IAuditTrailService>();

			var localization = _container.GetInstance<ILocalization>();
			var dosingProcessBuilderFactory = _container.GetInstance<IDosingProcessBuilderFactory>();
			var goToHomeProcessFactory = _container.GetInstance<IGoToHomeProcessFactory>();
			var printService = _container.GetInstance<IPrintService>();
			var operationController = _container.GetInstance<IOperationController>();
			var weighingTaskApplicationFacade = _container.GetInstance<IWeighingTaskApplicationFacade>();
			var rfidReaderService = _container.GetInstance<IRfidReaderService>();

			var application = _container.GetInstance<IDaVinciApplication>();
			var peripheralManager = _container.GetInstance<IPeripheralManager>();
		    var weighingService = _container.GetInstance<IWeighingService>();
			var dosingModuleService = _container.GetInstance<IDosingModuleService>();

			var adjustmentStartConditionService = _container.GetInstance<IAdjustmentStartConditionService>();

			// Built before the print service, because DosingHeadDataPrintService takes this
			// instance as a constructor argument.
			_dosingHeadConfigurationService = new DosingHeadConfigurationService(
				powderDosingHeadDataService,
				powderDosingTestHeadDataService,
				liquidDosingHeadDataService,
				minWeighTestHeadDataService,
				serviceHeadDataService,
				rfidReaderService,
				lockTransactionScopeFactory,
				modulesDosingSettings,
				auditTrailService,
				localization,
				application,
				dosingModuleService);

			// This instance uses Guid.Empty as its reservation id and is the one registered
			// statically. The facade's factory below builds extra instances with real reservation
			// ids, which are never registered.
			var dosingLiftConfigurationService = new DosingLiftConfigurationService(
				Guid.Empty,
				dosingLiftService,
				doorAutomationService,
				powderDosingHeadDataService,
				liquidDosingHeadDataService,
				serviceHeadDataService,
				goToHomeProcessFactory,
				systemMessageService);


			// Built before the adjustment condition and the facade, because both capture or
			// receive this instance.
			_dosingService = new DosingService(
				dosingProcessBuilderFactory,
				liquidDosingHeadDataService,
				dosingLiftService,
				pumpService,
				sampleChangerService,
				systemMessageService,
				standbyService,
				modulesDosingSettings,
				peripheralManager,
				application);

		    // The predicate is false only when sample changer control is active and the operation
		    // state is not LabX. For example, control active in any other state gives false, and
		    // that case is paired with AdjustmentSuppressed. The lambda reads _dosingService at
		    // evaluation time.
		    adjustmentStartConditionService.AddStartCondition(
                "Sample changer control should not be active",
		        AdjustmentStartResult.AdjustmentSuppressed,
		        () => !_dosingService.IsSampleChangerControlActive || application.OperationState == OperationState.LabX);


		    // The facade gets two factories instead of finished objects. Each call makes a fresh
		    // SampleChangerAdjustmentOperation, or a fresh lift configuration service bound to the
		    // given reservation id.
		    _sampleChangerAdjustmentApplicationFacade = new SampleChangerAdjustmentApplicationFacade(
					rfidReaderService, 
					_dosingService,
					operationController,
					() => new SampleChangerAdjustmentOperation(_dosingService, weighingTaskApplicationFacade),
					dosingLiftReservationId => new DosingLiftConfigurationService(
						dosingLiftReservationId,
						dosingLiftService,
						doorAutomationService,
						powderDosingHeadDataService,
						liquidDosingHeadDataService,
						serviceHeadDataService,
						goToHomeProcessFactory,
						systemMessageService)
			);

			// The validator takes no dependencies and is used here only for registration.
			var dosingValidator = new DosingValidator();
			
			_dosingHeadDataPrintService = new DosingHeadDataPrintService(
				printService,
				_dosingHeadConfigurationService,
				localization);

			// These two are resolved here rather than with the others above, because only the
			// purge service needs them.
			var purgeProcessFactory = _container.GetInstance<IPurgeProcessFactory>();
			var permissionService = _container.GetInstance<IPermissionService>();


			_dosingHeadPurgeService = new DosingHeadPurgeService(
				purgeProcessFactory,
				pumpService,
				liquidDosingHeadDataService,
				permissionService);

			// The initializer receives a delegate instead of a device, so each call sees the
			// currently connected peripherals.
			_sampleChangerInitializer = new SampleChangerInitializer(
				sampleChangerService,
				dosingLiftService,
				weighingService, 
				() =>
				{
					// The peripheral manager is fetched from the container on each call.
					// SingleOrDefault throws if more than one DosingModuleUsb peripheral is
					// connected and returns null if none is.
					var connectedUsbDosingModule = _container.GetInstance<IPeripheralManager>()
						.ConnectedUsbPeripherals.SingleOrDefault(p => p.PeripheralType == PeripheralType.DosingModuleUsb);

					// The as-cast yields null when the peripheral does not implement
					// IUpdateableDevice, so callers must handle null in both cases.
					return connectedUsbDosingModule as IUpdateableDevice;
				});

			// Registration comes after every constructor call, so if any constructor above throws,
			// none of these services is registered.
			_container.RegisterStaticInstance<IDosingHeadConfigurationService>(_dosingHeadConfigurationService);
			_container.RegisterStaticInstance<IDosingLiftConfigurationService>(dosingLiftConfigurationService);
			_container.RegisterStaticInstance<IDosingService>(_dosingService);
			// The same object is registered a second time under the control interface; Dispose
			// unregisters both entries together.
			_container.RegisterStaticInstance<ISampleChangerControlService>(_dosingService);
			_container.RegisterStaticInstance<ISampleChangerAdjustmentApplicationFacade>(_sampleChangerAdjustmentApplicationFacade);
			_container.RegisterStaticInstance<IDosingValidator>(dosingValidator);
			_container.RegisterStaticInstance<IDosingHeadDataPrintService>(_dosingHeadDataPrintService);
			_container.RegisterStaticInstance<IDosingHeadPurgeService>(_dosingHeadPurgeService);
			_container.RegisterStaticInstance<ISampleChangerInitializer>(_sampleChangerInitializer);
		}

		/// <summary>
		///   Activates this instance after it is injected with all its dependencies.
		/// </summary>
		/// <param name="callback"> Async shutdown callback. </param>
		public void Activate(AsyncCallback callback)
		{
			// ReSharper disable ExplicitCallerInfoArgument : It makes sense here.
			ExecuteSyncActivate(Activate, callback);
			// ReSharper restore ExplicitCallerInfoArgument
		}

		// Activation order is dosing service, then purge service, then sample changer initializer.
		// All three fields must be non-null, which only Create guarantees.
		private void Activate()
		{
			_dosingService.Activate();
			_dosingHeadPurgeService.Activate();
			_sampleChangerInitializer.Activate();
		}

		// The order matches activation rather than reversing it. If Create has not run, the first
		// call throws because the fields are null.
		public void Deactivate()
		{
			_dosingService.Deactivate();
			_dosingHeadPurgeService.Deactivate();
			_sampleChangerInitializer.Deactivate();
		}

		#region IDisposable

		// Dispose follows the standard dispose pattern; suppressing finalization means no
		// finalizer runs after an explicit Dispose.
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Each block releases one registration. Services held in fields are checked through the
		// field. The lift configuration service and the validators have no field, so they are
		// looked up with TryGetInstance and unregistered only if present.
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				Log.Debug("Disposing dosing process factory");


				// The print service is only dereferenced and unregistered, not disposed.
				if (_dosingHeadDataPrintService != null)
				{
					_dosingHeadDataPrintService = null;
					_container.UnregisterEntries<IDosingHeadDataPrintService>();
				}

				IDosingLiftConfigurationService dosingLiftConfigurationService;
				if (_container.TryGetInstance(out dosingLiftConfigurationService))
				{
					_container.UnregisterEntries<IDosingLiftConfigurationService>();
				}

				// IDosingHeadDataValidator is never registered by Create, so this entry is removed
				// only if something else put it in the container.
				IDosingHeadDataValidator dosingHeadDataValidator;
				if (_container.TryGetInstance(out dosingHeadDataValidator))
				{
					_container.UnregisterEntries<IDosingHeadDataValidator>();
				}

				IDosingValidator dosingValidator;
				if (_container.TryGetInstance(out dosingValidator))
				{
					_container.UnregisterEntries<IDosingValidator>();
				}

				// Both interfaces that point at the dosing service are unregistered before it is
				// disposed, so the container never hands out a disposed instance.
				if (_dosingService != null)
				{
					_container.UnregisterEntries<IDosingService>();
					_container.UnregisterEntries<ISampleChangerControlService>();
					_dosingService.Dispose();
					_dosingService = null;
				}

				// The purge service is unregistered before it is disposed, so the container never
				// hands out a disposed instance.
				if (_dosingHeadPurgeService != null)
				{
					_container.UnregisterEntries<IDosingHeadPurgeService>();
					_dosingHeadPurgeService.Dispose();
					_dosingHeadPurgeService = null;
				}

				if (_sampleChangerAdjustmentApplicationFacade != null)
				{
					_sampleChangerAdjustmentApplicationFacade = null;
					_container.UnregisterEntries<ISampleChangerAdjustmentApplicationFacade>();
				}

				// The initializer is deactivated here rather than disposed, which stops it even if
				// Deactivate was never called.
				if (_sampleChangerInitializer != null)
				{
					_container.UnregisterEntries<ISampleChangerInitializer>();
					_sampleChangerInitializer.Deactivate();
					_sampleChangerInitializer = null;
				}

				// The configuration service is released last because the print service held a
				// reference to it.
				if (_dosingHeadConfigurationService != null)
				{
					_container.UnregisterEntries<IDosingHeadConfigurationService>();
					_dosingHeadConfigurationService.Dispose();
					_dosingHeadConfigurationService = null;
				}

			}
		}

		#endregion IDisposable
	}
}
