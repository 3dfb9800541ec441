using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Logging;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using Status = PRIRONOR.DaVinci.Devices.Door.Generated.Status;
using StatusLightColor = PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates.StatusLightColor;
using DaysOfWeek = PRIRONOR.DaVinci.Base.SchedulingWeekdays;

#pragma warning disable 1591

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
	/// <summary>
	/// Implements the MidL version of the ILabXDataService RPC server-side interface.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class LabXDataServiceServer: BaseLabXServiceServer, ILabXDataServiceServer
	{
		/// <summary>
		/// Declares the max amount of entries that may be contained in an AdjustmentHistoryTransfer,
		/// in order to not exceed the length limit of the ArrayIO ( 256 - headerSize) in combination
		/// with Sics partitioning.
		/// </summary>
		private const int MaxAdjustmentHistoryEntriesPerTransfer = 100;

		private readonly IInstanceProvider _instanceProvider;
		private readonly ILoadcell _loadcell;
		private readonly ILoadcellSettings _loadcellSettings;
		private readonly ILabXIntegrationService _labXIntegrationService;
		private readonly IToleranceProfileService _toleranceProfileService;
		private readonly IDaVinciWeighingService _daVinciWeighingService;
		private readonly IAdjustmentService _adjustmentService;
		private readonly ITestWeightService _testWeightService;
		private readonly IRoutineTestService _routineTestService;
		private readonly ISmartSensService _smartSens;
		private readonly IDoorService _doorService;
		private readonly PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater.IProductSoftwareInfo _softwareInfo;
		private readonly IBridgeInfo _bridgeInfo;
		private readonly ILevelingMonitor _levelingMonitor;
		private bool _inclinometerEventsRegistered;

		private readonly IAuditTrailService _auditTrail;
		private readonly LabXSystemStateSender _systemStateSender;
		private readonly ILabXDataNotifier _dataNotifier;
		private readonly IAlibiMemoryService _alibiMemory;
		private readonly IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
		private readonly LabXDoorServiceProxy _doorServiceProxy;
		private readonly ILabXContextWriter _contextWriter;
		private readonly ISampleChangerService _sampleChangerService;
		private readonly IDeviceConfigurationService _deviceConfigurationService;

		/// <summary>
		/// Dispose status
		/// </summary>
		private volatile bool _disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="LabXDataServiceServer"/> class.
		/// </summary>
		/// <param name="instanceProvider">The instance provider.</param>
		/// <param name="contextWriter">The context reader.</param>
		/// <param name="doorServiceProxy"></param>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public LabXDataServiceServer(IInstanceProvider instanceProvider, ILabXContextWriter contextWriter, LabXDoorServiceProxy doorServiceProxy)
		{
			_instanceProvider = ParameterHelper.ThrowIfNull(instanceProvider, "instanceProvider");
			_contextWriter = ParameterHelper.ThrowIfNull(contextWriter, "contextReader");
			_doorServiceProxy = ParameterHelper.ThrowIfNull(doorServiceProxy, "doorServiceProxy");

			_loadcellSettings = _instanceProvider.GetInstance<ILoadcellSettings>();
			_labXIntegrationService = _instanceProvider.GetInstance<ILabXIntegrationService>();

			_loadcell = _instanceProvider.GetInstance<ILoadcell>();
			_toleranceProfileService = _instanceProvider.GetInstance<IToleranceProfileService>();
			_smartSens = _instanceProvider.GetInstance<ISmartSensService>();
			_doorService = _instanceProvider.GetInstance<IDoorService>();
			_softwareInfo = _instanceProvider.GetInstance<PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater.IProductSoftwareInfo>();
			_bridgeInfo = _instanceProvider.GetInstance<IBridgeInfo>();
			_levelingMonitor = _instanceProvider.GetInstance<ILevelingMonitor>();
			_daVinciWeighingService = _instanceProvider.GetInstance<IDaVinciWeighingService>();
			_adjustmentService = _instanceProvider.GetInstance<IAdjustmentService>();
			_testWeightService = _instanceProvider.GetInstance<ITestWeightService>();
			_routineTestService = _instanceProvider.GetInstance<IRoutineTestService>();
			_auditTrail = _instanceProvider.GetInstance<IAuditTrailService>();
			_dataNotifier = _instanceProvider.GetInstance<ILabXDataNotifier>();
			_alibiMemory = _instanceProvider.GetInstance<IAlibiMemoryService>();
			_staticDetectionServiceResourceManager = _instanceProvider.GetInstance<IResourceManager<IStaticDetectionService>>();
			_sampleChangerService = _instanceProvider.GetInstance<ISampleChangerService>();
			_deviceConfigurationService = _instanceProvider.GetInstance<IDeviceConfigurationService>();

			// The business worker is handed to whichever door handler is created below.
			var businessWorker = instanceProvider.GetInstance<IWorker>(ThreadWorkerName.Business.ToString());
			_systemStateSender = new LabXSystemStateSender(instanceProvider);

			// if there is exactly one available door and that one is the windshield => radial windshield
			if (_doorService.AvailableDoors.Count() == 1 && _doorService.AvailableDoors.All(identifier => identifier == DoorIdentifier.Windshield))
			{
				_doorServiceProxy.Ref = new LabXRadialDoorService(_doorService, _dataNotifier, _instanceProvider.GetInstance<ILabXDoorAutomationConfigurationController>(), businessWorker);
			}
			else if (_doorService.AvailableDoors.Any())
			{
				_doorServiceProxy.Ref = new LabXLinearDoorService(_doorService, _dataNotifier, _instanceProvider.GetInstance<ILabXDoorAutomationConfigurationController>(), businessWorker);
			}
			else
			{
				_doorServiceProxy.Ref = new LabXNoDoorService(_doorService, _dataNotifier, _instanceProvider.GetInstance<ILabXDoorAutomationConfigurationController>(), businessWorker);
			}

			// Ref is assigned on every branch above, so Activate always has a handler to call.
			_doorServiceProxy.Ref.Activate();

			// The subscription only reacts to later changes, so the registration is also evaluated
			// once here for the leveling mode in effect at startup.
			SystemSettings.Balance.PropertyChanged += SystemSettingsBalanceOnPropertyChanged;
			UpdateLevelingNotificationRegistration();
		}

		/// <summary>
		/// Gets the balance properties.
		/// </summary>
		/// <returns></returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public GetBalancePropertiesReply GetBalanceProperties()
		{
			var reply = new GetBalancePropertiesReply();

			InvokeWithLog("GetBalanceProperties", null, () =>
			{
				// A new BalanceProperties is built for every call, so each reply reflects the
				// services' state at the time of the request. The static detection service is used
				// through its read-only resource.
				var staticDetectionService = _staticDetectionServiceResourceManager.ReadOnlyResource;
				var balanceProperties = new BalanceProperties(_loadcell, 
																											_loadcellSettings, 
																											_daVinciWeighingService, 
																											_smartSens, 
																											_doorService, 
																											_adjustmentService, 
																											_softwareInfo,
																											_bridgeInfo,
																											_alibiMemory,
																											staticDetectionService,
																											_sampleChangerService,
																											_deviceConfigurationService);

				// get status info
				reply.CurrentStatusInfo = balanceProperties.GetStatusInfo();
				reply.BalanceCapabilities = balanceProperties.GetCapabilities();
				reply.BalanceInfo = balanceProperties.GetInfo();
				reply.MaintenanceData = balanceProperties.GetMaintenanceData();
				reply.WeighingRanges = balanceProperties.GetWeighingRanges();
				reply.DosingModuleInfo = balanceProperties.GetDosingModuleInfo();
			});

			return reply;
		}

		/// <summary>
		/// Gets the display unit currently used on the balance user interface.
		/// </summary>
		/// <returns></returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public GetDisplayUnitReply GetDisplayUnit()
		{
			var processor = new LabXDataGetDisplayUnitProcessor(_contextWriter);
			processor.Initialize(null, _instanceProvider);
			processor.Execute();
			return processor.GetResult();
		}

		/// <summary>
		/// Sets the display unit used on the balance user interface.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetDisplayUnit(SetDisplayUnitRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			// The update check and the write run under the shared ServiceLock. The state checked
			// in CheckDataUpdateAllowed therefore cannot be changed by another locked update
			// between the check and the write.
			using (new LockScope(ServiceLock.Instance))
			{
				CheckDataUpdateAllowed();

				// The processor receives the tolerance profile that is current at this moment,
				// while the lock is held.
				var processor = new LabXDataSetDisplayUnitProcessor(_labXIntegrationService, _loadcellSettings, _daVinciWeighingService.CurrentToleranceProfile, _contextWriter);
				processor.Initialize(parameters, _instanceProvider);
				processor.Execute();
			}
		}

		/// <summary>
		/// Reads the test definitions from the DaVinci system.
		/// </summary>
		/// <returns>The request reply containing the test definitions</returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public ReadTestDefinitionsReply ReadTestDefinitions()
		{
			ReadTestDefinitionsReply reply = null;

			InvokeWithLog(
				"ReadTestDefinitions",
				null,
				() =>
				{
					var processor = new LabXDataTestDefinitionsProcessor(_routineTestService);
					reply = processor.ReadTestDefinitions();
				});

			return reply;
		}

		/// <summary>
		/// Reads the tolerance profiles from DaVinci system.
		/// </summary>
		/// <returns>The request reply containing the tolerance profiles.</returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public ReadToleranceProfilesReply ReadToleranceProfiles()
		{
			ReadToleranceProfilesReply reply = null;

			InvokeWithLog(
				"ReadToleranceProfiles",
				null,
				() =>
				{
					var processor = new LabXDataReadToleranceProfilesProcessor(_toleranceProfileService, _loadcellSettings);

					processor.Initialize(null, _instanceProvider);
					processor.Execute();
					reply = processor.GetResult();
				});

			return reply;
		}

		/// <summary>
		/// Set new weighing parameters.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetWeightingParameters(SetWeighingParameterRequest parameters)
		{
			throw new InstrumentNotImplementedException();
		}

		/// <summary>
		/// The status light colors in the midl differ from the internal status light colors.
		/// Therefor they need to be converted.
		/// </summary>
		/// <param name="color">Color from MIDL.</param>
		/// <returns>Color internally used by the status light.</returns>
		private static StatusLightColor ConvertToColor(PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor color)
		{
			switch (color)
			{
				case PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor.Orange:
					return StatusLightColor.Yellow;
				case PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor.Red:
					return StatusLightColor.Red;
				case PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor.Green:
					return StatusLightColor.Green;
				case PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor.Blue:
					return StatusLightColor.Blue;
				case PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor.Off:
					return StatusLightColor.Black;
				default:
					throw new ArgumentOutOfRangeException("color");
			}
		}

		/// <summary>
		/// Checks if data update is allowed by evaluating the state of certain services and throws wiht LabXInvalidOperation exception.
		/// </summary>
		private void CheckDataUpdateAllowed()
		{
			// Every adjustment results in an additional configuration profile version.
			// For a later reload of the keys, we need the association between keys and the according profiles.
			// However that preconditions an atomic profile transfer in strict sequence.
			// Because of that, all adjustment data transfer shall be locked before and while LabX indicates and handles an
			// adjustment.
			if (_adjustmentService.IsExecuting)
			{
				Log.Error("Data update not allowed while adjustment is running.");
				throw new InstrumentInvalidOperationException();
			}

			if (_routineTestService.ExecutingTest != null)
			{
				Log.Error("Data update not allowed while a routine test is running.");
				throw new InstrumentInvalidOperationException();
			}
		}

		/// <summary>
		/// Determines the balance level state
		/// </summary>
		/// <returns>The inclinometer state of the balance.</returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public GetInclinometerStateReply GetInclinometerState()
		{
			GetInclinometerStateReply reply = null;

			InvokeWithLog(
				"GetInclinometerStateReply",
				null,
				() =>
				{
					reply = new GetInclinometerStateReply {State = GetInclinometerStateFromLevelingMonitor()};
				});

			return reply;
		}

		/// <summary>
		/// Function to get the current inclinometer state derived from the leveling monitor.
		/// </summary>
		/// <returns>The inclinometer state.</returns>
		private InclinometerState GetInclinometerStateFromLevelingMonitor()
		{
			// Mapping: leveling available and in level gives Inactive, available but not in level
			// gives Warning, and leveling not available gives Error regardless of BalanceInLevel.
			if (_levelingMonitor.IsLevelingAvailable && _levelingMonitor.BalanceInLevel)
			{
				return InclinometerState.Inactive;
			}

			if (_levelingMonitor.IsLevelingAvailable && !_levelingMonitor.BalanceInLevel)
			{
				return InclinometerState.Warning;
			}

			return InclinometerState.Error;
		}

		/// <summary>
		/// sends the status light notification
		/// </summary>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SendSystemState()
		{
			InvokeWithLog(
				"SendSystemState",
				null,
				() =>
				{
					// Sends the current system state as a notification, not as the return value of
					// this call.
					_systemStateSender.NotifySystemState();
				});
		}

		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SendProposedStatusLight()
		{
			InvokeWithLog(
				"SendProposedStatusLight",
				null,
				() =>
				{
					// The proposer is fetched on each call, and StartNotifying is invoked on every
					// request.
					ILabXStatusLightProposer proposer = _instanceProvider.GetInstance<ILabXStatusLightProposer>();
					proposer.StartNotifying();
				});
		}

		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void GetAdjustmentHistory()
		{
			InvokeWithLog(
				"GetAdjustmentHistory",
				null,
				() =>
				{
					IWorker worker = _instanceProvider.GetInstance<IWorker>(ThreadWorkerName.Output.ToString());

					// The history is built and sent on the Output worker, so this RPC returns
					// before any chunk is sent. Results reach the caller only through the
					// GetAdjustmentHistory notifications, never through a return value.
					worker.DoTask(() =>
					{
						try
						{
							var configuration = new DataFilterConfiguration();
							// MinValue to MaxValue puts no bound on dates, so the whole adjustment
							// history is returned.
							configuration.DefineDateFilter(DateTime.MinValue, DateTime.MaxValue);

							var adjustmentHistory = _adjustmentService.FilterHistory(configuration).ToList();

							var labXAdjustmentHistory = new List<AdjustmentHistoryEntry>();

							foreach (var adjustmentHistoryEntry in adjustmentHistory)
							{
								// according to the transfer semantic, requests from RPC
								// always do create a new id (empty guid)
								labXAdjustmentHistory.Add(adjustmentHistoryEntry.ToAdjustmentHistoryEntry(_testWeightService, Guid.Empty));
							}

							var listIndex = 0;

							// Sends the history in chunks of
							// MaxAdjustmentHistoryEntriesPerTransfer, numbered by ListIndex from
							// 0, with IsLast set only on the final chunk. For example, 250 entries
							// go out as 100 (index 0), 100 (index 1) and 50 (index 2, last).
							// Exactly 100 entries skip the loop and go out as one last chunk, and
							// an empty history still sends one empty chunk with index 0 and IsLast
							// true, so the receiver always gets a terminating answer.
							while (labXAdjustmentHistory.Count > MaxAdjustmentHistoryEntriesPerTransfer)
							{
								var batch = labXAdjustmentHistory.GetRange(0, MaxAdjustmentHistoryEntriesPerTransfer);
								SendHistoryEntries(batch, listIndex++, false);
								labXAdjustmentHistory.RemoveRange(0, MaxAdjustmentHistoryEntriesPerTransfer);
							}

							// take the remaining entries
							SendHistoryEntries(labXAdjustmentHistory, listIndex, true);
						}
						catch (SpectraException exc)
						{
							Log.Error("'GetAdjustmentHistory' failed => Reconnecting LabX.", exc);
							_instanceProvider.GetInstance<ILabXServerConnection>().Reconnect();
						}
						catch (Exception exc)
						{
							Log.Error("'GetAdjustmentHistory' failed.", exc);
							throw;
						}
					});
				});
		}

		private void SendHistoryEntries(List<AdjustmentHistoryEntry> historyEntries, int index, bool last)
		{
			var answer = new GetAdjustmentHistoryAnswer
			{
				AdjustmentHistory = historyEntries.ToArray(),
				ListIndex = index,
				IsLast = last
			};

			_dataNotifier.SendOnGetAdjustmentHistoryNotification(answer);
		}

		/// <summary>
		/// Reads adjustment definition.
		/// </summary>
		/// <returns>The request reply containing the adjustment definition</returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public ReadAdjustmentDefinitionReply ReadAdjustmentDefinition()
		{
			var reply = new ReadAdjustmentDefinitionReply();

			InvokeWithLog(
				"ReadAdjustmentDefinition",
				null,
				() =>
				{
					var adjustmentConfiguration = _adjustmentService.RetrieveAdjustmentDefinition();

					reply.AdjustmentDefinition = new AdjustmentDefinition();
					// ExternalId becomes the definition Id and ModificationId its VersionId, so
					// the VersionId changes whenever the adjustment configuration gets a new
					// ModificationId.
					reply.AdjustmentDefinition.Id = adjustmentConfiguration.ExternalId.ToRpcGuid();
					reply.AdjustmentDefinition.VersionId = adjustmentConfiguration.ModificationId.ToRpcGuid();
					reply.AdjustmentDefinition.AdjustmentType = LabXValueConverter.ToAdjustmentType(adjustmentConfiguration.AdjustmentType);
					reply.AdjustmentDefinition.IsAutomaticPrintEnabled = adjustmentConfiguration.ShouldPrintToStrip;
					reply.AdjustmentDefinition.AsFoundTest = adjustmentConfiguration.AsFoundTest;
					reply.AdjustmentDefinition.AsLeftTest = adjustmentConfiguration.AsLeftActive;
					reply.AdjustmentDefinition.WarningLimit = adjustmentConfiguration.WarnLimit.ToRpcDecimal();
					reply.AdjustmentDefinition.ControlLimit = adjustmentConfiguration.ErrorLimit.ToRpcDecimal();
					reply.AdjustmentDefinition.BlockBalanceOnError = adjustmentConfiguration.BlockOnError;
					reply.AdjustmentDefinition.StartAfterLeveling = adjustmentConfiguration.StartAfterLeveling;
					reply.AdjustmentDefinition.StartAfterTemperatureChange = adjustmentConfiguration.StartAfterTemperatureChange;
					reply.AdjustmentDefinition.IsScheduleActive = adjustmentConfiguration.HasStartTime;
					// Each weekday flag tests its own bit of Weekdays. For example, Weekdays =
					// Monday | Friday sets only ExecuteOnMonday and ExecuteOnFriday.
					reply.AdjustmentDefinition.Schedule = new AdjustmentSchedule
					{
						StartTimes = LabXValueConverter.ToRpcStartTimes(adjustmentConfiguration.StartTimes),
						ExecuteOnMonday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Monday) != 0),
						ExecuteOnTuesday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Tuesday) != 0),
						ExecuteOnWednesday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Wednesday) != 0),
						ExecuteOnThursday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Thursday) != 0),
						ExecuteOnFriday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Friday) != 0),
						ExecuteOnSaturday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Saturday) != 0),
						ExecuteOnSunday = ((adjustmentConfiguration.Weekdays & DaysOfWeek.Sunday) != 0)
					};
				});

			return reply;
		}

		/// <summary>
		/// Systems the settings balance on property changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void SystemSettingsBalanceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			var property = propertyChangedEventArgs.PropertyName;

			// if property name is empty, name of property was not passed to eventargs - poll everything
			// if property name is what we are concerned about, poll as well
			if (!string.IsNullOrEmpty(property) && !property.Equals("LevelingWarning"))
			{
				return;
			}

			UpdateLevelingNotificationRegistration();
		}

		/// <summary>
		/// Updates registration for inclinometer notification.
		/// </summary>
		private void UpdateLevelingNotificationRegistration()
		{
			// the detection if daVinci reacts on peripheral level warning directly or not is 
			// externalized into an extension, due to possibly changes in future versions
			var levelingMode = SystemSettings.Balance.GetLevelingWarningMode();
			if (levelingMode == LevelingWarningMode.ForcedLeveling
				|| levelingMode == LevelingWarningMode.OptionalLeveling)
			{
				// The flag keeps this from subscribing twice or resending the initial state when
				// the balance settings raise PropertyChanged repeatedly while leveling stays
				// enabled.
				if (!_inclinometerEventsRegistered)
				{
					// set initial value which is not polled through event registration
					_dataNotifier.SendOnInclinometerStateChanged(new OnInclinometerStateChangedNotification
					{
						State = GetInclinometerStateFromLevelingMonitor()
					});

					_levelingMonitor.PropertyChanged += InclinometerOnPropertyChanged;
					_inclinometerEventsRegistered = true;
				}
			}
			else if (_inclinometerEventsRegistered)
			{
				_levelingMonitor.PropertyChanged -= InclinometerOnPropertyChanged;
				_inclinometerEventsRegistered = false;
			}
		}

		/// <summary>
		/// Inclinometer on property changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void InclinometerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			var property = propertyChangedEventArgs.PropertyName;

			// if property name is empty, name of property was not passed to eventargs - poll everything
			// if property name is what we are concerned about, poll as well
			if (!string.IsNullOrEmpty(property) && !property.Equals("BalanceInLevel") && !property.Equals("IsLevelingAvailable"))
			{
				return;
			}

			_dataNotifier.SendOnInclinometerStateChanged(new OnInclinometerStateChangedNotification
			{
				State = GetInclinometerStateFromLevelingMonitor()
			});
		}

		/// <summary>
		/// Gets the current monitoring data.
		/// </summary>
		/// <returns></returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public GetMonitoringControlDataReply GetMonitoringControlData()
		{
			var reply = new GetMonitoringControlDataReply {MonitoringControlData = new MonitoringSettings()};

			InvokeWithLog(
				"GetMonitoringControlData",
				null,
				() =>
				{
					// set leveling warning mode
					reply.MonitoringControlData.LevellingWarningMode = SystemSettings.Balance.GetLevelingWarningMode().ToLevellingWarningMode();

					// set remaining monitoring data
					reply.MonitoringControlData.ServiceReminderActive = SystemSettings.Service.ServiceReminderEnabled;
					reply.MonitoringControlData.ServiceAdvanceNoticeDays = SystemSettings.Service.ServiceReminderLeadTime;
					reply.MonitoringControlData.CalibrationReminderActive = SystemSettings.QualityManagement.CalibrationReminderEnabled;
					reply.MonitoringControlData.CalibrationAdvanceNoticeDays = SystemSettings.QualityManagement.CalibrationReminderLeadTime;
					reply.MonitoringControlData.BlocksWhenCalibrationExpires = SystemSettings.QualityManagement.CalibrationBlockingEnabled;
					reply.MonitoringControlData.DaysBeforeBlocking = SystemSettings.QualityManagement.CalibrationBlockingDeadline;

					// if current monitor setting differs from cached, create new version and store in cache
					if (SystemSettings.QualityManagement.LabXMonitoringSettingsHash != reply.MonitoringControlData.GetSettingsHash())
					{
						SystemSettings.QualityManagement.LabXMonitoringSettingsHash = reply.MonitoringControlData.GetSettingsHash();
						SystemSettings.QualityManagement.LabXMonitoringSettingsVersionId = System.Guid.NewGuid();
					}

					// set reply version id
					reply.MonitoringControlData.VersionId = SystemSettings.QualityManagement.LabXMonitoringSettingsVersionId.ToRpcGuid();
				});

			return reply;
		}

		/// <summary>
		/// Gets the state of the all draft shields.
		/// </summary>
		/// <returns></returns>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public GetDraftShieldStateReply GetDraftShieldState()
		{
			GetDraftShieldStateReply reply = null;

			InvokeWithLog<GetDraftShieldStateReply>(
				"GetDraftShieldState",
				null,
				() => reply = _doorServiceProxy.Ref.GetDraftShieldState());

			return reply;
		}

		/// <summary>
		/// Updates the existing test definition.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void CreateOrUpdateTestDefinition(CreateOrUpdateTestDefinitionRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			if (parameters.Definition == null)
			{
				Log.Error("Test definition in CreateOrUpdateTestDefinitionRequest is null");
				throw new InstrumentArgumentException();
			}

			// Both Id and VersionId must be present. A definition missing either one is rejected
			// before the routine test service is touched.
			if (parameters.Definition.Id == null || parameters.Definition.VersionId == null)
			{
				Log.Error("Id or VersionId of test definition in CreateOrUpdateTestDefinitionRequest is null.");
				throw new InstrumentArgumentException();
			}

			var processor = new LabXDataTestDefinitionsProcessor(_routineTestService);
			processor.CreateOrUpdateTestDefinition(parameters.Definition);
		}

		/// <summary>
		/// Deletes the existing test definition.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void DeleteTestDefinition(DeleteTestDefinitionRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");
			// A missing id is rejected with InstrumentArgumentException before the routine test
			// service is touched.
			if (parameters.TestDefinitionToDeleteId == null)
			{
				Log.Error("Test definition in in DeleteTestDefinitionRequest is null.");
				throw new InstrumentArgumentException();
			}

			var processor = new LabXDataTestDefinitionsProcessor(_routineTestService);
			processor.DeleteTestDefinition(parameters.TestDefinitionToDeleteId.ToGuid());
		}

		/// <summary>
		/// Sets the due date for the given test definition.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetDueDateForTestDefinition(SetDueDateForTestDefinitionRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			// A missing id is rejected before any lookup. The due date is passed on through a
			// nullable conversion.
			if (parameters.TestDefinitionId == null)
			{
				Log.Error("No test definition id provided in SetDueDateForTestDefinition request.");
				throw new InstrumentArgumentException();
			}

			var processor = new LabXDataTestDefinitionsProcessor(_routineTestService);
			processor.SetDueDate(parameters.TestDefinitionId.ToGuid(), parameters.DueDate.ToNullableDateTime());
		}

		/// <summary>
		/// Synchronizes the tolerance profiles from the LabX system.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SyncToleranceProfiles(SyncToleranceProfilesRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			using (new LockScope(ServiceLock.Instance))
			{
				CheckDataUpdateAllowed();

				var processor = new LabXDataWriteToleranceProfilesProcessor(_toleranceProfileService);
				processor.SyncToleranceProfiles(parameters);
			}
		}

		/// <summary>
		/// Creates or updates a tolerance profile in the DaVinci system.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void CreateOrUpdateToleranceProfile(CreateOrUpdateToleranceProfileRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			using (new LockScope(ServiceLock.Instance))
			{
				CheckDataUpdateAllowed();

				var processor = new LabXDataWriteToleranceProfilesProcessor(_toleranceProfileService);
				processor.CreateOrUpdateToleranceProfile(parameters);
			}
		}

		/// <summary>
		/// Deletes a tolerance profile in the DaVinci system.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void DeleteToleranceProfile(DeleteToleranceProfileRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			using (new LockScope(ServiceLock.Instance))
			{
				CheckDataUpdateAllowed();

				var processor = new LabXDataWriteToleranceProfilesProcessor(_toleranceProfileService);
				processor.DeleteToleranceProfile(parameters);
			}
		}

		/// <summary>
		/// Sets the active tolerance profile in the DaVinci system.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetActiveToleranceProfile(SetActiveToleranceProfileRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			using (new LockScope(ServiceLock.Instance))
			{
				CheckDataUpdateAllowed();

				var processor = new LabXDataWriteToleranceProfilesProcessor(_toleranceProfileService);
				processor.SetActiveToleranceProfile(parameters);
			}
		}

		/// <summary>
		/// Sets the default tolerance profile in the DaVinci system.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetDefaultToleranceProfile(SetDefaultToleranceProfileRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			using (new LockScope(ServiceLock.Instance))
			{
				CheckDataUpdateAllowed();

				var processor = new LabXDataWriteToleranceProfilesProcessor(_toleranceProfileService);
				processor.SetDefaultToleranceProfile(parameters);
			}
		}

		/// <summary>
		/// Sets the status light.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetStatusLight(SetStatusLightRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			IStatusLight statusLight = _instanceProvider.GetInstance<IStatusLight>();
			// An unknown MIDL color throws here, before the status light is changed.
			StatusLightColor color = ConvertToColor(parameters.Color);

			// Blinking is started only for a non-black color. Black with IsBlinking set gives a
			// steady black light, and any steady color first stops a running blink.
			if (parameters.IsBlinking && parameters.Color != PRIRONOR.DaVinci.LabXContracts.Midl.StatusLightColor.Off)
			{
				statusLight.StartBlinking(color);
			}
			else
			{
				statusLight.StopBlinking();
				statusLight.StatusLightColor = color;
			}
		}

		/// <summary>
		/// Updates the adjustment definition.
		/// </summary>
		/// <param name="parameters">The definition of the adjustment.</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void UpdateAdjustmentDefinition(UpdateAdjustmentDefinitionRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");
			ParameterHelper.ThrowIfNull(parameters.Definition, "parameters");

			BaseAdjustmentConfiguration adjustmentConfiguration = _adjustmentService.AdjustmentConfiguration;

			// only update existing adjustmentConfiguration, if adjustment type matches
			// this would allow for updating inputs, but not switching adjustment types
			// if user switches type, new configuration is created and activated
			if (LabXValueConverter.ToAdjustmentType(adjustmentConfiguration.AdjustmentType) == parameters.Definition.AdjustmentType)
			{
				adjustmentConfiguration.UpdateFromDefinition(parameters.Definition);
				// Passing the current ModificationId keeps the configuration's version unchanged
				// by this save.
				adjustmentConfiguration.Save(triggerAuditTrail: true, keepModificationId: adjustmentConfiguration.ModificationId);
			}
			else
			{
				adjustmentConfiguration = parameters.Definition.ToAdjustmentConfiguration(_adjustmentService);
				adjustmentConfiguration.Save(triggerAuditTrail: false, keepModificationId: adjustmentConfiguration.ModificationId);
				_adjustmentService.AdjustmentConfiguration = adjustmentConfiguration;
			}
		}

		/// <summary>
		/// Sets current monitoring control data.
		/// </summary>
		/// <param name="parameters">the permanent settings for balance monitoring</param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetMonitoringControlData(SetMonitoringControlDataRequest parameters)
		{
			// Set leveling
			var mapper = new MonitoringSettingsMapper();
			var settings = parameters.MonitoringControlData;

			var lockTransactionScopeFactory = ((IInstanceProvider)ServiceLocator.Default).GetInstance<ILockTransactionScopeFactory>();

			// The leveling mode is written before the quality settings, and both go through the
			// lock transaction factory and the audit trail.
			mapper.SetLevelingWarningMode(settings.LevellingWarningMode, _loadcellSettings, lockTransactionScopeFactory, _auditTrail);
			mapper.SetQualitySettings(settings, lockTransactionScopeFactory, _auditTrail);

			// Update hash and version id in settings
			SystemSettings.QualityManagement.LabXMonitoringSettingsHash = settings.GetSettingsHash();
			SystemSettings.QualityManagement.LabXMonitoringSettingsVersionId = settings.VersionId.ToGuid();
		}

		/// <summary>
		///	Sets the configuration for automatic doors to the device.
		/// </summary>
		/// <param name="parameters"></param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetAutomaticDoorMode(SetAutomaticDoorModeRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			_doorServiceProxy.Ref.SetAutomaticDoorMode(parameters);
		}

		/// <summary>
		///	Sets the configuration for automatic doors to the device.
		/// </summary>
		/// <param name="parameters"></param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void SetAutomaticDoorConfiguration(SetAutomaticDoorConfigurationRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			if (parameters.DrafShieldConfiguration != null)
			{
				var maximumDoorOpening = MaxAdjustmentHistoryEntriesPerTransfer;
				// Each of the five opening widths must lie between 0 and maximumDoorOpening,
				// inclusive. One value outside that range rejects the whole request before it
				// reaches the door handler. A null configuration skips this check.
				if (parameters.DrafShieldConfiguration.LeftInnerOpeningWidth < 0
				 || parameters.DrafShieldConfiguration.LeftInnerOpeningWidth > maximumDoorOpening
				 || parameters.DrafShieldConfiguration.LeftOuterOpeningWidth < 0
				 || parameters.DrafShieldConfiguration.LeftOuterOpeningWidth > maximumDoorOpening
				 || parameters.DrafShieldConfiguration.RightInnerOpeningWidth < 0
				 || parameters.DrafShieldConfiguration.RightInnerOpeningWidth > maximumDoorOpening
				 || parameters.DrafShieldConfiguration.RightOuterOpeningWidth < 0
				 || parameters.DrafShieldConfiguration.RightOuterOpeningWidth > maximumDoorOpening
				 || parameters.DrafShieldConfiguration.TopDoorOpeningWidth < 0
				 || parameters.DrafShieldConfiguration.TopDoorOpeningWidth > maximumDoorOpening)
					throw new InstrumentArgumentException();
			}

			_doorServiceProxy.Ref.SetAutomaticDoorConfiguration(parameters);
		}

		/// <summary>
		///	Applies user settings to the device.
		/// </summary>
		/// <param name="parameters"></param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void ApplyUserSettings(ApplyUserSettingsRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			_doorServiceProxy.Ref.ApplyUserSettings(parameters);
		}

		/// <summary>
		///	Opens the left and right draft shield if an action is provided for opening in 
		///	inputs or current door state.
		/// </summary>
		/// <param name="parameters"></param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void OpenDraftShield(OpenDraftShieldRequest parameters)
		{
			ParameterHelper.ThrowIfNull(parameters, "parameters");

			_doorServiceProxy.Ref.OpenDraftShields(parameters);
		}

		/// <summary>
		///	Closes the left and right draft shield if an action is provided for closing in
		///	inputs or current door state.
		/// </summary>
		/// <param name="parameters"></param>
		[RpcRequestHandler(ThreadWorkerName.Business)]
		public void CloseDraftShield(CloseDraftShieldRequest parameters)
		{
			_doorServiceProxy.Ref.CloseDraftShields(parameters);
		}

		/// <summary>
		/// Disposes object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes instance.
		/// </summary>
		/// <param name="disposing">False if the method is called from the destructor.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Resources are released only on an explicit Dispose, and only once, so a repeated
			// Dispose call does nothing.
			if (disposing)
			{
				if (!_disposed)
				{
					ReleaseResources();

					_disposed = true;
				}
			}
		}

		/// <summary>
		/// Releases all resources
		/// </summary>
		private void ReleaseResources()
		{
			// Both unsubscriptions are made without checking registration state; removing a
			// handler that was never added has no effect on a standard event.
			SystemSettings.Balance.PropertyChanged -= SystemSettingsBalanceOnPropertyChanged;
			_levelingMonitor.PropertyChanged -= InclinometerOnPropertyChanged;
			_systemStateSender.Dispose();
			// The door handler is deactivated before it is disposed, which mirrors the
			// activate-after-assign order in the constructor.
			_doorServiceProxy.Ref.Deactivate();
			_doorServiceProxy.Ref.Dispose();
		}

		/// <summary>
		/// Implements a separate class for the internal processing of the door service proxy.
		/// This allows to exchange the door handling object and define proper locking.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
		public class LabXDoorServiceProxy: ILabXDoorServiceProxy
		{
			private readonly object _lockObject = new object();
			private Action _doorsClosed;

			internal LabXLinearDoorService Ref { get; set; }

			public bool IsAutoDoorsEnabled
			{
				// With no door handler, automatic doors count as disabled.
				get { return Ref != null && Ref.IsAutoDoorsEnabled; }
			}

			public void OpenDraftShields()
			{
				// Without a door handler, opening does nothing.
				if (Ref != null)
				{
					Ref.OpenDraftShields(new OpenDraftShieldRequest());
				}
			}

			public void CloseDraftShields(Action onDoorsClosed)
			{
				// Without a door handler there is nothing to wait for, so the callback runs at
				// once on the calling thread.
				if (Ref == null)
				{
					onDoorsClosed();
					return;
				}

				// The handler and callback are registered under the lock before the close command
				// is issued, so a motion that finishes right after the command still finds them.
				lock (_lockObject)
				{
					Ref.DoorStatusChanged += OnDoorStatusChanged;
					// Callbacks from several close requests accumulate into one delegate until a
					// motion finishes.
					_doorsClosed += onDoorsClosed;
				}

				Ref.CloseDraftShields(new CloseDraftShieldRequest());
			}

			private void OnDoorStatusChanged(object sender, DoorMotionFinishedEventArgs args)
			{
				// Only end states release the callbacks. Intermediate statuses keep the
				// subscription active.
				if (args.DoorStatus == Status.Closed || args.DoorStatus == Status.Open)
				{
					Action onDoorsClosed;

					// All pending callbacks, combined into one delegate, are taken and cleared
					// under the lock, so each registered callback runs at most once per finished
					// motion.
					lock (_lockObject)
					{
						Ref.DoorStatusChanged -= OnDoorStatusChanged;

						onDoorsClosed = _doorsClosed;
						_doorsClosed = null;
					}

					// execute call outside of lock to prevent deadlocks
					if (onDoorsClosed != null)
					{
						onDoorsClosed();
					}
				}
			}
		}
	}
}
