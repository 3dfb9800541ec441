/*
 * Wraps one dosing module device in a service that hands out reservations for it and forwards its
 * events. The constructor registers the device with the reservation manager, and Reserve and
 * Release go through that manager. Operations that drive the device, such as coupling, pin moves,
 * dosing, tapping and purging, take a reservation id and look the device up through the manager.
 * Status queries and the parameter, gear and data-sending calls use the stored device directly,
 * with no reservation. Activate attaches handlers that re-raise the device's coupling, dosing and
 * status events with this service as sender, and Deactivate or Dispose detaches them.
 * OptionalModuleInfos reports the module's localized name and software details for a powder or
 * liquid device.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    /// <summary>
    /// Serves a single device: the one passed to the constructor is the only subject this class
    /// registers or reserves.
    /// </summary>
    public class DosingModuleService : IDosingModuleService, IReservableResource<Guid>, IOptionalModuleProvider, IActivatableService, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DosingModuleService));

        /// <summary>
        /// Tracks which caller holds the device; every reservation-scoped method resolves its
        /// target through this manager.
        /// </summary>
        private readonly IReservationManager<IDosingModule> _reservationManager;
        private readonly IDosingModule _dosingModule;
        private readonly ILocalization _localization;

        public DosingModuleService(IDosingModule dosingModule, IReservationManager<IDosingModule> reservationManager, ILocalization localization)
        {
            _dosingModule = ParameterHelper.ThrowIfNull(dosingModule, "dosingModule");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _reservationManager = reservationManager;
            // Registering here, before any Reserve call, lets Reserve pass the same instance as
            // its subject.
            _reservationManager.RegisterSubject(_dosingModule);
        }

        public event EventHandler<DosingModuleStatusUpdateEventArgs> DosingModuleStatusUpdated;
        public event EventHandler<CouplingResultEventArgs> CouplingResultUpdated;
        public event EventHandler DosingStarted;
        public event EventHandler<DosingFinishedEventArgs> DosingFinished;

        /// <summary>
        /// Pair each call with Deactivate or Dispose. C# events accept the same handler more than
        /// once, so calling Activate twice would forward every device event twice.
        /// </summary>
        public void Activate()
        {
            _dosingModule.CouplingResultUpdated += OnDosingModuleCouplingResultUpdated;
            _dosingModule.DosingStarted += OnDosingModuleDosingStarted;
            _dosingModule.DosingFinished += OnDosingModuleDosingFinished;
            _dosingModule.DosingModuleStatusUpdated += OnDosingModuleStatusUpdated;
        }

        /// <summary>
        /// Only detaches the device event handlers; reservations held in the manager are left as
        /// they are.
        /// </summary>
        public void Deactivate()
        {
            ReleaseResources();
        }

        private void OnDosingModuleCouplingResultUpdated(object sender, CouplingResultEventArgs eventArgs)
        {
            // Builds new event args from the device's result, so subscribers see this service as
            // sender and never get the device's args object.
            CouplingResultUpdated.Raise(this, new CouplingResultEventArgs(eventArgs.Result));
        }

        private void OnDosingModuleDosingStarted(object sender, EventArgs eventArgs)
        {
            DosingStarted.Raise(this);
        }

        private void OnDosingModuleDosingFinished(object sender, DosingFinishedEventArgs eventArgs)
        {
            DosingFinished.Raise(this, new DosingFinishedEventArgs(eventArgs.Result));
        }

        /// <summary>
        /// Forwards every status update. Non-Ok statuses are logged first: opening, puller and
        /// rotation errors as warnings, dosing-stream errors as errors.
        /// </summary>
        private void OnDosingModuleStatusUpdated(object sender, DosingModuleStatusUpdateEventArgs eventArgs)
        {
            // An Ok status skips logging entirely and is forwarded at once.
            if (eventArgs.Status != DosingStatus.Ok)
            {
                string text = string.Format(CultureInfo.InvariantCulture, "Dosing module reported error {0}.",
                                            eventArgs.Status);

                DosingStatus status = eventArgs.Status;
                switch (status)
                {
                    case DosingStatus.ErrorOpening:
                    case DosingStatus.ErrorPuller:
                    case DosingStatus.ErrorRotation:
                        Log.Warn(text);
                        break;
                    case DosingStatus.ErrorDosingStream:
                    case DosingStatus.ErrorDosingStreamCounter:
                        Log.Error(text);
                        break;
                    // Any other non-Ok status throws here, before the forward below, so
                    // subscribers never see it and the exception reaches whoever raised the device
                    // event.
                    default:
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                                       "eventArgs.Status {0} is not supported.",
                                                                       eventArgs.Status.ToString()));
                }
            }

            // Passes on the device's own args instance, unlike the other handlers, which build new
            // args.
            DosingModuleStatusUpdated.Raise(this, eventArgs);
        }

        /// <summary>
        /// Returns true if the device is available.
        /// </summary>
        public bool IsAvailable
        {
            get { return _dosingModule.IsAvailable; }
        }

        public DosingModuleType ModuleType
        {
            get { return _dosingModule.ModuleType; }
        }

        /// <summary>
        /// Yields at most one entry. An empty list comes back when the device is unavailable, has
        /// no device info, or reports a type other than powder or liquid dosing.
        /// </summary>
        public System.Collections.Generic.IEnumerable<OptionalModuleInfo> OptionalModuleInfos
        {
            get
            {
                if (_dosingModule == null || _dosingModule.IsAvailable == false || _dosingModule.DeviceInfo == null)
                {
                    return new System.Collections.Generic.List<OptionalModuleInfo>();
                }

                // Stays null unless the device type matches one of the two dosing types, and null
                // selects the empty result below.
                string moduleName = null;

                if (_dosingModule.DeviceInfo.DeviceType == DeviceType.ModulusPowderDosing)
                {
                    moduleName = _localization.Translate("{GlobalDeviceTypeModulusPowderDosing}");
                }
                else if (_dosingModule.DeviceInfo.DeviceType == DeviceType.ModulusLiquidDosing)
                {
                    moduleName = _localization.Translate("{GlobalDeviceTypeModulusLiquidDosing}");
                }

                // Check if no valid module was found.
                if (moduleName == null)
                {
                    return new System.Collections.Generic.List<OptionalModuleInfo>();
                }

                // A missing SoftwareInfo does not drop the module. For example, a powder device
                // with no SoftwareInfo still yields one entry with the translated name, the flag
                // true, and null version and hardware id.
                var softwareInfo = _dosingModule.DeviceInfo.SoftwareInfo;
                var version = softwareInfo != null ? softwareInfo.Version : null;
                var hardwareId = softwareInfo != null ? softwareInfo.HardwareId : null;

                var moduleInfo = new OptionalModuleInfo(moduleName, true, version, hardwareId);

                return new System.Collections.Generic.List<OptionalModuleInfo>
                {
                    moduleInfo
                };
            }
        }

        /// <summary>
        /// Releases the resource with the given <see cref="System.Guid"/>.
        /// </summary>
        /// <param name="reservationId"></param>
        public void Release(Guid reservationId)
        {
            _reservationManager.Release(reservationId);
        }

        /// <summary>
        /// Reserves the resource and returns its <see cref="System.Guid"/>.
        /// </summary>
        /// <param name="timeout"></param>
        /// <param name="onResourceReserved"></param>
        public void Reserve(int timeout, AsyncCallback<Guid> onResourceReserved)
        {
            // The reservation id comes back through onResourceReserved, not as a return value, so
            // callers must wait for the callback before using the id.
            _reservationManager.Reserve(_dosingModule, timeout, onResourceReserved);
        }

        public void CoupleHead(Guid reservationId, AsyncCallback<CouplingResult> asyncCallback)
        {
            Log.Debug("Dosing module service couple head");
            // The device used is the one the manager binds to this reservation id, not the stored
            // field.
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.CoupleHead(asyncCallback);
        }

        public void DecoupleHead(Guid reservationId, AsyncCallback<CouplingResult> asyncCallback)
        {
            Log.Debug("Dosing module service decouple head");

            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.DecoupleHead(asyncCallback);
        }

        public CouplingStatus GetCouplingStatus()
        {
            // Needs no reservation, so the coupling status can be read while another caller holds
            // the device.
            CouplingStatus couplingStatus = _dosingModule.GetCouplingStatus();

            return couplingStatus;
        }

        public float GetCouplingPosition()
        {
            float couplingPosition = _dosingModule.GetCouplingPosition();

            return couplingPosition;
        }

        public DosingStatus GetCurrentStatus()
        {
            DosingStatus status = _dosingModule.GetCurrentStatus();

            return status;
        }

        public void MovePinDown(Guid reservationId, AsyncCallback<MovePinResult> asyncCallback)
        {
            Log.Debug("Dosing module service move pin down");
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.MovePinDown(asyncCallback);
        }

        public void MovePinUp(Guid reservationId, AsyncCallback<MovePinResult> asyncCallback)
        {
            Log.Debug("Dosing module service move pin up");

            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.MovePinUp(asyncCallback);
        }

        /// <summary>
        /// Reads through the reserved device. The actual weight in grams is passed on for the
        /// device to use when it returns the powder parameters.
        /// </summary>
        public ParamAlgorithmPowder ReadParamAlgoPowder(Guid reservationId, decimal actualWeightInGram)
        {
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);

            ParamAlgorithmPowder paramAlgorithmPowder = dosingModule.ReadParamAlgoPowder(actualWeightInGram);

            return paramAlgorithmPowder;
        }

        public void WriteParamAlgoPowder(Guid reservationId, ParamAlgorithmPowder paramAlgorithmPowder)
        {
            // Logs all five powder parameters before the write, so the log shows what was about to
            // be sent even if the write fails.
            Log.DebugFormat(CultureInfo.InvariantCulture,
                            "Dosing module service set powder algorithm parameters:" +
                            "\nRecommendedGearNumber {0}" +
                            "\nRecommendedGearNumberFastMode {1}" +
                            "\nTargetWeightInG {2}" +
                            "\nLowerToleranceInG {3}" +
                            "\nUpperToleranceInG {4}",
                            paramAlgorithmPowder.RecommendedGearNumber,
                            paramAlgorithmPowder.RecommendedGearNumberFastMode,
                            paramAlgorithmPowder.TargetWeightInG,
                            paramAlgorithmPowder.LowerToleranceInG,
                            paramAlgorithmPowder.UpperToleranceInG);

            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.WriteParamAlgoPowder(paramAlgorithmPowder);
        }

        /// <summary>
        /// Unlike the powder write, nothing is logged for liquid parameters.
        /// </summary>
        public void WriteParamAlgoLiquid(Guid reservationId, ParamAlgorithmLiquid paramAlgorithmLiquid)
        {
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.WriteParamAlgoLiquid(paramAlgorithmLiquid);
        }

        /// <summary>
        /// The tolerances are in percent and the target in grams, and all are passed unchanged to
        /// the device. The final result is delivered through asyncCallback.
        /// </summary>
        public void StartDosing(Guid reservationId, AlgorithmType algorithm, decimal targetWeightInGram,
                                decimal lowerToleranceInPercent,
                                decimal upperToleranceInPercent, bool isSafePosEqualDosingPos,
                                AsyncCallback<DosingResult> asyncCallback)
        {
            Log.DebugFormat("Dosing module service start dosing {0}, {1} g", algorithm, targetWeightInGram);
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.StartDosing(algorithm, targetWeightInGram, lowerToleranceInPercent, upperToleranceInPercent, isSafePosEqualDosingPos, asyncCallback);
        }

        /// <summary>
        /// Starts a continuous stream for the given algorithm. Nothing here checks that
        /// StopDosingStream follows, so the caller holding the reservation must issue it.
        /// </summary>
        public void StartDosingStream(Guid reservationId, AlgorithmType algorithmType)
        {
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.StartDosingStream(algorithmType);
        }

        public void StopDosingStream(Guid reservationId)
        {
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.StopDosingStream();
        }

        public void CancelDosing(Guid reservationId)
        {
            Log.Debug("Dosing module service cancel dosing");
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.CancelDosing();
        }

        public void Tap(Guid reservationId, int intensity)
        {
            Log.Debug("Dosing module service tap");
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.Tap(intensity);
        }

        /// <summary>
        /// The duration is in milliseconds. The purge outcome arrives through asyncCallback, and
        /// CancelPurge needs the same reservation id.
        /// </summary>
        public void Purge(Guid reservationId, uint durationInMs, AsyncCallback<PurgeStatus> asyncCallback)
        {
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.Purge(durationInMs, asyncCallback);
        }

        public void CancelPurge(Guid reservationId)
        {
            IDosingModule dosingModule = _reservationManager.GetReservationSubject(reservationId);
            dosingModule.CancelPurge();
        }

        /// <summary>
        /// Reads from the stored device with no reservation, as do the setting and gear calls
        /// below. The count returned here gives the number of settings to read for that algorithm.
        /// </summary>
        public byte GetNumberOfDosingParameterSettings(AlgorithmType algorithmType)
        {
            Log.Debug("GetNumberOfDosingParameterSettings({0} - {1})".FormatInvariant(algorithmType, algorithmType.ToString()));
            return _dosingModule.GetNumberOfDosingParameterSettings(algorithmType);
        }

        public PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated.DosingParameter GetDosingParameterSetting(AlgorithmType algorithmType, byte index)
        {
            Log.Debug("GetDosingParameterSetting({0} - {1}, {2})".FormatInvariant(algorithmType, algorithmType.ToString(), index));
            return _dosingModule.GetDosingParameterSetting(algorithmType, index);
        }

        /// <summary>
        /// Writes a setting with no reservation check, so it can change while another caller holds
        /// the device.
        /// </summary>
        public void SetDosingParameterSetting(AlgorithmType algorithmType, byte index, float value)
        {
            Log.Debug("SetDosingParameterSetting({0} - {1}, {2}, {3})".FormatInvariant(algorithmType, algorithmType.ToString(), index, value));
            _dosingModule.SetDosingParameterSetting(algorithmType, index, value);
        }

        /// <summary>
        /// Also needs no reservation. IsEnabledSendDosingData reads the flag back.
        /// </summary>
        public void EnableSendDosingData(bool enable)
        {
            Log.Debug("EnableSendDosingData({0})".FormatInvariant(enable));
            _dosingModule.EnableSendDosingData(enable);
        }

        /// <summary>
        /// The value is read first and logged after, so the log shows the device's answer.
        /// </summary>
        public bool IsEnabledSendDosingData()
        {
            var isEnabled = _dosingModule.IsEnabledSendDosingData();
            Log.Debug("IsEnabledSendDosingData() => {0}".FormatInvariant(isEnabled));
            return isEnabled;
        }

        public string QueryBuildDate()
        {
            string buildDate = _dosingModule.QueryBuildDate();

            return buildDate;
        }

        public byte GetNumberOfPowderAlgoGears()
        {
            byte numberOfPowderAlgoGears = _dosingModule.GetNumberOfPowderAlgoGears();

            return numberOfPowderAlgoGears;
        }

        /// <summary>
        /// Reads one gear's settings; GetNumberOfPowderAlgoGears gives how many gears there are.
        /// </summary>
        public AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber)
        {
            AlgoGearSetting gearSettings = _dosingModule.GetPowderAlgoGearSettings(gearNumber);

            return gearSettings;
        }

        public void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings)
        {
            _dosingModule.SetPowderAlgoGearSettings(gearNumber, gearSettings);
        }

        /// <summary>
        /// Suppresses finalization after Dispose(true) has run the cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false nothing is released, so the handlers are detached only on an
        /// explicit Dispose. Subclasses can override this method to add their own cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            ReleaseResources();
        }

        /// <summary>
        /// Shared by Deactivate and Dispose. It removes exactly the four handlers that Activate
        /// adds, one subscription each.
        /// </summary>
        private void ReleaseResources()
        {
            _dosingModule.CouplingResultUpdated -= OnDosingModuleCouplingResultUpdated;
            _dosingModule.DosingStarted -= OnDosingModuleDosingStarted;
            _dosingModule.DosingFinished -= OnDosingModuleDosingFinished;
            _dosingModule.DosingModuleStatusUpdated -= OnDosingModuleStatusUpdated;
        }
    }
}
