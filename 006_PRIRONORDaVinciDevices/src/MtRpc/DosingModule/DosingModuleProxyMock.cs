/*
 * Simulates a dosing module behind the proxy and callback-stub interfaces, so callers can dose,
 * couple, purge and move a pin without hardware. StartDosing records the target and tolerances,
 * then a background thread raises Dosed events in equal increments every 200 ms and finally
 * reports a result to the CallbackServer through the business worker. Coupling, pin moves and
 * purges update state under one shared lock and, when a CallbackServer is set, post their
 * completion callbacks to the same worker; pin moves and purges are delayed by timers from the
 * injected factory. The settable properties MockedTargetWeight, SimulatedDosingResult and
 * ForceCouplingOperationError steer the outcomes, while parameter reads simply return what was
 * last written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using ParameterHelper = PRIRONOR.Spectra.BaseFramework.ParameterHelper;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    using Devices = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;

    /// <summary>
    /// One instance serves as both the outgoing proxy and the callback stub; both
    /// handler-definition lists it exposes are empty.
    /// </summary>
    public class DosingModuleProxyMock : IDosingModuleProxy, IDosingModuleCallbackStub
    {
        private readonly Random _random = new Random();
        /// <summary>
        /// Guards the cancel flag, coupling status, simulated result, coupling-error flag,
        /// parameter objects and timer fields; events are raised and callbacks posted only after
        /// the lock is released.
        /// </summary>
        private readonly object _lock = new object();
        private readonly ITimerFactory _timerFactory;
        private readonly ISerialRpcDevice _rpcDevice;
        /// <summary>
        /// Every CallbackServer notification is queued here with DoTask instead of being called on
        /// the timer or dosing thread.
        /// </summary>
        private readonly IWorker _businessWorker;
        private ParamAlgorithmPowder _powderAlgorithmParams;
        private ParamAlgorithmLiquid _liquidAlgorithmParams;
        private bool _isCanceled;
        /// <summary>
        /// Set by StartDosing and read by DoseThread together with the two tolerance fields.
        /// </summary>
        private decimal _targetWeight;
        /// <summary>
        /// True when MockedTargetWeight overrides the requested weight, which makes DoseThread dose
        /// exactly the target instead of a random value within tolerance.
        /// </summary>
        private bool _dosePreciselyToTarget;
        private decimal _lowerToleranceInPercent;
        private decimal _upperToleranceInPercent;
        private ITimer _purgeTimer;
        /// <summary>
        /// Non-null while a pin move is pending; MoveToAbsolutePosition throws until the timer
        /// callback clears it.
        /// </summary>
        private ITimer _movePinTimer;
        private Generated.CouplingStatus _couplingStatus;
        private bool _forceCouplingOperationError;
        /// <summary>
        /// When set, changes the pace of two dosing results and replaces the final result reported
        /// by DoseThread.
        /// </summary>
        private DosingResult? _simulatedDosingResult;
        /// <summary>
        /// Only stored here and read back by IsEnabledSendDosingData.
        /// </summary>
        private bool _isSendDosingDataEnabled;

        #region Construction
        public DosingModuleProxyMock(ISerialRpcDevice rpcDevice, ITimerFactory timerFactory, IWorker businessWorker)
        {
            _rpcDevice = ParameterHelper.ThrowIfNull(rpcDevice, "rpcDevice");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");

            // Defaults returned by ReadParamAlgoPowder until WriteParamAlgoPowder replaces them;
            // all three weight values start at zero.
            _powderAlgorithmParams = new ParamAlgorithmPowder
            {
                AutoTapper = true,
                RecommendedGearNumber = 1,
                RecommendedGearNumberFastMode = 1,
                TargetWeightInG = 0.0f,
                LowerToleranceInG = 0.0f,
                UpperToleranceInG = 0.0f
            };

            // Defaults returned by ReadParamAlgoLiquid until WriteParamAlgoLiquid replaces them.
            _liquidAlgorithmParams = new ParamAlgorithmLiquid
            {
                InitialPeakLenth = 1,
                Pwm = 0
            };
        }
        #endregion

        #region Implementation of IProxy
        public short InterfaceId => 93;

        public byte InterfaceVersion => 0;

        public byte TargetNodeId { get; internal set; }

        /// <summary>
        /// A new empty list is built on each read.
        /// </summary>
        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions =>
            new List<ResponseHandlerDefinition>();
        #endregion

        #region Implementation of IStub<IDosingModuleCallbackServer>
        public IEnumerable<RequestHandlerDefinition<IDosingModuleCallbackServer>>
            RequestHandlerDefinitions => new List<RequestHandlerDefinition<IDosingModuleCallbackServer>>();

        /// <summary>
        /// When null, the dosing, coupling, move and purge completions are skipped; each caller
        /// copies it into a local first so the null check and the queued call use the same
        /// instance.
        /// </summary>
        public IDosingModuleCallbackServer CallbackServer { get; internal set; }
        #endregion

        public event EventHandler<DosedEventArgs> Dosed;
        public event EventHandler<DosingStartedEventArgs> DosingStarted;
        public event EventHandler<HeadCouplingStatusChangedEventArgs> HeadCouplingStatusChanged;

        /// <summary>
        /// Read by DoseThread both to shorten the run and to pick the final result, so it must be
        /// set before StartDosing to affect that run.
        /// </summary>
        public DosingResult? SimulatedDosingResult
        {
            get
            {
                DosingResult? result;
                lock (_lock)
                {
                    result = _simulatedDosingResult;
                }
                return result;
            }
            set
            {
                lock (_lock)
                {
                    _simulatedDosingResult = value;
                }
            }
        }

        /// <summary>
        /// Returns as soon as the dosing thread has started; DosingStarted is raised on the
        /// caller's thread with the requested targetWeight argument, even when MockedTargetWeight
        /// replaces it for the simulation.
        /// </summary>
        public void StartDosing(Generated.AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos, int? millisecondsTimeout)
        {
            lock (_lock)
            {
                // Clears a cancel left over from an earlier run so it doesn't stop this one.
                _isCanceled = false;
            }

            // For example, MockedTargetWeight 2.5 makes the run dose exactly 2.5 whatever
            // targetWeight says; zero or a negative value uses the argument and a random result
            // within the tolerances.
            if (MockedTargetWeight > 0.0m)
            {
                _targetWeight = MockedTargetWeight;
                _dosePreciselyToTarget = true;
            }
            else
            {
                _targetWeight = Convert.ToDecimal(targetWeight);
                _dosePreciselyToTarget = false;
            }

            _lowerToleranceInPercent = Convert.ToDecimal(lowerToleranceInPercent);
            _upperToleranceInPercent = Convert.ToDecimal(upperToleranceInPercent);

            // A new background thread per call, so it won't keep the process alive; overlapping
            // calls run on separate threads over the same fields.
            var doseThread = new Thread(DoseThread)
            {
                IsBackground = true,
                Name = "Worker " + nameof(DosingModuleProxyMock),
            };
            doseThread.Start();

            FireDosingStartedEvent(targetWeight);
        }

        public void StartDosing(Generated.AlgorithmType algo, float targetWeight, float lowerToleranceInPercent, float upperToleranceInPercent, bool isSafePosEqualDosingPos)
        {
            StartDosing(algo, targetWeight, lowerToleranceInPercent, upperToleranceInPercent, isSafePosEqualDosingPos, null);
        }

        /// <summary>
        /// Picks the final weight, splits it into equal increments, raises one Dosed event per
        /// phase with a 200 ms pause, checks for cancellation before each phase and then reports
        /// the result.
        /// </summary>
        private void DoseThread()
        {
            decimal accuracyResult;
            // test: equal to target weight => within specification
            if (_dosePreciselyToTarget)
            {
                accuracyResult = _targetWeight;
            }
            else
            {
                // Worked example: target 10 with 5% lower and 2% upper tolerance gives 0.5 and
                // 0.2, a range of 9.5 to 10.2; Random.Next(0, 100) yields 0 to 99, so the result
                // is 9.5 + 0.007 × k, between 9.5 and 10.193, and the upper bound itself is never
                // reached.
                decimal weigtLowTolerance = (_targetWeight / (decimal)100.0) * _lowerToleranceInPercent;
                decimal weigtUpTolerance = (_targetWeight / (decimal)100.0) * _upperToleranceInPercent;
                decimal weightRangeMin = _targetWeight - weigtLowTolerance;
                decimal weightRangeMax = _targetWeight + weigtUpTolerance;
                accuracyResult = weightRangeMin + (weightRangeMax - weightRangeMin) / (decimal)100.0 * _random.Next(0, 100);
            }

            // With 40 phases a full run takes about 8 s; a result of 10 is raised as forty
            // increments of 0.25.
            var dosingPhaseCount = 40;
            var dosedWeightPerPhase = accuracyResult / dosingPhaseCount;
            if (_simulatedDosingResult != null)
            {
                switch (_simulatedDosingResult)
                {
                    // Two phases of a tenth of the normal increment: for a result of 10, two
                    // events of 0.025, a total of 0.05 in about 0.4 s.
                    case DosingResult.PowderTooHard:
                        // fast dosing result
                        dosingPhaseCount = 2;
                        dosedWeightPerPhase = dosedWeightPerPhase / 10;
                        break;
                    // Ten phases of a fifth of the normal increment: for a result of 10, ten
                    // events of 0.05, a total of 0.5 in about 2 s.
                    case DosingResult.TimeoutFlowTooLow:
                        // slow dosing result
                        dosingPhaseCount = 10;
                        dosedWeightPerPhase = dosedWeightPerPhase / 5;
                        break;
                    // Any other simulated result keeps the full 40 phases and full weight; only
                    // the final result differs.
                    default:
                        break;
                }
            }

            for (var dosingPhase = 0; dosingPhase < dosingPhaseCount; dosingPhase++)
            {
                // Checked before each phase, so a cancel takes effect after the current 200 ms
                // sleep; the weight reported so far stays as raised.
                if (_isCanceled)
                {
                    break;
                }

                FireDosedEvent(dosedWeightPerPhase);
                Thread.Sleep(200);
            }

            // A set simulated result replaces this value, even when the run was cancelled.
            var dosingResult = _isCanceled ? Generated.DosingResult.Cancelled : Generated.DosingResult.Finished;
            if (_simulatedDosingResult != null)
            {
                // A value with no mapping throws here on the dosing thread instead of reporting a
                // result.
                dosingResult = GetSimulatedDosingResult((DosingResult)_simulatedDosingResult);
            }
            NotifyOnDosingFinished(dosingResult);
        }

        #region Implementation of IDosingModuleProxy
        /// <summary>
        /// Only sets the flag; the running DoseThread notices before its next phase and reports
        /// Cancelled unless a simulated result is set, and nothing is reported from here.
        /// </summary>
        public void CancelDosing(int? millisecondsTimeout)
        {
            lock (_lock)
            {
                _isCanceled = true;
            }
        }

        public void CancelDosing()
        {
            CancelDosing(null);
        }

        /// <summary>
        /// The timeout is ignored; the status comes from the last SetCouplingStatus call.
        /// </summary>
        public Generated.CouplingStatus GetCouplingStatus(int? millisecondsTimeout)
        {
            return GetCouplingStatus();
        }

        public Generated.CouplingStatus GetCouplingStatus()
        {
            Generated.CouplingStatus status;
            lock (_lock)
            {
                status = _couplingStatus;
            }

            return status;
        }

        /// <summary>
        /// Returns 0.0, while the overload without a timeout returns 4.0.
        /// </summary>
        public float GetCouplingPosition(int? millisecondsTimeout)
        {
            return 0.0f;
        }

        /// <summary>
        /// Returns 0.0, while the overload without a timeout returns 9.0.
        /// </summary>
        public float GetMaximumPosition(int? millisecondsTimeout)
        {
            return 0.0f;
        }

        /// <summary>
        /// Sets Error when ForceCouplingOperationError is on, otherwise Coupled;
        /// HeadCouplingStatusChanged is raised only when the status actually changes, but the
        /// callback below is posted on every call.
        /// </summary>
        public void CoupleHead(int? millisecondsTimeout)
        {
            SetCouplingStatus(ForceCouplingOperationError ? Generated.CouplingStatus.Error : Generated.CouplingStatus.Coupled);

            var server = CallbackServer;
            if (server != null)
            {
                _businessWorker.DoTask(() =>
                {
                    // Reads _couplingStatus when the task runs, not when it was queued, and maps
                    // it through GetCouplingResult, so Error is reported as Failed.
                    Generated.CouplingResult result = GetCouplingResult(_couplingStatus);
                    server.OnCouplingResult(result);
                });
            }
        }

        /// <summary>
        /// Allows one move at a time; the timer fires after 3000 ms and reports Positioned with the
        /// requested position, and the index argument plays no part.
        /// </summary>
        public void MoveToAbsolutePosition(byte index, float position, int? millisecondsTimeout)
        {
            lock (_lock)
            {
                if (_movePinTimer != null)
                {
                    throw new InvalidOperationException("MoveToAbsolutePosition already started.");
                }

                //simulated time 3s
                _movePinTimer = _timerFactory.CreateTimer(
                    state =>
                    {
                        OnMoveToAbsolutePosition(MoveToAbsolutePositionStatus.Positioned, position);
                    },
                    this,
                    3000,
                    -1);
            }
        }

        // ReSharper disable UnusedParameter.Local
        private void OnMoveToAbsolutePosition(MoveToAbsolutePositionStatus moveStatus, float position)
        {
            // Disposing and clearing the timer inside its own callback lets the next
            // MoveToAbsolutePosition be accepted.
            lock (_lock)
            {
                _movePinTimer.Dispose();
                _movePinTimer = null;
            }

            var server = CallbackServer;
            if (server != null)
            {
                _businessWorker.DoTask(() =>
                {
                    // The reply names the dosing module with pin index 6, the same value as
                    // DosingModuleCouplingPinIndex, whatever index the move was requested with.
                    server.OnMoveToAbsolutePositionResult(PositionControlIdentifier.DosingModule, 6, moveStatus,
                        position);
                });
            }
        }
        // ReSharper restore UnusedParameter.Local

        public void DecoupleHead(int? millisecondsTimeout)
        {
            // Mirrors CoupleHead with Decoupled as the success status; the posted callback reports
            // the status current when the task runs.
            SetCouplingStatus(ForceCouplingOperationError ? Generated.CouplingStatus.Error : Generated.CouplingStatus.Decoupled);

            var server = CallbackServer;
            if (server != null)
            {
                _businessWorker.DoTask(() =>
                {
                    Generated.CouplingResult result = GetCouplingResult(_couplingStatus);
                    server.OnCouplingResult(result);
                });
            }
        }

        #region Mock functionality
        /// <summary>
        /// Not guarded by the lock; read only by StartDosing, so a change applies from the next
        /// dosing run.
        /// </summary>
        public decimal MockedTargetWeight { get; set; }

        /// <summary>
        /// Affects the next CoupleHead or DecoupleHead, which then set Error and report Failed to
        /// the CallbackServer.
        /// </summary>
        public bool ForceCouplingOperationError
        {
            get
            {
                bool forceCouplingOperationError;
                lock (_lock)
                {
                    forceCouplingOperationError = _forceCouplingOperationError;
                }

                return forceCouplingOperationError;
            }
            set
            {
                lock (_lock)
                {
                    _forceCouplingOperationError = value;
                }
            }
        }
        #endregion

        // ReSharper disable MemberCanBeMadeStatic.Global
        public float GetCouplingPosition()
        // ReSharper restore MemberCanBeMadeStatic.Global
        {
            return 4.0f;
        }

        /// <summary>
        /// Returns the last value written, or the constructor defaults; actualWeight is not
        /// considered.
        /// </summary>
        public ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight, int? millisecondsTimeout)
        {
            ParamAlgorithmPowder paramAlgorithmPowder;
            lock (_lock)
            {
                paramAlgorithmPowder = _powderAlgorithmParams;
            }

            return paramAlgorithmPowder;
        }

        public ParamAlgorithmPowder ReadParamAlgoPowder(float actualWeight)
        {
            return ReadParamAlgoPowder(actualWeight, null);
        }

        public float GetMaximumPosition()
        {
            return 9.0f;
        }

        public void MoveToAbsolutePosition(byte index, float position)
        {
            MoveToAbsolutePosition(index, position, null);
        }

        public byte GetNumberOfDosingParameterSettings(Generated.AlgorithmType algo, int? millisecondsTimeout)
        {
            throw new NotImplementedException();
        }

        public byte GetNumberOfDosingParameterSettings(Generated.AlgorithmType algo)
        {
            throw new NotImplementedException();
        }

        public DosingParameter GetDosingParameterSetting(Generated.AlgorithmType algo, byte index, int? millisecondsTimeout)
        {
            throw new NotImplementedException();
        }

        public DosingParameter GetDosingParameterSetting(Generated.AlgorithmType algo, byte index)
        {
            return GetDosingParameterSetting(algo, index, null);
        }

        public void SetDosingParameterSetting(Generated.AlgorithmType algo, byte index, float value, int? millisecondsTimeout)
        {
            throw new NotImplementedException();
        }

        public void SetDosingParameterSetting(Generated.AlgorithmType algo, byte index, float value)
        {
            throw new NotImplementedException();
        }

        public void EnableSendDosingData(bool enable, int? millisecondsTimeout)
        {
            // Only stores the flag; nothing in the simulated dosing reads it.
            _isSendDosingDataEnabled = enable;
        }

        public void EnableSendDosingData(bool enable)
        {
            EnableSendDosingData(enable, null);
        }

        public bool IsEnabledSendDosingData(int? millisecondsTimeout)
        {
            return _isSendDosingDataEnabled;
        }

        public bool IsEnabledSendDosingData()
        {
            return IsEnabledSendDosingData(null);
        }

        public string QueryBuildDate(int? millisecondsTimeout)
        {
            return string.Empty;
        }

        public string QueryBuildDate()
        {
            return QueryBuildDate(null);
        }

        public byte GetNumberOfPowderAlgoGears(int? millisecondsTimeout)
        {
            throw new NotImplementedException();
        }

        public byte GetNumberOfPowderAlgoGears()
        {
            throw new NotImplementedException();
        }

        public AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber, int? millisecondsTimeout)
        {
            throw new NotImplementedException();
        }

        public AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber)
        {
            throw new NotImplementedException();
        }

        public void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings, int? millisecondsTimeout)
        {
            throw new NotImplementedException();
        }

        public void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings)
        {
            throw new NotImplementedException();
        }

        public void CoupleHead()
        {
            CoupleHead(null);
        }

        public void DecoupleHead()
        {
            DecoupleHead(null);
        }

        public void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder, int? millisecondsTimeout)
        {
            lock (_lock)
            {
                _powderAlgorithmParams = paramAlgorithmPowder;
            }
        }

        public void WriteParamAlgoPowder(ParamAlgorithmPowder paramAlgorithmPowder)
        {
            WriteParamAlgoPowder(paramAlgorithmPowder, null);
        }

        public ParamAlgorithmLiquid ReadParamAlgoLiquid(int? millisecondsTimeout)
        {
            ParamAlgorithmLiquid paramAlgorithmLiquid;
            lock (_lock)
            {
                paramAlgorithmLiquid = _liquidAlgorithmParams;
            }

            return paramAlgorithmLiquid;
        }

        public ParamAlgorithmLiquid ReadParamAlgoLiquid()
        {
            return ReadParamAlgoLiquid(null);
        }

        public void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid, int? millisecondsTimeout)
        {
            lock (_lock)
            {
                _liquidAlgorithmParams = paramAlgorithmLiquid;
            }
        }

        public void WriteParamAlgoLiquid(ParamAlgorithmLiquid paramAlgorithmLiquid)
        {
            WriteParamAlgoLiquid(paramAlgorithmLiquid, null);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "0#")]
        // ReSharper disable MemberCanBeMadeStatic.Global
        // ReSharper disable UnusedParameter.Global
        public void Tap(byte intensity, int? millisecondsTimeout)
        // ReSharper restore UnusedParameter.Global
        // ReSharper restore MemberCanBeMadeStatic.Global
        {
            // nothing to do in mock, tap result is set directly in simulation app.
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "0#")]
        // ReSharper disable UnusedParameter.Global
        public void Tap(byte intensity)
        // ReSharper restore UnusedParameter.Global
        {
            Tap(intensity, null);
        }

        /// <summary>
        /// Reports Finished after duration milliseconds; the checked cast throws OverflowException
        /// for durations above int.MaxValue (2,147,483,647) before any timer is created.
        /// </summary>
        public void Purge(uint duration, int? millisecondsTimeout)
        {
            lock (_lock)
            {
                _purgeTimer = _timerFactory.CreateTimer(
                    state =>
                    {
                        OnPurgeFinished(Generated.PurgeStatus.Finished);
                    },
                    this,
                    checked((int) duration),
                    -1);
            }
        }

        /// <summary>
        /// Used both by the timer with Finished and by CancelPurge with Cancelled; the timer is
        /// disposed but the field is not cleared, and the status is posted to the CallbackServer
        /// afterwards.
        /// </summary>
        private void OnPurgeFinished(Generated.PurgeStatus purgeStatus)
        {
            lock (_lock)
            {
                // Null-conditional because CancelPurge can run before any Purge has created a
                // timer.
                _purgeTimer?.Dispose();
            }

            var server = CallbackServer;
            if (server != null)
            {
                _businessWorker.DoTask(() =>
                {
                    server.OnPurgeStatusUpdate(purgeStatus);
                });
            }
        }

        public void Purge(uint duration)
        {
            Purge(duration, null);
        }

        public void CancelPurge(int? millisecondsTimeout)
        {
            // Reports Cancelled straight away through the same path as a finished purge, disposing
            // the pending timer first.
            OnPurgeFinished(Generated.PurgeStatus.Cancelled);
        }

        public void CancelPurge()
        {
            CancelPurge(null);
        }

        public ushort[] GetSupportedAlgo(int? millisecondsTimeout)
        {
            // Looks up an internal device of the powder-dosing type: with none the result is { 1
            // }, with one it is { 1, 0 }.
            var dosingModule = _rpcDevice.InternalDevices.FirstOrDefault(device => device.DeviceType == DeviceType.ModulusPowderDosing);

            // we only have powder dosing
            if (dosingModule == null)
            {
                return new ushort[] { 1 };
            }

            return new ushort[] { 1, 0 };
        }

        public ushort[] GetSupportedAlgo()
        {
            return GetSupportedAlgo(null);
        }

        public Status GetCurrentStatus(int? millisecondsTimeout)
        {
            // Reports Ok regardless of any simulated dosing, coupling or purge state.
            return Status.Ok;
        }

        public Status GetCurrentStatus()
        {
            return GetCurrentStatus(null);
        }

        public byte GetAlgorithmVersion(Generated.AlgorithmType algo, int? millisecondsTimeout)
        {
            // Returns 1 for every algorithm type.
            return 1;
        }

        public byte GetAlgorithmVersion(Generated.AlgorithmType algo)
        {
            return GetAlgorithmVersion(algo, null);
        }

        #endregion
        /// <summary>
        /// Compare-and-set under the lock, with the event raised after release; calling CoupleHead
        /// twice raises HeadCouplingStatusChanged once, since the second call finds the status
        /// unchanged.
        /// </summary>
        private void SetCouplingStatus(Generated.CouplingStatus newStatus)
        {
            bool isStatusNew = false;
            lock (_lock)
            {
                if (newStatus != _couplingStatus)
                {
                    _couplingStatus = newStatus;
                    isStatusNew = true;
                }
            }

            if (isStatusNew)
            {
                FireHeadCouplingStatusChangedEvent(newStatus);
            }
        }

        /// <summary>
        /// Called on the dosing thread; the result is handed to the business worker so the server
        /// is notified on that worker instead.
        /// </summary>
        private void NotifyOnDosingFinished(Generated.DosingResult result)
        {
            var server = CallbackServer;
            if (server != null)
            {
                _businessWorker.DoTask(() =>
                {
                    server.OnDosingFinished(result);
                });
            }
        }

        /// <summary>
        /// Raised on the dosing thread with the increment for one phase, not the running total.
        /// </summary>
        private void FireDosedEvent(decimal doseWeight)
        {
            Dosed?.Invoke(this, new DosedEventArgs(doseWeight));
        }

        private void FireDosingStartedEvent(float targetWeight)
        {
            DosingStarted?.Invoke(this, new DosingStartedEventArgs(targetWeight));
        }

        private void FireHeadCouplingStatusChangedEvent(Generated.CouplingStatus status)
        {
            HeadCouplingStatusChanged?.Invoke(this, new HeadCouplingStatusChangedEventArgs(status));
        }

        /// <summary>
        /// Only Error, Coupled and Decoupled map; any other status throws
        /// ArgumentOutOfRangeException inside the queued worker task.
        /// </summary>
        private static Generated.CouplingResult GetCouplingResult(Generated.CouplingStatus status)
        {
            switch (status)
            {
                case Generated.CouplingStatus.Error:
                    return Generated.CouplingResult.Failed;
                case Generated.CouplingStatus.Coupled:
                    return Generated.CouplingResult.Coupled;
                case Generated.CouplingStatus.Decoupled:
                    return Generated.CouplingResult.Decoupled;
                default:
                    throw new ArgumentOutOfRangeException("status", "Value {0}.{1} is not supported.".FormatInvariant(typeof(Generated.CouplingStatus).Name, status));
            }
        }

        /// <summary>
        /// Translates the public result type, including Canceled to Cancelled, into the generated
        /// one reported to the server; an unlisted value throws ArgumentOutOfRangeException.
        /// </summary>
        private static Generated.DosingResult GetSimulatedDosingResult(Devices.DosingResult dosingResult)
        {
            switch (dosingResult)
            {
                case Devices.DosingResult.Canceled:
                    return Generated.DosingResult.Cancelled;
                case Devices.DosingResult.PowderTooHard:
                    return Generated.DosingResult.PowderTooHard;
                case Devices.DosingResult.TimeoutFlowTooLow:
                    return Generated.DosingResult.TimeoutFlowTooLow;
                case Devices.DosingResult.Finished:
                    return Generated.DosingResult.Finished;
                case Devices.DosingResult.Error:
                    return Generated.DosingResult.Error;
                case Devices.DosingResult.Overload:
                    return Generated.DosingResult.Overload;
                case Devices.DosingResult.Underload:
                    return Generated.DosingResult.Underload;
                default:
                    throw new ArgumentOutOfRangeException("dosingResult", "Value {0}.{1} is not supported.".FormatInvariant(typeof(Devices.DosingResult).Name, dosingResult));
            }
        }

        /// <summary>
        /// Same value as the pin index passed in the move-result callback.
        /// </summary>
        private const int DosingModuleCouplingPinIndex = 6;
    }
}
