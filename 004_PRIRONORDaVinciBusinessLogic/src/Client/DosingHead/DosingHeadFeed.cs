/*
 * Routes dosing-head attach, detach and tag-data notifications from five event sources into the
 * configuration, dosing, purge, workflow and routine-test services. Activate subscribes one
 * handler per source, and Deactivate removes them again; Dispose also calls Deactivate. On attach,
 * powder, powder-test and liquid heads first go through an asynchronous preparation, whose
 * completion runs the shared OnDosingHeadPrepared path. Service and min-weigh test heads are
 * registered directly. On detach from the dosing module, and on tag-data updates there, the
 * current weighing workflows are updated inside ServiceLock.
 */
using System;
using System.Linq;

using log4net;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Client.DosingHead
{
	/// <summary>
	/// Nothing is received until Activate is called, and the class holds no state of its own beyond
	/// its dependencies and IsLabXModeActive.
	/// </summary>
	public class DosingHeadFeed : IActivatableService, IDisposable
	{
		/// <summary>
		/// Shared by all instances; it writes a debug line for every connection change and a
		/// warning when preparation or test creation fails with a SpectraException.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(DosingHeadFeed));
		/// <summary>
		/// Only the powder, powder-test and liquid sources are also subscribed to TagDataUpdated;
		/// the min-weigh test and service sources deliver connection changes only.
		/// </summary>
		private readonly IDosingHeadDataEventSource _powderDosingHeadDataEventSource;
		private readonly IDosingHeadDataEventSource _powderDosingTestHeadDataEventSource;
		private readonly IDosingHeadDataEventSource _liquidDosingHeadDataEventSource;
		private readonly IDosingHeadDataEventSource _minWeighTestHeadDataEventSource;
		private readonly IDosingHeadDataEventSource _serviceHeadDataEventSource;
		private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
		private readonly IDosingService _dosingService;
		private readonly IWeighingTaskService _weighingTaskService;
		private readonly IRoutineTestService _routineTestService;
		private readonly IPowderDosingTestFactory _powderDosingTestFactory;
		private readonly IStandbyService _standbyService;
		private readonly ISampleChangerAdjustmentApplicationFacade _sampleChangerAdjustmentApplicationFacade;
		private readonly IDosingHeadPurgeService _dosingHeadPurgeService;
		private readonly IServiceModeController _serviceModeController;
		private readonly ILabXDosingHeadDisconnectListener _labXDisconnectListener;

		/// <summary>
		/// Each argument goes through ParameterHelper.ThrowIfNull before being stored, and the
		/// constructor does not subscribe to anything.
		/// </summary>
		public DosingHeadFeed(IDosingHeadDataEventSource powderDosingHeadDataEventSource,
									IDosingHeadDataEventSource powderDosingTestHeadDataEventSource,
									IDosingHeadDataEventSource liquidDosingHeadDataEventSource,
									IDosingHeadDataEventSource minWeighTestHeadDataEventSource,
									IDosingHeadDataEventSource serviceHeadDataEventSource,
									IDosingHeadConfigurationService dosingHeadConfigurationService,
									IDosingService dosingService,
									IWeighingTaskService weighingTaskService,
									IRoutineTestService routineTestService,
									IPowderDosingTestFactory powderDosingTestFactory,
									IStandbyService standbyService,
									ISampleChangerAdjustmentApplicationFacade adjustmentService,
									IDosingHeadPurgeService dosingHeadPurgeService,
									IServiceModeController serviceModeController,
									ILabXDosingHeadDisconnectListener labXDisconnectListener)
		{
			_powderDosingHeadDataEventSource = ParameterHelper.ThrowIfNull(powderDosingHeadDataEventSource, "powderDosingHeadDataEventSource");
			_powderDosingTestHeadDataEventSource = ParameterHelper.ThrowIfNull(powderDosingTestHeadDataEventSource, "powderDosingTestHeadDataEventSource");
			_liquidDosingHeadDataEventSource = ParameterHelper.ThrowIfNull(liquidDosingHeadDataEventSource, "liquidDosingHeadDataEventSource");
			_minWeighTestHeadDataEventSource = ParameterHelper.ThrowIfNull(minWeighTestHeadDataEventSource, "minWeighTestHeadDataEventSource");
			_serviceHeadDataEventSource = ParameterHelper.ThrowIfNull(serviceHeadDataEventSource, "serviceHeadDataEventSource");
			_dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
			_dosingService = ParameterHelper.ThrowIfNull(dosingService, "dosingService");
			_weighingTaskService = ParameterHelper.ThrowIfNull(weighingTaskService, "weighingTaskService");
			_routineTestService = ParameterHelper.ThrowIfNull(routineTestService, "routineTestService");
			_powderDosingTestFactory = ParameterHelper.ThrowIfNull(powderDosingTestFactory, "powderDosingTestFactory");
			_standbyService = ParameterHelper.ThrowIfNull(standbyService, "standbyService");
			// The constructor parameter is named adjustmentService, and that name is also the one
			// passed to the null check.
			_sampleChangerAdjustmentApplicationFacade = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
			_dosingHeadPurgeService = ParameterHelper.ThrowIfNull(dosingHeadPurgeService, "dosingHeadPurgeService");
			_serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
			_labXDisconnectListener = ParameterHelper.ThrowIfNull(labXDisconnectListener, "labXDisconnectListener");
		}

		/// <summary>
		/// Read by IsPowderDosingTestAllowed and by the service-head handler; while true, no powder
		/// dosing test is queued on attach and no position adjustment is requested for a service
		/// head.
		/// </summary>
		public bool IsLabXModeActive { get; set; }

		/// <summary>
		/// Calling Activate twice without Deactivate in between adds the TagDataUpdated handler
		/// twice, so each update would be processed twice.
		/// </summary>
		public void Activate()
		{
			_powderDosingHeadDataEventSource.SubscribeForDosingHeadConnectionStateChangedNotifications(HandlePowderDosingHeadConnectionStateChangedNotifications);
			// All three tag-data subscriptions use the same handler, which tells heads apart by
			// the type and location in the event args.
			_powderDosingHeadDataEventSource.TagDataUpdated += OnDosingHeadDataEventSourceTagDataUpdated;

			_powderDosingTestHeadDataEventSource.SubscribeForDosingHeadConnectionStateChangedNotifications(HandlePowderDosingTestHeadDataConnectionStateChangedNotifications);
			_powderDosingTestHeadDataEventSource.TagDataUpdated += OnDosingHeadDataEventSourceTagDataUpdated;
			
			_liquidDosingHeadDataEventSource.SubscribeForDosingHeadConnectionStateChangedNotifications(HandleLiquidDosingHeadDataConnectionStateChangedNotifications);
			_liquidDosingHeadDataEventSource.TagDataUpdated += OnDosingHeadDataEventSourceTagDataUpdated;
			
			_minWeighTestHeadDataEventSource.SubscribeForDosingHeadConnectionStateChangedNotifications(HandleMinWeighTestHeadConnectionStateChangedNotifications);
			
			_serviceHeadDataEventSource.SubscribeForDosingHeadConnectionStateChangedNotifications(HandleServiceHeadDataConnectionStateChangedNotifications);
		}

		/// <summary>
		/// Removal works because the same method groups on the same instance are passed, so the
		/// delegates compare equal to the ones added in Activate.
		/// </summary>
		public void Deactivate()
		{
			_powderDosingHeadDataEventSource.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandlePowderDosingHeadConnectionStateChangedNotifications);
			_powderDosingHeadDataEventSource.TagDataUpdated -= OnDosingHeadDataEventSourceTagDataUpdated;
			
			_powderDosingTestHeadDataEventSource.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandlePowderDosingTestHeadDataConnectionStateChangedNotifications);
			_powderDosingTestHeadDataEventSource.TagDataUpdated -= OnDosingHeadDataEventSourceTagDataUpdated;
			
			_liquidDosingHeadDataEventSource.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandleLiquidDosingHeadDataConnectionStateChangedNotifications);
			_liquidDosingHeadDataEventSource.TagDataUpdated -= OnDosingHeadDataEventSourceTagDataUpdated;
			
			_minWeighTestHeadDataEventSource.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandleMinWeighTestHeadConnectionStateChangedNotifications);
			
			_serviceHeadDataEventSource.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandleServiceHeadDataConnectionStateChangedNotifications);
		}

		/// <summary>
		/// A non-null HeadType means a head was attached and a null one means it was removed. Both
		/// branches read location.Value, so Location must be set; a null Location makes
		/// Nullable.Value throw InvalidOperationException.
		/// </summary>
		private void HandlePowderDosingHeadConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotification notification)
		{
			Guid dosingHeadId = notification.HeadId;
			DosingHeadType? headType = notification.HeadType;
			DosingHeadLocation? location = notification.Location;

			Log.DebugFormat("Powder dosing head state changed (id: '{0}', type: '{1}', location: '{2}')", dosingHeadId, headType, location);

			if (headType != null)
			{
				// OnDosingHeadPrepared runs only when preparation completes, and it always passes
				// Powder as the type rather than the notification's HeadType; cancellation is
				// ignored.
				_dosingHeadConfigurationService.PrepareAttachedPowderHead(dosingHeadId,
					location,
					initializationResult => initializationResult.Handle(
						completed => OnDosingHeadPrepared(dosingHeadId, DosingHeadType.Powder, location.Value, notification.WasAlreadyConnected),
						canceled => { },
						faulted => {
							// Rethrowing lets the catch filter by type: a SpectraException is only
							// logged, while any other exception escapes the callback.
							try
							{
								faulted.RethrowException();
							}
							catch (SpectraException)
							{
								Log.Warn("Powder dosing head preparation has failed (HandlePowderDosingHeadConnectionStateChangedNotifications).", faulted.Exception);
							}
						}));
			}
			else
			{
				// The head is removed from configuration and LabX is told before any
				// dosing-module-specific cleanup runs.
				_dosingHeadConfigurationService.HandleDosingHeadRemoved(dosingHeadId, location.Value);
				_labXDisconnectListener.DosingHeadDisconnect();

				if (location == DosingHeadLocation.DosingModule)
				{
					// Null is passed where the attach path passes the prepared head type.
					_dosingService.ValidateHardwareSetupForDosingHead(null);

					// Every place in this class that touches the current workflows takes the same
					// ServiceLock, so attach, detach and tag-data handling never change them at
					// the same time.
					using (new LockScope(ServiceLock.Instance))
					{
						// Only a dosing item workflow has a chosen head to clear; any other kind
						// of current workflow is left alone.
						var dosingTask = _weighingTaskService.CurrentItemWorkflow as IDosingWeighingItemWorkflow;

						if (dosingTask != null)
						{
							dosingTask.InvalidateChosenDosingHead();
						}

						// Unlike the item workflow call, the sample changer workflow is given the
						// id of the removed head.
						_weighingTaskService.CurrentSampleChangerWorkflow.WhenNotNull(workflow => workflow.InvalidateChosenDosingHead(dosingHeadId));
					}
				}
			}
		}

		/// <summary>
		/// Differs from the powder handler on removal: LabX is not notified, the sample changer
		/// workflow is not touched, and a module removal also aborts the powder dosing test.
		/// </summary>
		private void HandlePowderDosingTestHeadDataConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotification notification)
		{
			var dosingHeadId = notification.HeadId;
			var headType = notification.HeadType;
			var location = notification.Location;

			Log.DebugFormat("Powder test head state changed (id: '{0}', type: '{1}', location: '{2}')", dosingHeadId, headType, location);

			if (headType != null)
			{
				_dosingHeadConfigurationService.PrepareAttachedPowderTestHead(dosingHeadId,
					location,
					preparationResult => preparationResult.Handle(
						completedResult => OnDosingHeadPrepared(dosingHeadId, DosingHeadType.PowderTest, location.Value, notification.WasAlreadyConnected),
						canceled => { },
						faultedResult => {
							try
							{
								faultedResult.RethrowException();
							}
							catch (SpectraException)
							{
								Log.Warn("Powder test head preparation has failed (HandlePowderDosingTestHeadDataConnectionStateChangedNotifications).", faultedResult.Exception);
							}
						}));
			}
			else
			{
				_dosingHeadConfigurationService.HandleDosingHeadRemoved(dosingHeadId, location.Value);

				if (location == DosingHeadLocation.DosingModule)
				{
					_dosingService.ValidateHardwareSetupForDosingHead(null);

					using (new LockScope(ServiceLock.Instance))
					{
						var dosingTask = _weighingTaskService.CurrentItemWorkflow as IDosingWeighingItemWorkflow;

						if (dosingTask != null)
						{
							dosingTask.InvalidateChosenDosingHead();
						}
					}

					// Runs after the lock has been released.
					_routineTestService.AbortPowderDosingTestDueToHeadRemove();
				}
			}
		}

		/// <summary>
		/// Shared completion path for powder, powder-test and liquid heads. Every head is
		/// registered, but only a head on the dosing module is validated, selected in the
		/// workflows, purged if it is liquid, and, for powder-test heads, may get a dosing test
		/// queued. Heads at other locations are only registered.
		/// </summary>
		private void OnDosingHeadPrepared(Guid dosingHeadId, DosingHeadType dosingHeadType, DosingHeadLocation dosingHeadLocation, bool wasAlreadyConnected)
		{
			_dosingHeadConfigurationService.HandleDosingHeadAdded(dosingHeadId, dosingHeadType, dosingHeadLocation);

			if (dosingHeadLocation == DosingHeadLocation.DosingModule)
			{
				_dosingService.ValidateHardwareSetupForDosingHead(dosingHeadType);

				if (dosingHeadType == DosingHeadType.Liquid)
				{
					_dosingHeadPurgeService.HandleDosingHeadConnectedOnDosingModule(dosingHeadId);
				}

				using (new LockScope(ServiceLock.Instance))
				{
					var task = _weighingTaskService.CurrentItemWorkflow as IDosingWeighingItemWorkflow;

					if (task != null)
					{
						task.ChooseDosingHead(dosingHeadType, dosingHeadId);
						// The third argument is true only for a head that was not already
						// connected; the tag-data handler always passes false.
						task.ReadDosingHeadData(dosingHeadType, dosingHeadId, !wasAlreadyConnected);
					}

					_weighingTaskService.CurrentSampleChangerWorkflow.WhenNotNull(workflow => workflow.ChooseDosingHead(dosingHeadType, dosingHeadId, !wasAlreadyConnected));
					
					// CurrentTask is checked separately from CurrentItemWorkflow, and only liquid
					// heads notify it.
					var dosingTask = _weighingTaskService.CurrentTask as IDosingTask;

					if (dosingTask != null && dosingHeadType == DosingHeadType.Liquid)
					{
						dosingTask.HandleDosingHeadConnectedOnDosingModule();
					}
				}

				// Test creation runs outside the lock and is asynchronous; the created test is
				// queued only on completion, and a SpectraException failure is only logged.
				if (dosingHeadType == DosingHeadType.PowderTest && IsPowderDosingTestAllowed())
				{
					_powderDosingTestFactory.CreatePowderDosingTestAsync(dosingHeadId,
						onPowderDosingTestCreated => onPowderDosingTestCreated.HandleWithNotCompleted(
							completedResult =>
								_routineTestService.QueueTest(completedResult.Result),
							faultedResult => {
								try
								{
									faultedResult.RethrowException();
								}
								catch (SpectraException)
								{
									Log.Warn("Powder dosing test creation has failed (OnDosingHeadPrepared).", faultedResult.Exception);
								}
							}));
				}
			}
		}

		/// <summary>
		/// Returns false as soon as any blocking condition holds: a powder dosing test already
		/// queued or executing, standby active, LabX mode on, or IsLarsConnected. For example, with
		/// an empty queue, a different test type executing, no standby, LabX off and nothing
		/// connected, the method returns true.
		/// </summary>
		private bool IsPowderDosingTestAllowed()
		{
			bool isPowderDosingTestAlreadyQueued = _routineTestService.QueuedTests.OfType<PowderDosingTest>().Any();

			if (isPowderDosingTestAlreadyQueued)
			{
				return false;
			}

			BaseRoutineTest currentlyExecutingTest = _routineTestService.ExecutingTest;

			if (currentlyExecutingTest is PowderDosingTest)
			{
				return false;
			}

			if (_standbyService.IsStandbyActive)
			{
				return false;
			}

			if (IsLabXModeActive)
			{
				return false;
			}

			if (_serviceModeController.IsLarsConnected)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Same flow as the powder handler with Liquid as the prepared type, plus purge-service
		/// notifications on dosing-module attach and detach.
		/// </summary>
		private void HandleLiquidDosingHeadDataConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotification notification)
		{
			Guid dosingHeadId = notification.HeadId;
			DosingHeadType? headType = notification.HeadType;
			DosingHeadLocation? location = notification.Location;

			Log.DebugFormat("Liquid dosing head state changed (id: '{0}', type: '{1}', location: '{2}')", dosingHeadId, headType, location);

			if (headType != null)
			{
				_dosingHeadConfigurationService.PrepareAttachedLiquidHead(dosingHeadId,
					location,
					initializationResult => initializationResult.Handle(
						completed => OnDosingHeadPrepared(dosingHeadId, DosingHeadType.Liquid, location.Value, notification.WasAlreadyConnected),
						canceled => { },
						faulted => {
							try
							{
								faulted.RethrowException();
							}
							catch (SpectraException)
							{
								Log.Warn("Liquid dosing head preparation has failed (HandleLiquidDosingHeadDataConnectionStateChangedNotifications).", faulted.Exception);
							}
						}));
			}
			else
			{
				_dosingHeadConfigurationService.HandleDosingHeadRemoved(dosingHeadId, location.Value);
				_labXDisconnectListener.DosingHeadDisconnect();

				if (location == DosingHeadLocation.DosingModule)
				{
					_dosingService.ValidateHardwareSetupForDosingHead(null);
					// The purge service is told after hardware validation and before the workflows
					// clear their chosen head.
					_dosingHeadPurgeService.HandleDosingHeadDisconnectedFromDosingModule();

					using (new LockScope(ServiceLock.Instance))
					{
						var dosingTask = _weighingTaskService.CurrentItemWorkflow as IDosingWeighingItemWorkflow;

						if (dosingTask != null)
						{
							dosingTask.InvalidateChosenDosingHead();
						}

						_weighingTaskService.CurrentSampleChangerWorkflow.WhenNotNull(workflow => workflow.InvalidateChosenDosingHead(dosingHeadId));
					}
				}
			}
		}

		/// <summary>
		/// Service heads skip preparation and are registered directly as Service. On removal, only
		/// the configuration is updated and no workflow is touched.
		/// </summary>
		private void HandleServiceHeadDataConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotification notification)
		{
			Guid dosingHeadId = notification.HeadId;
			DosingHeadType? headType = notification.HeadType;
			DosingHeadLocation? location = notification.Location;

			Log.DebugFormat("Service head state changed (id: '{0}', type: '{1}', location: '{2}')", dosingHeadId, headType, location);

			if (headType != null)
			{
				_dosingHeadConfigurationService.HandleDosingHeadAdded(dosingHeadId, DosingHeadType.Service, location.Value);

				// A position adjustment is requested only when the head is on the dosing module
				// and LabX mode is off.
				if (location == DosingHeadLocation.DosingModule && !IsLabXModeActive)
				{
					_sampleChangerAdjustmentApplicationFacade.NotifyPositionAdjustmentStartRequest(SampleChangerAdjustmentInitiator.ServiceHead, null);
				}
			}
			else
			{
				_dosingHeadConfigurationService.HandleDosingHeadRemoved(dosingHeadId, location.Value);
			}
		}

		/// <summary>
		/// Min-weigh test heads only register or unregister with the configuration service; no
		/// workflow, validation or test logic runs for them.
		/// </summary>
		private void HandleMinWeighTestHeadConnectionStateChangedNotifications(DosingHeadConnectionStateChangedNotification notification)
		{
			Guid dosingHeadId = notification.HeadId;
			DosingHeadType? headType = notification.HeadType;
			DosingHeadLocation? location = notification.Location;

			Log.DebugFormat("MinWeigh test head state changed (id: '{0}', type: '{1}', location: '{2}')", dosingHeadId, headType, location);

			if (headType != null)
			{
				_dosingHeadConfigurationService.HandleDosingHeadAdded(dosingHeadId, DosingHeadType.MinWeighTest, location.Value);
			}
			else
			{
				_dosingHeadConfigurationService.HandleDosingHeadRemoved(dosingHeadId, location.Value);
			}
		}

		/// <summary>
		/// A missing HeadType throws inside the event raise, before the location is checked. Any
		/// location other than DosingModule, including null, is ignored; for example, a null
		/// Location compares unequal to DosingModule and returns at once.
		/// </summary>
		private void OnDosingHeadDataEventSourceTagDataUpdated(object sender, TagDataUpdatedEventArgs e)
		{
			DosingHeadType? headType = e.HeadType;

			if (headType == null)
			{
				throw new InvalidOperationException("HeadType not set");
			}

			DosingHeadLocation? location = e.Location;

			if (location != DosingHeadLocation.DosingModule)
			{
				return;
			}

			Guid dosingHeadId = e.HeadId;
			DosingHeadType dosingHeadType = e.HeadType.Value;

			using (new LockScope(ServiceLock.Instance))
			{
				var task = _weighingTaskService.CurrentItemWorkflow as IDosingWeighingItemWorkflow;

				if (task != null)
				{
					// False is passed here, while the attach path passes true for a newly
					// connected head.
					task.ReadDosingHeadData(dosingHeadType, dosingHeadId, false);
				}

				_weighingTaskService.CurrentSampleChangerWorkflow.WhenNotNull(workflow => workflow.HandleDosingHeadDataUpdatedOnDosingModule(dosingHeadType, dosingHeadId));
			}
		}


		/// <summary>
		/// Disposing unsubscribes every handler through Deactivate, so no notifications reach the
		/// services afterwards.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// With dispose false, nothing is done.
		/// </summary>
		private void Dispose(bool dispose)
		{
			if (dispose)
			{
				Deactivate();
			}
		}
	}
}
