/*
 * Builds, activates, deactivates and tears down the business logic services by driving a fixed
 * list of creator objects that all share one IoC container. The constructor fixes two orders:
 * _creators, which Create walks forward and Dispose walks in reverse; and _activators, a checked
 * subset that ActivateBusinessLogicServices hands to CreatorAndActivatorBase.ActivateAll and that
 * Deactivate walks in reverse. Most work is queued on the injected worker while the calling thread
 * blocks on a ManualResetEvent for at most 60 seconds and only logs a warning on timeout.
 * ActivateDlc and the activation methods fetch services from the container by type and name, so
 * those services must already be registered when they run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Actuation;
using PRIRONOR.DaVinci.BusinessLogic.ApplicationManagement;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.DataAccess.DatabaseAccess;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.ErrorManagement;
using PRIRONOR.DaVinci.BusinessLogic.FileServerServices;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.Common;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.KeyEventHandler;
using PRIRONOR.DaVinci.BusinessLogic.LabX;
using PRIRONOR.DaVinci.BusinessLogic.LabXInterface;
using PRIRONOR.DaVinci.BusinessLogic.Licensing;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Tolerance;
using PRIRONOR.DaVinci.BusinessLogic.RemoteWeighingServices;
using PRIRONOR.DaVinci.BusinessLogic.ResetServices;
using PRIRONOR.DaVinci.BusinessLogic.Security;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SysAuthentificationService;
using PRIRONOR.DaVinci.BusinessLogic.SystemConfigurationServices;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessageServices;
using PRIRONOR.DaVinci.BusinessLogic.SystemMonitoring;
using PRIRONOR.DaVinci.BusinessLogic.UsbServices;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.WebServices;
using PRIRONOR.DaVinci.BusinessLogic.Weighing.WeighingMethodInfrastructure;
using PRIRONOR.DaVinci.Communication.MtSics.Base.CommunicationInterface;
using PRIRONOR.DaVinci.Database.Systemlog;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.DosingHeadData;
using PRIRONOR.DaVinci.Devices.DosingRootController;
using PRIRONOR.DaVinci.Devices.EngDevice;
using PRIRONOR.DaVinci.Devices.Fridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Magnet;
using PRIRONOR.DaVinci.Devices.MainBoard;
using PRIRONOR.DaVinci.Devices.PowerLimitation;
using PRIRONOR.DaVinci.Devices.Rfid;
using PRIRONOR.DaVinci.Devices.SemDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using PRIRONOR.DaVinci.BusinessLogic.Pumping;
using PRIRONOR.DaVinci.BusinessLogic.Titration;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemoryServices;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.PeripheralManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
	/// <summary>
	/// Central composition point: every business logic creator is instantiated here, so the class
	/// couples to many namespaces and the coupling warning is suppressed.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class DaVinciBusinessLogicCreatorAndActivator : IDaVinciBusinessLogicCreatorAndActivator, ICreator
	{
		/// <summary>
		/// Shared container handed to every creator; the services they build are later fetched from
		/// it by interface and by name.
		/// </summary>
		private readonly IocContainer _container;
		/// <summary>
		/// Worker on which Create, Deactivate, ActivateDlc, Dispose and the start of
		/// ActivateBusinessLogicServices run their work.
		/// </summary>
		private readonly IWorker _worker;
		/// <summary>
		/// Every creator, in creation order; Dispose walks this list backwards so later creators
		/// are torn down before the ones they were built after.
		/// </summary>
		private readonly IEnumerable<ICreator> _creators;
		/// <summary>
		/// Activators in activation order, built from activatorTypes; entries are the same objects
		/// held in _creators.
		/// </summary>
		private readonly IEnumerable<ICreatorAndActivator> _activators;
		/// <summary>
		/// Shared by Deactivate, ActivateDlc and Dispose; each resets it before queuing work so
		/// that a Set left over from an earlier call does not end the new wait at once.
		/// </summary>
		private readonly ManualResetEvent _waitHandle = new ManualResetEvent(false);
		/// <summary>
		/// Stays null unless BeginTestStatusLight ran with a DLC configured;
		/// FinishActivateBusinessLogicServices waits on it only when it is set.
		/// </summary>
		private ManualResetEvent _statusLightTestDone;
		/// <summary>
		/// Created only by ActivateDlc; Dispose disposes it when present.
		/// </summary>
		private DaVinciStateMachine _stateMachine;

		/// <summary>
		/// Builds both ordered lists and rejects inconsistent registrations with ArgumentException
		/// before any creator does work.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public DaVinciBusinessLogicCreatorAndActivator(IocContainer container, IWorker worker)
		{
			// Each creator gets _container, so the container must be assigned before the array
			// below is built.
			_container = ParameterHelper.ThrowIfNull(container, "container");
			_worker = ParameterHelper.ThrowIfNull(worker, "worker");
			_creators = new ICreator[]
			{
				new AuthenticationServiceCreatorAndActivator(_container),
				new PermissionServiceCreatorAndActivator(_container),
				new LocalizationManagerCreator(_container),
				new BlUtilitiesCreatorAndActivator(_container, GetType().Name),
				new LicenseManagerCreator(_container),
				new SecurityInfrastructureCreator(_container),
				new PrintServiceCreator(_container),
				new FileServerServicesCreator(_container),
				new DatabaseAccessLayersCreator(_container),
				new ResetServiceCreator(_container),
				new DiagnosticsServiceCreatorAndActivator(_container),
				new OperationControllerCreator(_container),
				new AuditTrailServiceCreator(_container),
				new KeyEventHandlerServiceCreator(_container),
				new DlcDeviceCreatorAndActivator(_container),
				new BridgeInfoCreator(_container),
				new TerminalResourceCreatorAndActivator(_container),
				new StatusLightCreatorAndActivator(_container),
				new DateTimeServiceCreatorAndActivator(_container),
				new DeviceStateResourceAccessCreatorAndActivator(_container),
				new BridgeCreatorAndActivator(_container),
				new BluetoothAdapterCreatorAndActivator(_container),
				new PeripheralManagerCreatorAndActivator(_container),
				new DevicesCreatorAndActivator(_container),
				new DosingResourceAccessCreatorAndActivator(_container),
				new McpResourceAccessCreatorAndActivator(_container),
				new DoorCreatorAndActivator(_container),
				new SystemMessageServiceCreatorAndActivator(_container),
				new SystemMonitorCreatorAndActivator(_container),
				new DaVinciApplicationCreatorAndActivator(_container),
				new AntistaticServiceCreatorAndActivator(_container),
				new LicenseMonitorCreatorAndActivator(_container),
				new LevelingMonitorCreatorAndActivator(_container),
				new AlibiMemoryServiceCreatorAndActivator(_container),
				new NetworkServiceCreatorAndActivator(_container),
				new CommandExecutionHandlerCreator(_container),
				new DoorAutomationCreatorAndActivator(_container),
				new PumpServiceCreatorAndActivator(_container),
				new RfidCreatorAndActivator(_container),
				new DeviceLogResourceAccessCreatorAndActivator(_container),
				new ServiceServicesCreatorAndActivator(_container),
				new FunctionalTestServiceCreator(_container),
				new DeviceServicesCreatorAndActivator(_container),
				new EngineeringResourceAccessCreatorAndActivator(_container),
				new EngineeringDeviceResourceAccessCreatorAndActivator(_container),
				new DosingHeadDataServicesCreatorAndActivator(_container),
				new WeighingDisplayServiceCreatorAndActivator(_container),
				new TestWeightServiceCreator(_container),
				new QualityStateServiceCreatorAndActivator(_container),
				new AdjustmentServiceCreatorAndActivator(_container),
				new ToleranceProfileServiceCreatorAndActivator(_container),
				new WeighingServiceCreatorAndActivator(_container),
				new EnvironmentAwarenessCreatorAndActivator(_container),
				new InactivityServiceCreatorAndActivator(_container),
				new TitrationRfidCreator(_container),
				new DosingEngineCreatorAndActivator(_container),
				new SystemConfigurationCreatorAndActivator(_container),
				new RoutineTestServiceCreatorAndActivator(_container),
				new WeighingMethodInfrastructureCreatorAndActivator(_container),
				new DosingCreatorAndActivator(_container),
				new BarcodeScannerServiceCreator(_container),
				new UsbServicesCreatorAndActivator(_container),
				new LabXServerCreatorAndActivator(_container),
				new ExporterCreator(_container),
				new RemoteWeighingServiceCreator(_container),
				new SystemIntegrationCreatorAndActivator(_container),
				new WebServiceHostCreatorAndActivator(_container),
				new CommunicationServicesCreatorAndActivator(_container),
				new FirmwareUpdateServiceCreatorAndActivator(_container),
				new PeripheralManagementServiceCreatorAndActivator(_container),
				new HardKeyLedDisplayServiceCreatorAndActivator(_container),
				new RfidFeedCreatorAndActivator(_container),
			};

			// Runs before the lookup is built, because the Dictionary.Add below would throw a bare
			// duplicate-key error on a repeated creator type.
			ValidateCreatorRegistration();

			// Order of activation. It is separate from creation order; for example,
			// PeripheralManager is created after StatusLight but activated before it.
			var activatorTypes = new[]
			{
				typeof(AuthenticationServiceCreatorAndActivator),
				typeof(PermissionServiceCreatorAndActivator),
				typeof(BlUtilitiesCreatorAndActivator),
				typeof(PeripheralManagerCreatorAndActivator),
				typeof(TerminalResourceCreatorAndActivator),
				typeof(SystemMessageServiceCreatorAndActivator),
				typeof(BridgeCreatorAndActivator),
				typeof(NetworkServiceCreatorAndActivator),
				typeof(DevicesCreatorAndActivator),
				typeof(BluetoothAdapterCreatorAndActivator),
				typeof(DiagnosticsServiceCreatorAndActivator),
				typeof(DosingResourceAccessCreatorAndActivator),
				typeof(McpResourceAccessCreatorAndActivator),
				typeof(DoorCreatorAndActivator),
				typeof(DoorAutomationCreatorAndActivator),
				typeof(DeviceLogResourceAccessCreatorAndActivator),
				typeof(DeviceStateResourceAccessCreatorAndActivator),
				typeof(DeviceServicesCreatorAndActivator),
				typeof(EngineeringResourceAccessCreatorAndActivator),
				typeof(EngineeringDeviceResourceAccessCreatorAndActivator),
				typeof(DateTimeServiceCreatorAndActivator),
				typeof(SystemMonitorCreatorAndActivator),
				typeof(ServiceServicesCreatorAndActivator),
				typeof(AdjustmentServiceCreatorAndActivator),
				typeof(RoutineTestServiceCreatorAndActivator),
				typeof(ToleranceProfileServiceCreatorAndActivator),
				typeof(LicenseMonitorCreatorAndActivator),
				typeof(WeighingDisplayServiceCreatorAndActivator),
				typeof(QualityStateServiceCreatorAndActivator),
				typeof(WeighingServiceCreatorAndActivator),
				typeof(LevelingMonitorCreatorAndActivator),
				typeof(CommunicationServicesCreatorAndActivator),
				typeof(PumpServiceCreatorAndActivator),
				typeof(RfidCreatorAndActivator),
				typeof(DosingHeadDataServicesCreatorAndActivator),
				typeof(AntistaticServiceCreatorAndActivator),
				typeof(StatusLightCreatorAndActivator),
				typeof(EnvironmentAwarenessCreatorAndActivator),
				typeof(DosingEngineCreatorAndActivator),
				typeof(SystemConfigurationCreatorAndActivator),
				typeof(WeighingMethodInfrastructureCreatorAndActivator),
				typeof(DosingCreatorAndActivator),
				typeof(RfidFeedCreatorAndActivator),
				typeof(InactivityServiceCreatorAndActivator),
				typeof(SystemIntegrationCreatorAndActivator),
				typeof(WebServiceHostCreatorAndActivator),
				typeof(DaVinciApplicationCreatorAndActivator),
				typeof(FirmwareUpdateServiceCreatorAndActivator),
				typeof(PeripheralManagementServiceCreatorAndActivator),
				typeof(HardKeyLedDisplayServiceCreatorAndActivator),
				typeof(AlibiMemoryServiceCreatorAndActivator)
			};

			// Guarantees every type here appears once and maps to a created activator, so the
			// dictionary lookup below cannot miss.
			ValidateActivatorRegistration(activatorTypes);

			// Keyed by concrete type; plain creators that are not ICreatorAndActivator are stored
			// as null, and no activator type can resolve to them after validation.
			var activatorLookup = new Dictionary<Type, ICreatorAndActivator>();
			foreach (ICreator creator in _creators)
			{
				activatorLookup.Add(creator.GetType(), creator as ICreatorAndActivator);
			}

			// Replaces each type with its created instance, keeping activatorTypes order; ToArray
			// materialises it once so later enumerations return the same objects.
			_activators = activatorTypes.Select(activatorType => activatorLookup[activatorType]).ToArray();
		}

		/// <summary>
		/// Groups creators by concrete type and reports every type that occurs more than once,
		/// sorted by full name so the message is stable.
		/// </summary>
		private void ValidateCreatorRegistration()
		{
			var creatorTypesRegisteredMultipleTimes = _creators
				.GroupBy(x => x.GetType())
				.Where(x => x.Count() > 1)
				.Select(x => x.Key)
				.OrderBy(x => x.FullName)
				.ToArray();

			if (creatorTypesRegisteredMultipleTimes.Any())
			{
				throw new ArgumentException(
					string.Format(
						CultureInfo.InvariantCulture,
						"Creator type(s) {0} is/are registered multiple times. Make sure only one item per type is listed under _creators.",
						string.Join(", ", creatorTypesRegisteredMultipleTimes.Select(x => x.FullName).ToArray())));
			}
		}

		/// <summary>
		/// Checks three rules: activatorTypes has no duplicates, every created activator is listed
		/// there, and every listed type was created as an activator.
		/// </summary>
		private void ValidateActivatorRegistration(Type[] activatorTypes)
		{
			var activatorTypesRegisteredMultipleTimes = activatorTypes
				.GroupBy(x => x)
				.Where(x => x.Count() > 1)
				.Select(x => x.Key)
				.OrderBy(x => x.FullName)
				.ToArray();

			if (activatorTypesRegisteredMultipleTimes.Any())
			{
				throw new ArgumentException(
					string.Format(
						CultureInfo.InvariantCulture,
						"Activator type(s) {0} is/are registered multiple times. Make sure only one item per type is listed under _activatorTypes.",
						string.Join(", ", activatorTypesRegisteredMultipleTimes.Select(x => x.FullName).ToArray())));
			}

			// DlcDevice, LabXServer and UsbServices activators are created but left out of the
			// activation list; the Dlc one is activated separately in ActivateDlc, fetched from
			// the container by name.
			var creatorActivatorTypes = _creators.OfType<ICreatorAndActivator>()
			                                     .Select(_ => _.GetType()).Except(new
				                                     []
			                                     {
				                                     typeof(DlcDeviceCreatorAndActivator),
				                                     typeof(LabXServerCreatorAndActivator),
				                                     typeof(UsbServicesCreatorAndActivator),
			                                     }).ToArray();
			// Catches an activator added to _creators but forgotten in activatorTypes, which would
			// otherwise never be activated.
			var activatorTypesNotListedInActivatingActivators = creatorActivatorTypes.Except(activatorTypes)
				.ToArray();
			if (activatorTypesNotListedInActivatingActivators.Any())
			{
				throw new ArgumentException(
					string.Format(
						CultureInfo.InvariantCulture,
						"Created activator type(s) {0} is/are not listed under _activatorTypes.",
						string.Join(", ",
						            activatorTypesNotListedInActivatingActivators
							            .Select(_ => _.FullName).ToArray())));
			}

			// Catches a listed type that was never created, or one of the three excluded types;
			// either would make the constructor's lookup fail.
			var activatingActivatorTypesNotListedUnderCreators = activatorTypes.Except(creatorActivatorTypes).ToArray();
			if (activatingActivatorTypesNotListedUnderCreators.Any())
			{
				throw new ArgumentException(
					string.Format(
						CultureInfo.InvariantCulture,
						"Activator type(s) {0} is/are not listed under creators.",
						string.Join(", ",
						            activatingActivatorTypesNotListedUnderCreators
							            .Select(_ => _.FullName).ToArray())));
			}
		}

		/// <summary>
		/// Runs every creator's Create on the worker in list order and blocks the caller until they
		/// finish or 60 seconds pass.
		/// </summary>
		public void Create()
		{
			Log.Info("Creating business logic services");

			// The handle is disposed only once the worker has signalled it; on timeout the worker
			// may still call Set later, so it is left to the garbage collector.
			var waitHandle = new ManualResetEvent(false);
			{
				// All creators run sequentially in one queued task, so a creator may rely on
				// anything built by earlier entries in _creators.
				_worker.DoTask(() =>
				{
					foreach (var creator in _creators)
					{
						creator.Create();
					}

					waitHandle.Set();
				});

				// Registers this object while the worker may still be creating services, so the
				// registration does not wait for them.
				_container.RegisterStaticInstance(this as IDaVinciBusinessLogicCreatorAndActivator);

				// After a timeout Create returns anyway and creation may still be running on the
				// worker.
				var isConcurrentWorkloadCompleted = waitHandle.WaitOne(60000, false);
				if (!isConcurrentWorkloadCompleted)
				{
					Log.Warn("Creating business has not been completed within 60 seconds.");
				}
				else
				{
					waitHandle.Dispose();
				}
			}
		}

		/// <summary>
		/// Standard dispose pattern; there is no finalizer here, so Dispose(false) is never reached
		/// from this class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///   Deactivates the business logic.
		/// </summary>
		public void Deactivate()
		{
			Log.Info("Deactivating business logic services");
			// Reset first so the wait below is satisfied only by this task's Set.
			_waitHandle.Reset();

			_worker.DoTask(delegate
			{
				// Reverse of activation order, so a service is deactivated before those activated
				// ahead of it.
				foreach (var activator in _activators.Reverse())
				{
					activator.Deactivate();
					Log.InfoFormat("Deactivated {0}", activator.GetType().Name);
				}

				_waitHandle.Set();
			});

			// Returns after 60 seconds even if deactivation is still running, and then logs
			// completion regardless.
			var isConcurrentWorkloadCompleted = _waitHandle.WaitOne(60000, false);
			if (!isConcurrentWorkloadCompleted)
			{
				Log.Warn("Deactivating business has not been completed within 60 seconds.");
			}

			Log.Info("Deactivated business logic services");
		}

		/// <summary>
		///   Starts the business logic enough that also DLC device is connected.
		/// </summary>
		/// <remarks>
		///   Since when the application is used
		///   for normal purposes,
		///   the UI is already running on another worker thread
		///   when this method is called,
		///   we need a sort of a callback mechanism
		///   to signalize when the starting has
		///   completed
		///   in order to move on and e.g. to
		///   close the splash screen.
		/// </remarks>
		public void ActivateDlc()
		{
			Log.Info("Activating Dlc");
			// Reset so that only one of the Set calls in the task below ends the caller's wait.
			_waitHandle.Reset();
			_worker.DoTask(() =>
			{
				// The cast requires the registered IDaVinciApplication to be the concrete
				// DaVinciApplication; anything else raises InvalidCastException on the worker.
				var daVinciApplicationObject = (DaVinciApplication)_container.GetInstance<IDaVinciApplication>();
				var dlcDeviceActivator = _container.GetInstance<ICreatorAndActivator>("DlcDeviceCreator");
				var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
				var environmentalAwareComponents = _container.CollectInstances<IEnvironmentAware>();
				// The state machine is built on both branches, so Dispose can release it even when
				// the firmware update path skips Start.
				_stateMachine = new DaVinciStateMachine(_container, daVinciApplicationObject,
				                                        this, dlcDevice, environmentalAwareComponents,
				                                        _worker);

				// if it is firmware update for DLC, skip complete application here! 
				if (FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback)
				{
					// First run after a firmware install or rollback: the operation state is set
					// and the caller is released without starting the state machine or the DLC
					// device.
					daVinciApplicationObject.SetOperationState(OperationState.FirmwareUpdateFirstRun);

					Log.Info("OperationState = FirmwareUpdateFirstRun");
					_waitHandle.Set();
				}
				else
				{
					_stateMachine.Start();

					// Every outcome of the DLC activation releases the waiting caller.
					dlcDeviceActivator.Activate(delegate(AsyncResult result)
					{
						result.Handle(completedResult => { _waitHandle.Set(); }, canceledResult =>
						{
							// The handle is set before throwing so the caller is released at once
							// instead of waiting out the 60 seconds.
							Log.Error("dlcDeviceActivator.Activate canceled.");
							_waitHandle.Set();
							throw new InvalidOperationException("dlcDeviceActivator canceled.");
						}, faultedResult =>
						{
							// Same order as the cancel case: log, release the caller, then rethrow
							// the original exception.
							Log.Error("dlcDeviceActivator.Activate failed.", faultedResult.Exception);
							_waitHandle.Set();
							faultedResult.RethrowException();
						});
					});
				}
			});

			// The caller is blocked here for up to 60 seconds while the state machine start and
			// DLC activation run on the worker.
			var isConcurrentWorkloadCompleted = _waitHandle.WaitOne(60000, false);
			if (!isConcurrentWorkloadCompleted)
			{
				Log.Warn("Activating Dlc has not been completed within 60 seconds.");
			}
		}

		/// <summary>
		///   Activates the business logic services.
		/// </summary>
		/// <remarks>
		///   Since when the application is used for normal purposes, the UI is already running
		///   on another worker thread when this method is called, we need a sort of
		///   a callback mechanism to signalize when the starting has completed in order to
		///   move on and e.g. to close the splash screen.
		/// </remarks>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void ActivateBusinessLogicServices(AsyncCallback callback)
		{
			// Returns immediately; completion, cancellation or failure is reported only through
			// callback.
			_worker.DoTask(delegate
			{
				try
				{
					Log.Info("Activating business logic services");

					// The status light test runs on this separate worker so it can proceed while
					// the activators run on BusinessWorker.
					var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");

					BeginTestStatusLight(blockableBusinessWorker);

					// Completed results continue to the finishing steps; every other result is
					// passed unchanged to the caller's callback, so the final notification is
					// skipped.
					AsyncCallback activatorCallback = delegate(AsyncResult asyncResult)
					{
						asyncResult.HandleWithNotCompleted(
							(AsyncResult completedResult) => { FinishActivateBusinessLogicServices(callback); },
							(AsyncResult notCompletedResult) => callback(asyncResult));
					};

					// Passes a copy of _activators in activation order; the DLC, LabX and USB
					// activators are not part of it.
					CreatorAndActivatorBase.ActivateAll(activatorCallback,
					                                    _container.GetInstance<IWorker>("BusinessWorker"),
					                                    _activators.ToArray());
				}
				catch (Exception e)
				{
					// Covers failures while setting up the activation, such as a missing named
					// worker; they are turned into a faulted result instead of being lost on the
					// worker.
					Log.Error("Unhandled exception in ActivateBusinessLogicServices().", e);
					AsyncResult.NotifyFaulted(callback, e);
				}
			});
		}

		/// <summary>
		/// Runs once all activators have completed, and ends with the single completed notification
		/// the caller receives on success.
		/// </summary>
		private void FinishActivateBusinessLogicServices(AsyncCallback callback)
		{
			if (_statusLightTestDone != null)
			{
				const int waitTime = 60000;
				// The return value is ignored, so after 60 seconds the method continues even if
				// the light test has not finished.
				_statusLightTestDone.WaitOne(waitTime);
			}

			var dlcDevice = _container.GetInstance<ISerialRpcDevice>("DlcDevice");
			// Tolerance monitoring and the loadcell step are skipped while the DLC device is
			// disabled.
			if (dlcDevice.Disabled == false)
			{
				_container.GetInstance<IToleranceProfileMonitor>().Start();
				// ReadyForFact should be also called for firmware update.
				// If loadcell is set to legal for trade, there will be a loadcell zero setting which takes some time during calibration after setup workflow.
				if (_container.GetInstance<ILoadcellSettings>().OperatingMode == PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingMode.LegalForTrade)
				{
					// Called only in LegalForTrade operating mode; in other modes the loadcell is
					// left as it is.
					_container.GetInstance<ILoadcell>().ReadyForFact();
				}
			}

			var terminalSpeaker = _container.GetInstance<ITerminalSpeaker>();
			// Applies the stored sound volume to the speaker after activation.
			terminalSpeaker.Volume = SystemSettings.Balance.SoundVolume;

			// we have to tell our listener that the main activation is completed:
			AsyncResult.NotifyCompleted(callback);
		}

		/// <summary>
		/// Without a configured DLC it returns early and leaves _statusLightTestDone unchanged, so
		/// no wait happens later.
		/// </summary>
		public void BeginTestStatusLight(IWorker worker)
		{
			if (SystemSettings.Devices.DlcConfigured == false)
			{
				return;
			}
			Log.Info("Running StatusLight test sequence");

			// A new event is created on each call, replacing any earlier one held in the field.
			_statusLightTestDone = new ManualResetEvent(false);

			// The lambda reads the field when it runs, so it signals whichever event the field
			// holds at that moment.
			Action statusLightWorkload = () =>
				{
					var dlcLedController = _container.GetInstance<IStatusLightController>();
					dlcLedController.RunTestSequence();
					_statusLightTestDone.Set();
				};

			// Queued on the given worker, so this method returns before the test sequence runs.
			worker.DoTask(statusLightWorkload);
		}

		/// <summary>
		/// These handles are released through DisposeHelper rather than direct Dispose calls, so
		/// the analyzer's check is suppressed for both.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_statusLightTestDone")]
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitHandle")]
		private void Dispose(bool disposing)
		{
			// Nothing to release on the finalizer path; all cleanup uses managed objects.
			if (!disposing)
			{
				return;
			}

			Log.Info("Disposing DaVinci business logic");

			// Reset so the wait below ends only when the disposal task sets the handle.
			_waitHandle.Reset();
			_worker.DoTask(delegate
			{
				// Unregisters this object first, before the creators are disposed in reverse
				// creation order.
				_container.UnregisterEntries<IDaVinciBusinessLogicCreatorAndActivator>();

				foreach (var creator in _creators.Reverse())
				{
					Log.InfoFormat("Disposing {0}.", creator.GetType().Name);
					creator.Dispose();
				}

				_waitHandle.Set();
			});

			// After a timeout the remaining steps run while creators may still be disposing on the
			// worker.
			var isConcurrentWorkloadCompleted = _waitHandle.WaitOne(60000, false);
			if (!isConcurrentWorkloadCompleted)
			{
				Log.Warn("Disposing business has not been completed within 60 seconds.");
			}
			// Null when ActivateDlc never ran.
			if (_stateMachine != null)
			{
				_stateMachine.Dispose();
			}

			if (_statusLightTestDone != null)
			{
				// The field is cleared after disposal so a repeated Dispose call skips it.
				DisposeHelper.Dispose(_statusLightTestDone);
				_statusLightTestDone = null;
			}

			// Disposed last because the disposal task above signals it.
			DisposeHelper.Dispose(_waitHandle);
		}

		/// <summary>
		/// Activates only the six services needed to talk to the loadcell: the first entries of the
		/// activation list without PeripheralManager, in the same relative order. The callback goes
		/// straight to ActivateAll with no finishing step.
		/// </summary>
		public void ActivateServicesForLoadcellCommunication(AsyncCallback callback)
		{
			// First throws if a type is missing, but the constructor's validation ensures all six
			// are present.
			CreatorAndActivatorBase.ActivateAll(callback,
			                                    _container.GetInstance<IWorker>("BusinessWorker"),
			                                    _activators
				                                    .First(a => a is AuthenticationServiceCreatorAndActivator),
			                                    _activators
				                                    .First(a => a is PermissionServiceCreatorAndActivator),
			                                    _activators
				                                    .First(a => a is BlUtilitiesCreatorAndActivator),
			                                    _activators
				                                    .First(a => a is TerminalResourceCreatorAndActivator),
			                                    _activators
				                                    .First(a => a is SystemMessageServiceCreatorAndActivator),
			                                    _activators
				                                    .First(a => a is BridgeCreatorAndActivator)
				);
		}

		/// <summary>
		/// One logger per class, shared by all instances.
		/// </summary>
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DaVinciBusinessLogicCreatorAndActivator));
	}
}
