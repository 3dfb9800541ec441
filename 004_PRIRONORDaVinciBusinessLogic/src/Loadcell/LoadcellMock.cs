/*
 * Simulates a load cell: it makes up random weights and sensor readings and plays out tare, zero
 * and adjustment runs, reporting them through the events, properties and callbacks of a load cell
 * service. Start arms timers whose ticks are queued on a shared business worker. The update tick
 * redraws the weight while idle, and the stream tick snapshots the shared MainResult and delivers
 * it to events, one-shot result callbacks and weight observers. Tare and zero rewrite that result
 * through UpdateMainResult under _lockObject. Adjustments walk lists of AdjustmentStep on a pool
 * thread; some steps block until the streamed net reaches an announced load or Clear runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing.WeightObserver;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PhysicalValues;
using PhysicalValues.Precision;
using OperationRefusedException = PRIRONOR.DaVinci.Devices.Loadcell.OperationRefusedException;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    /// <summary>
    /// LoadcellMock.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class LoadcellMock : ILoadcellMock, IDisposable
    {
        /// <summary>
        /// Timer periods in milliseconds: the stream tick every 250 ms, a new random weight every 5
        /// s and a FACT schedule check every 30 s. The two ranges scale NextDouble for the sensor
        /// readings, humidity from 0 to 100 and temperature from 0 to 40.
        /// </summary>
        private const int StreamFrequency = 250;
        private const int UpdateFrequency = 5 * 1000;
        private const int FactTriggerFrequency = 30 * 1000;
        private const int HumidityRange = 100;
        private const int TemperatureRange = 40;
        
        /// <summary>
        /// Set only when the injected settings are a LoadcellSettingsMock. The operating-mode and
        /// custom-unit subscriptions, the FACT schedule and the adjustment members take their
        /// values from it.
        /// </summary>
        private readonly LoadcellSettingsMock _settingsMock;
        /// <summary>
        /// Guards _result, the one-shot result callbacks, _clearCalled and the disposed flag. Code
        /// that holds it may also take _unitLock, because UpdateMainResult reads DisplayUnit. Code
        /// that holds _unitLock never takes this lock, so the order is always _lockObject before
        /// _unitLock.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Starts signalled. WaitForZero and WaitForExternalWeight reset it and block on it; their
        /// weight handlers or Clear set it to release the adjustment step.
        /// </summary>
        private readonly ManualResetEvent _adjustmentWeightHandle = new ManualResetEvent(true);

        /// <summary>
        /// Guards only the three unit fields. The unit setters release it before they raise
        /// PropertyChanged and queue an update.
        /// </summary>
        private readonly object _unitLock = new object();
        private static readonly Random RandomGenerator = new Random();
        /// <summary>
        /// Total range in the definition unit; its Maximum bounds every random weight drawn by
        /// GetRandomWeightValue.
        /// </summary>
        private readonly Range<decimal> _rangeDefinition;
        private readonly WeightUnit _rangeUnit;
        private readonly IDeadLoadMock _deadLoadMock;
        private readonly System.Threading.Timer _streamTimer;
        private readonly System.Threading.Timer _updateTimer;
        private readonly System.Threading.Timer _intervalWeighingUpdateTimer;
        private readonly System.Threading.Timer _factTriggerTimer;
        /// <summary>
        /// Zero formatted with the definition's decimal places, for example "0.000" for three
        /// places. Every operation that zeroes the net or the tare uses it as the new value.
        /// </summary>
        private readonly string _emptyValue;

        /// <summary>
        /// Maps each readability to the number of trailing characters AdjustWithReadability blanks,
        /// which is also how often GetUnitRangeResolution multiplies by 10: 0 for 1d to 5d, 1 for
        /// 10d to 50d, 2 for 100d to 500d and 3 for 1000d. A readability that is not in the table
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Readability, int> ReadibilityDistanceValue = new Dictionary<Readability, int>
        {
            { Readability.Readability1d, 0 },
            { Readability.Readability2d, 0 },
            { Readability.Readability5d, 0 },
            { Readability.Readability10d, 1 },
            { Readability.Readability20d, 1 },
            { Readability.Readability50d, 1 },
            { Readability.Readability100d, 2 },
            { Readability.Readability200d, 2 },
            { Readability.Readability500d, 2 },
            { Readability.Readability1000d, 3 },
        };

        /// <summary>
        /// Base for Uptime. It is reset when the uptime no longer fits the timestamp bytes.
        /// </summary>
        private DateTime _startTime;
        private InternalWeightPosition _internalWeights = InternalWeightPosition.Unknown;
        private WeightUnit _infoUnit;
        private WeightUnit _displayUnit;
        private WeightUnit _hostUnit;
        /// <summary>
        /// The single current result, shared by the timers, the tare and zero operations and the
        /// adjustment waits. It is null until Start or the first UpdateMainResult creates it, and
        /// the timer paths skip their work while it is null.
        /// </summary>
        private MainResult _result;
        private SensorValues _sensorValues;
        /// <summary>
        /// Tare set by SetTare or StartTare and cleared by ClearTare, StartZero and
        /// ZeroImmediately. GetTare reports it, or 0 when it is null.
        /// </summary>
        private WeightValue _tareValue;
        /// <summary>
        /// While this holds the fixed default, no tare has been stamped since Start.
        /// UpdateTareTimestamp replaces it only in that case.
        /// </summary>
        private DateTime _tareTimestamp = DefaultTareTimestamp;
        private bool _disposed;
        /// <summary>
        /// One-shot callbacks. A stream tick hands each one the next snapshot and clears it; the
        /// Cancel methods end them early.
        /// </summary>
        private Action<MainResult> _createMainResultCallback;
        private Action<MainResult> _createMeanValueResultCallback;
        private Action<HostResult> _createHostResultCallback;
        private AdjustmentState _adjustmentState;
        private AdjustmentStateMachineState _adjustmentStateMachineState;
        private OperatingState _operatingState;
        private BalanceWeightState _balanceWeightState;
        private readonly Collection<IWeightObserver> _weightObservers;
        /// <summary>
        /// Set by Clear and reset when each adjustment starts. ExecuteAdjustment checks it after
        /// every step and aborts when it is set.
        /// </summary>
        private bool _clearCalled;
        /// <summary>
        /// Only the sign is read. A negative delay makes the stream tick hold the main result
        /// callback until the display weight is stable.
        /// </summary>
        private decimal _mainResultCaptureDelay = 0;

        /// <summary>
        /// Volatile because ZeroTareInitiator reads it without the lock while the tare and zero
        /// work items set and reset it.
        /// </summary>
        private volatile Initiator _zeroTareInitiator;
        private IWorker _businessWorker;

        /// <summary>
        /// Resolves the settings, starts all three units at the definition unit and creates the
        /// four timers stopped, with a due time of Timeout.Infinite, so nothing ticks until Start
        /// arms them. Throws when either argument is null. AdjustmentDelay starts at 1000 ms, the
        /// pause each ordinary adjustment step takes.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public LoadcellMock(
            ILoadcellSettings loadcellSettings,
            IDeadLoadMock deadLoadMock)
        {
            _startTime = DateTime.UtcNow;
            var settings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _settingsMock = settings as LoadcellSettingsMock;

            // An operating-mode change resets the adjustment state machine. Both subscriptions
            // exist only when the settings are a LoadcellSettingsMock.
            if (_settingsMock != null)
            {
                _settingsMock.OperatingModeChanged += SettingsOperatingModeChanged;
                // A new custom unit (a piece reference) applies to the weight at once, as a new
                // display unit does.
                _settingsMock.CustomUnitChanged += (sender, e) => ThreadPoolDispatcher.QueueUserWorkItem(() => OnUpdateTimer(this));
            }

            _rangeDefinition = settings.TotalRange.Range;
            // The range maximum is in this unit, and GetRandomWeightValue converts through it to
            // and from the display unit.
            _rangeUnit = settings.DefinitionUnit;
            _infoUnit = _rangeUnit;
            _displayUnit = _rangeUnit;
            _hostUnit = _rangeUnit;
            _deadLoadMock = ParameterHelper.ThrowIfNull(deadLoadMock, "deadLoadMock");

            _emptyValue = 0.ToString("F" + settings.DefinitionDP, CultureInfo.InvariantCulture);
            AdjustmentDelay = 1000;

            _weightObservers = new Collection<IWeightObserver>();

            // The state argument is this instance, but each handler ignores it and works on the
            // instance fields.
            _streamTimer = new System.Threading.Timer(OnStreamTimer, this, Timeout.Infinite, Timeout.Infinite);
            _updateTimer = new System.Threading.Timer(OnUpdateTimer, this, Timeout.Infinite, Timeout.Infinite);
            _intervalWeighingUpdateTimer = new System.Threading.Timer(OnIntervalWeighingUpdateTimer, this, Timeout.Infinite, Timeout.Infinite);
            _factTriggerTimer = new System.Threading.Timer(OnFactTriggerTimer, this, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Resolved lazily by name from the service locator under _lockObject. The named worker
        /// must be registered by the time the first tick, observer registration or other caller
        /// reads this property, not when the constructor runs.
        /// </summary>
        private IWorker BusinessWorker
        {
            get
            {
                lock (_lockObject)
                {
                    if (_businessWorker == null)
                    {
                        _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
                    }

                    return _businessWorker;
                }
            }
        }

        /// <summary>
        /// User mode restarts the state machine at StateUserAutostartNotExecuted; every other mode
        /// restarts it at StateServiceAutostartNotExecuted.
        /// </summary>
        private void SettingsOperatingModeChanged(object sender, EventArgs e)
        {
            AdjustmentStateMachineState = _settingsMock.OperatingMode == OperatingMode.OperatingModeUser
                ? AdjustmentStateMachineState.StateUserAutostartNotExecuted
                : AdjustmentStateMachineState.StateServiceAutostartNotExecuted;
        }

        /// <summary>
        /// Runs UpdateResult at once on the calling thread. The stream step then goes through
        /// HandleTimerAsync, so it runs on the business worker only while the service is Activated.
        /// </summary>
        public void ForceUpdate()
        {
            UpdateResult();
            OnStreamTimer(this);
        }

        /// <summary>
        /// These are test hooks. SetTare calls SetResult without a null check and swallows the
        /// resulting exception.
        /// </summary>
        public Func<bool> IsRandom { get; set; }
        /// <summary>
        /// Consulted only when IsRandom and SetResult are also set, and only when IsRandom returns
        /// false.
        /// </summary>
        public Func<MainResult, MainResult> GetNextResult { get; set; }
        public Action<MainResult> SetResult { get; set; }
        public Func<SensorValues, SensorValues> GetNextSensorValues { get; set; }

        /// <summary>
        /// Receives the default result of each adjustment before its steps run. Its return decides
        /// the reported state and deviations unless a step fails or Clear aborts the run.
        /// </summary>
        public Func<AdjustmentResult, AdjustmentResult> GetNextAdjustmentResult { get; set; }

        /// <summary>
        /// Copies the event to a local first, so a handler removed between the null check and the
        /// call cannot cause a NullReferenceException.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            var eventHandler = PropertyChanged;

            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        private void RaiseServiceStatusChanged(ServiceStatus status)
        {
            var eh = ServiceStatusChanged;
            if (eh != null)
            {
                eh(this, new RpcServiceStatusChangedEventArgs(status));
            }
        }

        /// <summary>
        /// Called by the update timer and by ForceUpdate. While idle it redraws the weight: the
        /// tare is carried over, converted into the display unit if that unit changed, and a new
        /// random net is put on it. When all three hooks are set, IsRandom chooses between pushing
        /// the result to SetResult and replacing it with GetNextResult. Values from GetNextResult
        /// are blanked for readability and converted to grams again. The min-weigh status and the
        /// sensor values are refreshed last.
        /// </summary>
        private void UpdateResult()
        {
            lock (_lockObject)
            {
                if (!_disposed && _result != null)
                {
                    // While taring, zeroing or adjusting, the weight is left as it is. A load
                    // announced by an adjustment wait therefore stays on the pan until the wait
                    // ends and the state returns to Idle.
                    if (OperatingState == OperatingState.Idle)
                    {
                        // A tare kept over a change of the display unit is taken into the new unit: 20 g shows as
                        // 20000 mg.
                        if (_result.DisplayWeight.Properties.Unit != DisplayUnit)
                        {
                            var customUnit = ServiceLocator.Default.GetInstance<ILoadcellSettings>().GetCustomUnit(CustomUnit.CustomUnit1);
                            _result.DisplayWeight.TareValue.Value = WeightHelper.GetFormattedWeight(_result.DisplayWeight.Properties.Unit.ConvertTo(
                                DisplayUnit, WeightHelper.GetWeightValue(_result.DisplayWeight.TareValue.Value), customUnit, false));
                        }

                        UpdateMainResult(GetRandomWeightValue(), _result.DisplayWeight.TareValue.Value, _result.DisplayWeight.TareValue.Status);
                    }

                    if (GetNextResult != null && SetResult != null && IsRandom != null)
                    {
                        if (IsRandom())
                        {
                            SetResult(_result);
                        }
                        else
                        {
                            // The hook receives the current result, and its return value replaces
                            // it outright.
                            _result = GetNextResult(_result);
                            
                            // Values from the hook are blanked like the random ones, so the
                            // readability applies whichever source produced them.
                            _result.DisplayWeight.GrossValue.Value = AdjustWithReadability(_result.DisplayWeight.GrossValue.Value);
                            _result.DisplayWeight.NetValue.Value = AdjustWithReadability(_result.DisplayWeight.NetValue.Value);
                            _result.DisplayWeight.TareValue.Value = AdjustWithReadability(_result.DisplayWeight.TareValue.Value);

                            // The gram values must follow the hook's values, because
                            // RaiseMainWeightUpdate builds its gram sample from WeightInGram.
                            var ls = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

                            var customUnit = ls.GetCustomUnit(CustomUnit.CustomUnit1);
                            var grossGram = _result.DisplayWeight.Properties.Unit.ConvertTo(
                                               WeightUnit.Gram,
                                               WeightHelper.GetWeightValue(_result.DisplayWeight.GrossValue.Value),
                                               customUnit, false);

                            var netGram = _result.DisplayWeight.Properties.Unit.ConvertTo(
                                             WeightUnit.Gram,
                                             WeightHelper.GetWeightValue(_result.DisplayWeight.NetValue.Value),
                                             customUnit, false);

                            var tareGram = _result.DisplayWeight.Properties.Unit.ConvertTo(
                                              WeightUnit.Gram,
                                              WeightHelper.GetWeightValue(_result.DisplayWeight.TareValue.Value), customUnit, false);

                            _result.WeightInGram = new WeightWithoutUnit
                            {
                                GrossWeight = WeightHelper.GetFormattedWeight(grossGram),
                                NetWeight = WeightHelper.GetFormattedWeight(netGram),
                                TareWeight = WeightHelper.GetFormattedWeight(tareGram)
                            };
                        }
                    }

                    // Runs on both branches and after any hook, so the min-weigh status reflects
                    // the final net.
                    UpdateMinWeigh(_result);
                    UpdateSensorValues();
                }
            }
        }

       /// <summary>
       /// When GetNextSensorValues is set, it receives the random values and its return value is
       /// kept instead.
       /// </summary>
       private void UpdateSensorValues()
        {
            var mock = GetRandomSensorValues();
            _sensorValues = GetNextSensorValues != null ? GetNextSensorValues(mock) : mock;
        }

        /// <summary>
        /// Each array holds three readings spaced by 1. A humidity draw of 37.5 gives 37.5, 38.5
        /// and 39.5; temperature is spread the same way over 0 to 40.
        /// </summary>
        private static SensorValues GetRandomSensorValues()
        {
            var sensorValues = new SensorValues
            {
                Humidity = new float[3],
                Temperature = new float[3]
            };

            sensorValues.Humidity[0] = (float)(RandomGenerator.NextDouble() * HumidityRange);
            sensorValues.Humidity[1] = sensorValues.Humidity[0] + 1;
            sensorValues.Humidity[2] = sensorValues.Humidity[0] + 2;
 
            sensorValues.Temperature[0] = (float)(RandomGenerator.NextDouble() * TemperatureRange);
            sensorValues.Temperature[1] = sensorValues.Temperature[0] + 1;
            sensorValues.Temperature[2] = sensorValues.Temperature[0] + 2;
            return sensorValues;
        }

        /// <summary>
        /// Draws a net from 0 up to the range maximum minus the tare. The tare, read in the display
        /// unit, is first converted into the range unit, so that gross stays below the maximum.
        /// With a 220 g range and a 20 g tare, the draw lies below 200 g; it is then converted back
        /// into the display unit, formatted and blanked for readability. A tare that does not parse
        /// counts as 0.
        /// </summary>
        private string GetRandomWeightValue()
        {
            var ls = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var customUnit = ls.GetCustomUnit(CustomUnit.CustomUnit1);
            var tare = NumberHelper.ParseDecimalNormalized(_result.DisplayWeight.TareValue.Value) ?? 0;
            var tareNative = _displayUnit.ConvertTo(_rangeUnit, tare, customUnit).Value;
            var random = (decimal)(RandomGenerator.NextDouble() * (double)(_rangeDefinition.Maximum - tareNative));
            var adjustedRandom = _rangeUnit.ConvertTo(DisplayUnit, random, customUnit);

            var formattedRandom = WeightHelper.GetFormattedWeight(adjustedRandom);
            var result = AdjustWithReadability(formattedRandom);
            return result;
        }

        /// <summary>
        /// Replaces the last characters with spaces instead of removing them, so the string keeps
        /// its length. With Readability10d (distance 1), "12.345" becomes "12.34 "; with
        /// Readability100d it becomes "12.3  ".
        /// </summary>
        private string AdjustWithReadability(string weight)
        {
            var distance = ReadibilityDistanceValue[Readability];
            if (distance == 0)
            {
                return weight;
            }

            var length = weight.Length;
            var goodPart = length - distance;

            return weight.Substring(0, goodPart).PadRight(length, ' ');
        }

        /// <summary>
        /// Timer callbacks arrive on the thread pool. Both callbacks hand their work to
        /// HandleTimerAsync, so it runs on the business worker.
        /// </summary>
        private void OnUpdateTimer(object state)
        {
            HandleTimerAsync(UpdateResult);
        }

        private void OnStreamTimer(object state)
        {
            HandleTimerAsync(ProcessStreamUpdate);
        }

        /// <summary>
        /// Time of the previous FACT check; scheduled times after it and up to now are due.
        /// </summary>
        private DateTime _lastFactCheck = DateTime.MinValue;

        // Every FactTriggerFrequency it
        // raises a pending Timer adjustment when one of today's enabled FACT times (settings mock)
        // has passed since the previous check. The first tick only sets the starting point.
        private void OnFactTriggerTimer(object state)
        {
            HandleTimerAsync(CheckFactTimeTrigger);
        }

        /// <summary>
        /// Reads and replaces _lastFactCheck before any other check, so each call closes the window
        /// it covers. Example: previous check at 07:59:50, now 08:00:20 and an enabled slot at
        /// 08:00. The slot lies in (07:59:50, 08:00:20], so one Timer adjustment is raised; the
        /// next window starts at 08:00:20 and does not fire it again.
        /// </summary>
        private void CheckFactTimeTrigger()
        {
            var now = DateTime.Now;
            var lastCheck = _lastFactCheck;
            _lastFactCheck = now;

            if (_disposed || _settingsMock == null || lastCheck == DateTime.MinValue)
            {
                return;
            }

            if (!_settingsMock.IsFactEnabled || _settingsMock.FactTimeTrigger == null)
            {
                return;
            }

            if (GetScheduledTimes(_settingsMock.FactTimeTrigger).Any(time => time > lastCheck && time <= now))
            {
                RaisePendingAdjustment(AdjustmentTrigger.Timer);
            }
        }

        /// <summary>
        /// Ticks are dropped, not deferred, after dispose or while the service is not Activated.
        /// Dispose takes the same lock, so it runs either before this check or after the task is
        /// queued. The queued steps check _disposed again when they run.
        /// </summary>
        private void HandleTimerAsync(Action action)
        {
            lock (_lockObject)
            {
                if (_disposed || ServiceStatus != ServiceStatus.Activated)
                {
                    return;
                }

                BusinessWorker.DoTask(action);
            }
        }

        /// <summary>
        /// Works in two phases. Under both locks it refreshes the host weight, publishes the
        /// display weight, takes each pending one-shot callback and clears it so it fires once, and
        /// makes deep copies of the host weight and the result. Events, callbacks and observers
        /// then run outside the locks on those copies, so later ticks cannot change what the
        /// receivers were given.
        /// </summary>
        private void ProcessStreamUpdate()
        {
            MainResult mainResult = null;
            NetWeightSample hostWeight = null;
            Action<MainResult> mainResultCallback = null;
            Action<MainResult> meanValueResultCallback = null;
            Action<HostResult> hostResultCallback = null;
            CustomUnitDefinition customUnitDefinition = null;

            lock (_lockObject)
            {
                lock (_unitLock)
                {
                    if (!_disposed && _result != null)
                    {
                        var ls = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                        customUnitDefinition = ls.GetCustomUnit(CustomUnit.CustomUnit1);

                        UpdateHostWeight();

                        DisplayWeight = _result.DisplayWeight;

                        if (MainResultCallback != null)
                        {
                            // A non-negative capture delay takes the callback on this tick. A
                            // negative delay leaves it pending until a tick whose display weight
                            // is stable.
                            if (_mainResultCaptureDelay >= 0 || DisplayWeight.Properties.Stable)
                            {
                                mainResultCallback = MainResultCallback;
                                MainResultCallback = null;
                            }
                        }

                        if (MeanValueResultCallback != null)
                        {
                            meanValueResultCallback = MeanValueResultCallback;
                            MeanValueResultCallback = null;
                        }

                        if (HostResultCallback != null)
                        {
                            hostResultCallback = HostResultCallback;
                            HostResultCallback = null;
                        }

                        hostWeight = Copy(HostWeight);
                        mainResult = Copy(_result);
                    }
                }
            }

            // These events are raised on every tick, even when there is no result. The host event
            // then carries a null sample, and the main weight event is skipped.
            RaiseSensorValuesUpdate();
            RaiseHostWeightUpdate(hostWeight, customUnitDefinition);
            RaiseMainWeightUpdate(mainResult, customUnitDefinition);

            if (meanValueResultCallback != null)
            {
                meanValueResultCallback(mainResult);
            }

            // An alibi record is written only when an alibi memory service is registered,
            // supported and enabled. Its next id goes into the record and into the result handed
            // to the callback.
            if (mainResultCallback != null && mainResult != null)
            {
                IAlibiMemory am;
                if (ServiceLocator.Default.TryGetInstance(out am) && am.IsSupported == true && am.IsEnabled == true)
                {
                    var amm = (AlibiMemoryMock)am;
                    var n = amm.GetNextAlibiId;
                    amm.AddAlibiRecordToInternalCache(new AlibiRecord(
                        n,
                        mainResult.Properties.LocalTimestamp,
                        mainResult.DisplayWeight.NetValue.Value,
                        mainResult.DisplayWeight.TareValue.Value,
                        mainResult.DisplayWeight.Properties.Unit,
                        mainResult.DisplayWeight.TareValue.Status,
                        mainResult.Properties.State != ResultState.AutoZeroOff));

                            mainResult.Properties.AlibiId=n;
                }

                // The copy's timestamp is replaced with the moment of delivery, so the callback
                // sees when the result was taken, not when the weight was last recomputed.
                var utcStamp = DateTime.UtcNow;
                mainResult.Properties.Timestamp = ToSensorTimestamp(utcStamp);
                mainResultCallback(mainResult);
            }

            // The host result reuses the copy's display weight and properties. When both callbacks
            // fire on the same tick, it therefore carries the alibi id and delivery timestamp set
            // above.
            if (hostResultCallback != null && mainResult != null)
            {
                var hostResult = new HostResult
                {
                    HostWeight = mainResult.DisplayWeight,
                    Properties = mainResult.Properties
                };

                hostResultCallback(hostResult);
            }

            // Observers get the copy's display weight. The observer collection is changed only by
            // tasks queued on the business worker, the same worker that runs this step.
            if (mainResult != null)
            {
                foreach (var observer in _weightObservers)
                {
                    observer.AnalyzeWeightValue(mainResult.DisplayWeight, customUnitDefinition);
                }
            }
        }

        /// <summary>
        /// The gram sample reuses the gross and net from WeightInGram together with the net status.
        /// The event also carries the display weight, the info weight and the custom unit
        /// definition read on this tick.
        /// </summary>
        private void RaiseMainWeightUpdate(MainResult mainResult, CustomUnitDefinition customUnit)
        {
            var eh = MainWeightUpdate;

            if (eh != null && mainResult != null)
            {
                var gramWeightSample = new GramWeightSample(mainResult.WeightInGram.GrossWeight,
                    mainResult.WeightInGram.NetWeight,
                    WeightUnit.Gram,
                    mainResult.DisplayWeight.NetValue.Status);

                eh(this, new MainWeightUpdateEventArgs(
                    StreamState.Ok,
                    mainResult.DisplayWeight,
                    mainResult.InfoWeight,
                    customUnit,
                    gramWeightSample));
            }
        }

        private void RaiseHostWeightUpdate(NetWeightSample hostWeight, CustomUnitDefinition customUnit)
        {
            var eh = HostWeightUpdate;
            if (eh != null)
            {
                eh(this, new HostWeightUpdateEventArgs(StreamState.Ok, hostWeight, customUnit));
            }
        }

        private void RaiseSensorValuesUpdate()
        {
            var eh = SensorValuesUpdate;
            if (eh != null)
            {
                eh(this, new SensorValuesUpdateEventArgs(StreamState.Ok, _sensorValues));
            }
        }

        /// <summary>
        /// Applies only in SystemStandard mode and only to an Available net. Tiers 1 to 3 are tried
        /// in order; the first complete tier whose tare limit, converted into the display unit, is
        /// at least the current tare supplies the smallest allowed net. Example: tier 1 has tare
        /// limit 10 g and smallest net 2 g; with tare 5 g and net 1.5 g, net and gross become
        /// BelowMinWeight. If no tier matches, or the net limit fails to convert, the limit stays
        /// -1, so a net of -1 or more stays Available.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static void UpdateMinWeigh(MainResult result)
        {
            var ls = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            if (ls.MinWeighMode != MinWeighMode.SystemStandard
                || result.DisplayWeight.NetValue.Status != WeightStatus.Available)
            {
                return;
            }

            decimal limitMin = -1;
            var minWeighLimits = ls.MinWeighValues.MinWeighLimits;
            var unit = result.DisplayWeight.Properties.Unit;
            var netKg = NumberHelper.ParseDecimalNormalized(result.DisplayWeight.NetValue.Value);
            var tareKg = NumberHelper.ParseDecimalNormalized(result.DisplayWeight.TareValue.Value);

            if (MinWeighLimits.IsMinWeighComplete(minWeighLimits.TareWeight1, minWeighLimits.SmallestNetWeight1)
                && tareKg <= minWeighLimits.TareWeight1.Unit.ConvertTo(unit, minWeighLimits.TareWeight1.Value, false))
            {
                var convertedLimit = minWeighLimits.SmallestNetWeight1.Unit.ConvertTo(unit, minWeighLimits.SmallestNetWeight1.Value, false);
                limitMin = convertedLimit ?? limitMin;
            }
            else if (MinWeighLimits.IsMinWeighComplete(minWeighLimits.TareWeight2, minWeighLimits.SmallestNetWeight2)
                     && tareKg <= minWeighLimits.TareWeight2.Unit.ConvertTo(unit, minWeighLimits.TareWeight2.Value, false))
            {
                var convertedLimit = minWeighLimits.SmallestNetWeight2.Unit.ConvertTo(unit, minWeighLimits.SmallestNetWeight2.Value, false);
                limitMin = convertedLimit ?? limitMin;
            }
            else if (MinWeighLimits.IsMinWeighComplete(minWeighLimits.TareWeight3, minWeighLimits.SmallestNetWeight3)
                     && tareKg <= minWeighLimits.TareWeight3.Unit.ConvertTo(unit, minWeighLimits.TareWeight3.Value, false))
            {
                var convertedLimit = minWeighLimits.SmallestNetWeight3.Unit.ConvertTo(unit, minWeighLimits.SmallestNetWeight3.Value, false);
                limitMin = convertedLimit ?? limitMin;
            }

            result.DisplayWeight.NetValue.Status = netKg < limitMin ? WeightStatus.BelowMinWeight : WeightStatus.Available;
            result.DisplayWeight.GrossValue.Status = result.DisplayWeight.NetValue.Status;
        }

        /// <summary>
        /// Builds a stable display sample from a net string and a tare string. Gross is their sum,
        /// and all three values are formatted with the unit's precision: net "3.000" and tare
        /// "2.000" in a three-decimal unit give gross "5.000". Gross and net are Available, and the
        /// tare keeps the given status and unit.
        /// </summary>
        private static FullWeightSample CreateSample(string weight, string tare, TareStatus tareStatus, WeightUnit unit, CustomUnitDefinition customUnit)
        {
            var dweight = NumberHelper.ParseDecimalNormalized(weight);
            var dtare = NumberHelper.ParseDecimalNormalized(tare);
            var format = "{0:F" + unit.GetPrecision(customUnit) + "}";
            return new FullWeightSample
            {
                GrossValue = new RoundedWeight
                {
                    Status = WeightStatus.Available,
                    Value = StringHelper.Format(format, dweight + dtare),
                },
                NetValue = new RoundedWeight
                {
                    Status = WeightStatus.Available,
                    Value = StringHelper.Format(format, dweight)
                },
                TareValue = new TareWeight
                {
                    Status = tareStatus,
                    Value = StringHelper.Format(format, dtare),
                    Unit = unit
                },
                Properties = new WeightProperties
                {
                    Stable = true,
                    Unit = unit
                }
            };
        }

        /// <summary>
        /// Wraps a net value, which both callers have already formatted, in an Available sample
        /// with the given stability and unit.
        /// </summary>
        private static NetWeightSample CreateNetSample(string weight, bool stable, WeightUnit unit, CustomUnitDefinition customUnit)
        {
            var format = "{0:F" + unit.GetPrecision(customUnit) + "}";
            return new NetWeightSample()
            {
                NetValue = new RoundedWeight()
                {
                    Value = StringHelper.Format(format, weight),
                    Status = WeightStatus.Available
                },
                Properties = new WeightProperties()
                {
                    Stable = stable,
                    Unit = unit
                }
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate;
        public event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate;
        public event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate;

        public event EventHandler<SensorValuesUpdateEventArgs> SensorValuesUpdate;
        public event EventHandler<AdjustmentPendingEventArgs> AdjustmentPending;
        public event EventHandler<AdjustmentStateMachineStateUpdateEventArgs> AdjustmentStateMachineStateUpdate;
        public event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate;
        public event EventHandler ServiceModeRequested;
        public event EventHandler<AlibiRecordWriteErrorEventArgs> AlibiRecordWriteErrorEvent;
        public event EventHandler<ExpectedLoadEventArgs> ExpectedLoadUpdate;

        public byte HostWeightUpdateRate { get; set; }
        public byte WeighingDisplayWeightUpdateRate { get; set; }
        public WeightChannel WeighingDisplayWeightChannel { get; set; }
        public SensorValuesUpdateMode SensorValuesUpdateMode { get; set; }
        public byte MainWeightUpdateRate { get; set; }

        /// <summary>
        /// The setter raises PropertyChanged only when the value really changes. StateChanged is
        /// raised by UpdateState, not here.
        /// </summary>
        public AdjustmentState AdjustmentState
        {
            get
            {
                return _adjustmentState;
            }

            private set
            {
                if (value != _adjustmentState)
                {
                    _adjustmentState = value;
                    FirePropertyChanged("AdjustmentState");
                }
            }
        }

        /// <summary>
        /// Public setter. A change raises both PropertyChanged and
        /// AdjustmentStateMachineStateUpdate; setting an equal value raises neither.
        /// </summary>
        public AdjustmentStateMachineState AdjustmentStateMachineState
        {
            get
            {
                return _adjustmentStateMachineState;
            }

            set
            {
                if (value != _adjustmentStateMachineState)
                {
                    _adjustmentStateMachineState = value;
                    FirePropertyChanged("AdjustmentStateMachineState");
                    RaiseAdjustmentStateMachineStateUpdate(_adjustmentStateMachineState);
                }
            }
        }

        public OperatingState OperatingState
        {
            get
            {
                return _operatingState;
            }

            private set
            {
                if (value != _operatingState)
                {
                    _operatingState = value;
                    FirePropertyChanged("OperatingState");
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public BalanceWeightState BalanceWeightState
        {
            get
            {
                return _balanceWeightState;
            }

            private set
            {
                if (value != _balanceWeightState)
                {
                    _balanceWeightState = value;
                    FirePropertyChanged("BalanceWeightState");
                }
            }
        }

        /// <summary>
        /// Sets both states, each raising its own PropertyChanged, then raises StateChanged once
        /// with the new and old values if either state changed. Calls after dispose are ignored.
        /// The callers in this class release _lockObject before calling it, so StateChanged
        /// handlers run outside that lock.
        /// </summary>
        public void UpdateState(OperatingState operatingState, AdjustmentState adjustmentState)
        {
            if (_disposed)
            {
                return;
            }

            var oldOperatingState = OperatingState;
            var oldAdjustmentState = AdjustmentState;
            OperatingState = operatingState;
            AdjustmentState = adjustmentState;
            if (oldOperatingState != operatingState || oldAdjustmentState != adjustmentState)
            {
                var eventHandler = StateChanged;

                if (eventHandler != null)
                {
                    eventHandler(
                        this,
                        new StateChangedEventArgs(operatingState, adjustmentState, oldOperatingState, oldAdjustmentState));
                }
            }
        }

        /// <summary>
        /// Raises BalanceWeightStateUpdate only when the state changes, whereas
        /// RaiseBalanceWeightStateUpdate raises it unconditionally.
        /// </summary>
        public void UpdateBalanceWeightState(BalanceWeightState state)
        {
            if (_disposed)
            {
                return;
            }

            var oldState = BalanceWeightState;
            BalanceWeightState = state;
            if (oldState != state)
            {
                var eventHandler = BalanceWeightStateUpdate;

                if (eventHandler != null)
                {
                    eventHandler(this, new BalanceWeightStateUpdateEventArgs(state));
                }
            }
        }

        /// <summary>
        /// Returns the last generated set. It is null until the first UpdateResult that finds a
        /// result.
        /// </summary>
        public SensorValues GetSensorValues()
        {
            return _sensorValues;
        }

        /// <summary>
        /// Turns the current gross into the net and zeroes the tare, then pushes the result to
        /// SetResult when that hook is set. Example: gross "25.000" with tare "5.000" becomes net
        /// 25.000, tare 0.000 and gross 25.000.
        /// </summary>
        public void ClearTare()
        {
            _tareValue = null;
            lock (_lockObject)
            {
                _tareTimestamp = DateTime.UtcNow;
                UpdateMainResult(_result.DisplayWeight.GrossValue.Value, _emptyValue, TareStatus.NoTare);
                SetResult.InvokeIfNotNull(_result);
            }
        }

        /// <summary>
        /// Puts the given tare on an empty pan: net becomes zero, tare becomes the given weight
        /// written in invariant culture, and the status is Pretared. The weight is taken as a
        /// number in the display unit; its Unit field is used only by GetTare.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SetTare(WeightValue tareValue)
        {
            ParameterHelper.ThrowIfNull(tareValue, "tareValue");

            _tareValue = tareValue;
            try
            {
                _tareTimestamp = DateTime.UtcNow;

                UpdateMainResult(_emptyValue, tareValue.Weight.ToString(CultureInfo.InvariantCulture), TareStatus.Pretared);
                SetResult(_result);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports the stored tare, or 0 when there is none, formatted with the balance precision.
        /// Any magnitude above 1e-9 counts as Tared. The unit is the stored tare's unit, or the
        /// display unit when there is no tare.
        /// </summary>
        public TareWeightResult GetTare()
        {
            var weight = _tareValue != null ? _tareValue.Weight : 0;
            var formattedWeight = WeightHelper.GetFormattedWeight((decimal)weight, ServiceLocator.Default.GetInstance<ILoadcellSettings>().BalancePrecision);

            UpdateTareTimestamp(weight);

            return new TareWeightResult
            {
                TareWeight = new TareWeight
                {
                    RangeIndex = 0,
                    Status = Math.Abs(weight) > 0.000000001 ? TareStatus.Tared : TareStatus.NoTare,
                    Value = formattedWeight,
                    Unit = _tareValue != null ? _tareValue.Unit : _displayUnit
                },
                TareTimestamp = ToSensorTimestamp(_tareTimestamp)
            };
        }

        /// <summary>
        /// Only the first read of a nonzero tare after a reset sets the stamp; later reads keep the
        /// stamp they find.
        /// </summary>
        private void UpdateTareTimestamp(double weight)
        {
            if (Math.Abs(weight) > 0.000000001 && _tareTimestamp == DefaultTareTimestamp)
            {
                _tareTimestamp = DateTime.UtcNow;
            }
        }

        public FullWeightSample DisplayWeight { get; private set; }

        /// <summary>
        /// The setter holds _unitLock only for the assignment. It raises PropertyChanged for
        /// DisplayUnit and for its alias WeighingDisplayUnit, then queues an update, so a kept tare
        /// is converted into the new unit on the next idle UpdateResult.
        /// </summary>
        public WeightUnit DisplayUnit
        {
            get
            {
                lock (_unitLock)
                {
                    return _displayUnit;
                }
            }

            set
            {
                lock (_unitLock)
                {
                    _displayUnit = value;
                }

                FirePropertyChanged("DisplayUnit");
                FirePropertyChanged("WeighingDisplayUnit");

                ThreadPoolDispatcher.QueueUserWorkItem(() => OnUpdateTimer(this));
            }
        }

        /// <summary>
        /// The new unit applies at the next UpdateMainResult, which converts the display net into
        /// it for InfoWeight.
        /// </summary>
        public WeightUnit InfoUnit
        {
            get
            {
                lock (_unitLock)
                {
                    return _infoUnit;
                }
            }

            set
            {
                lock (_unitLock)
                {
                    _infoUnit = value;
                }

                FirePropertyChanged("InfoUnit");

                ThreadPoolDispatcher.QueueUserWorkItem(() => OnUpdateTimer(this));
            }
        }

        public NetWeightSample HostWeight { get; private set; }

        /// <summary>
        /// Read by UpdateHostWeight on each stream tick; the setter also queues an update.
        /// </summary>
        public WeightUnit HostUnit
        {
            get
            {
                lock (_unitLock)
                {
                    return _hostUnit;
                }
            }

            set
            {
                lock (_unitLock)
                {
                    _hostUnit = value;
                }

                FirePropertyChanged("HostUnit");

                ThreadPoolDispatcher.QueueUserWorkItem(() => OnUpdateTimer(this));
            }
        }

        public WeightUnit WeighingDisplayUnit
        {
            get
            {
                return DisplayUnit;
            }
            set
            {
                DisplayUnit = value;
            }
        }

        /// <summary>
        /// The negative-gross check runs synchronously on the caller's thread and reports
        /// TareRefusedNetZeroUnderflow without queuing anything. Otherwise the tare runs on the
        /// thread pool. The work item needs a host weight and a result, which exist only after a
        /// stream tick; without them it reports TareAborted. It holds _lockObject through the 2 s
        /// pause and the callback, and releases it only around UpdateState.
        /// </summary>
        public void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            if (NumberHelper.ParseDecimalNormalized(_result.DisplayWeight.GrossValue.Value).Value < 0)
            {
                if (resultCallback != null)
                {
                    resultCallback(AdjustmentState.TareRefusedNetZeroUnderflow);
                }
            }
            else
            {
                ThreadPoolDispatcher.QueueUserWorkItem(() =>
                {
                    Monitor.Enter(_lockObject);
                    if (HostWeight != null && _result != null)
                    {
                        _zeroTareInitiator = initiator;
                        Monitor.Exit(_lockObject);
                        UpdateState(OperatingState.Taring, AdjustmentState.None);
                        Monitor.Enter(_lockObject);
                        // The current gross becomes the tare: a gross of 12.5 g gives tare 12.5,
                        // net 0.000 and gross 12.5.
                        _tareValue = new WeightValue
                        {
                            Unit = _displayUnit,
                            Weight = _result.DisplayWeight.GrossValue.Value.ParseDouble().Value
                        };
                        _tareTimestamp = DateTime.UtcNow;
                        UpdateMainResult(_emptyValue, _result.DisplayWeight.GrossValue.Value, TareStatus.Tared);
                        SetResult.InvokeIfNotNull(_result);

                        _zeroTareInitiator = Initiator.None;
                        Monitor.Exit(_lockObject);
                        UpdateState(OperatingState.Idle, AdjustmentState.None);
                        Monitor.Enter(_lockObject);
                        Thread.Sleep(2 * 1000);
                        if (resultCallback != null)
                        {
                            resultCallback(AdjustmentState.Ok);
                        }
                    }
                    else if (resultCallback != null)
                    {
                        resultCallback(AdjustmentState.TareAborted);
                    }

                    Monitor.Exit(_lockObject);
                });
            }
        }

        public bool TareImmediately()
        {
            try
            {
                // Only the synchronous gross check can throw here. The load cell answers once the
                // tare is taken, so the call waits for the queued tare; an underflow refusal is not
                // reported and the method still returns true.
                using (var taken = new ManualResetEvent(false))
                {
                    // The callback sets the event whatever state it receives, so TareAborted also
                    // ends the wait.
                    StartTare(state => taken.Set(), Initiator.Service);
                    taken.WaitOne();
                }
            }
            catch (SpectraException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the stored tare and sets net and tare to zero with NoTare, then pauses 2 s and
        /// reports Ok. The initiator is visible through ZeroTareInitiator only while the item runs
        /// and is reset before the state returns to Idle. Without a host weight, that is before the
        /// first stream tick, the item ends without calling back.
        /// </summary>
        public void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                Monitor.Enter(_lockObject);
                if (HostWeight != null)
                {
                    _zeroTareInitiator = initiator;
                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Zeroing, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                    _tareValue = null;
                    UpdateMainResult(_emptyValue, _emptyValue, TareStatus.NoTare);
                    SetResult.InvokeIfNotNull(_result);

                    _zeroTareInitiator = Initiator.None;
                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Idle, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                    _tareTimestamp = DateTime.UtcNow;
                    Thread.Sleep(2 * 1000);
                    // The load cell answers from its own thread: the callback runs without the lock.
                    Monitor.Exit(_lockObject);
                    if (resultCallback != null)
                    {
                        resultCallback(AdjustmentState.Ok);
                    }
                    Monitor.Enter(_lockObject);
                }

                Monitor.Exit(_lockObject);
            });
        }

        public bool ZeroImmediately()
        {
            // The load cell answers once it has zeroed, so the zero runs on the calling thread.
            {
                // Without a host weight nothing is changed, and true is still returned.
                Monitor.Enter(_lockObject);
                if (HostWeight != null)
                {
                    // No initiator is set and there is no pause. A zero clears the tare, as
                    // StartZero does.
                    _tareTimestamp = DateTime.UtcNow;
                    _tareValue = null;

                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Zeroing, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                    UpdateMainResult(_emptyValue, _emptyValue, TareStatus.NoTare);
                    SetResult.InvokeIfNotNull(_result);

                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Idle, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                }

                Monitor.Exit(_lockObject);
            }

            return true;
        }

        /// <summary>
        /// Works like StartZero but sets no initiator and leaves the stored tare, so GetTare keeps
        /// reporting a tare taken earlier. Here the callback runs while the lock is held. Without a
        /// host weight there is no callback.
        /// </summary>
        public void StartInitialZero(Action<AdjustmentState> resultCallback, Initiator initiator)
        {
            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                Monitor.Enter(_lockObject);
                if (HostWeight != null)
                {
                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.InitialZeroing, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                    UpdateMainResult(_emptyValue, _emptyValue, TareStatus.NoTare);
                    SetResult.InvokeIfNotNull(_result);

                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Idle, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                    _tareTimestamp = DateTime.UtcNow;
                    Thread.Sleep(2 * 1000);
                    if (resultCallback != null)
                    {
                        resultCallback(AdjustmentState.Ok);
                    }
                }

                Monitor.Exit(_lockObject);
            });
        }

        public Initiator ZeroTareInitiator
        {
            get
            {
                return _zeroTareInitiator;
            }
        }
        
        /// <summary>
        /// Read on every readability blanking and resolution query; its value must be a key of
        /// ReadibilityDistanceValue.
        /// </summary>
        public Readability Readability { get; set; }

        /// <summary>
        /// Raises AdjustmentPending for any trigger, None included. Only a real trigger in user
        /// mode moves the state machine to StateUserWaitHigherPriorityCallFinish, and that change
        /// raises its own update event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaisePendingAdjustment(AdjustmentTrigger trigger)
        {
            var eh = AdjustmentPending;
            if (eh != null)
            {
                eh(this, new AdjustmentPendingEventArgs(trigger));
            }

            if (trigger != AdjustmentTrigger.None && _settingsMock.OperatingMode == OperatingMode.OperatingModeUser)
            {
                AdjustmentStateMachineState = AdjustmentStateMachineState.StateUserWaitHigherPriorityCallFinish;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseAdjustmentStateMachineStateUpdate(AdjustmentStateMachineState state)
        {
            var eh = AdjustmentStateMachineStateUpdate;
            if (eh != null)
            {
                eh(this, new AdjustmentStateMachineStateUpdateEventArgs(state));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseServiceModeRequested()
        {
            var eh = ServiceModeRequested;
            if (eh != null)
            {
                eh(this, null);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void RaiseBalanceWeightStateUpdate(BalanceWeightState weightState)
        {
            var eh = BalanceWeightStateUpdate;
            if (eh != null)
            {
                eh(this, new BalanceWeightStateUpdateEventArgs(weightState));
            }
        }

        /// <summary>
        /// Runs the steps in order on the calling thread. For each step it applies the nominal load
        /// as the external adjustment weight, publishes the step's adjustment and balance weight
        /// states and runs the action. After a step with a real state has run, each later None step
        /// inspects the last result. An unstable weight costs a 2 s wait plus AdjustmentDelay and
        /// returns MeanStableValueMissing. ZeroReached, OverloadReached, OverZero, UnderZero and
        /// UnErrorLoad map to their own failure states. Clear or Dispose stops the loop after the
        /// current step.
        /// </summary>
        private AdjustmentState ExecuteAdjustment(IList<AdjustmentStep> adjustmentSteps)
        {
            var adjustmentRun = false;

            foreach (var step in adjustmentSteps)
            {
                if (step.NominalValue.HasValue)
                {
                    // The nominal load is taken in the definition unit, whatever unit the load
                    // passed to StartServiceAdjustment had.
                    SetExternalAdjustmentWeight(new WeightValue() { Unit = _settingsMock.DefinitionUnit, Weight = step.NominalValue.Value });
                }

                UpdateState(OperatingState.Adjusting, step.AdjustmentState);

                if (step.BalanceWeightState != BalanceWeightState.None)
                {
                    UpdateBalanceWeightState(step.BalanceWeightState);
                }

                step.ExecutionAction();

                // Once set, the flag stays true. A leading None step therefore checks nothing,
                // while every None step after the first real state does.
                adjustmentRun = adjustmentRun || (step.AdjustmentState != AdjustmentState.None);
                if (adjustmentRun && step.AdjustmentState == AdjustmentState.None)
                {
                    var lastResult = _result;

                    var isResultStable = lastResult == null || lastResult.DisplayWeight.Properties.Stable;
                    var weightStatus = lastResult != null ? lastResult.DisplayWeight.NetValue.Status : WeightStatus.Available;

                    if (!isResultStable)
                    {
                        Thread.Sleep(2 * 1000);
                        UpdateState(OperatingState.Adjusting, AdjustmentState.MeanStableValueMissing);
                        Thread.Sleep(AdjustmentDelay);
                        return AdjustmentState.MeanStableValueMissing;
                    }
                    
                    if (weightStatus == WeightStatus.ZeroReached)
                    {
                        UpdateState(OperatingState.Adjusting, AdjustmentState.MinimumLoadNotReached);
                        return AdjustmentState.MinimumLoadNotReached;
                    }
                    
                    if (weightStatus == WeightStatus.OverloadReached)
                    {
                        UpdateState(OperatingState.Adjusting, AdjustmentState.MaximumLoadExceded);
                        return AdjustmentState.MaximumLoadExceded;
                    }
                    
                    if (weightStatus == WeightStatus.OverZero)
                    {
                        UpdateState(OperatingState.Adjusting, AdjustmentState.OvercurrentNotPossible);
                        return AdjustmentState.OvercurrentNotPossible;
                    }
                    
                    if (weightStatus == WeightStatus.UnderZero)
                    {
                        UpdateState(OperatingState.Adjusting, AdjustmentState.UndercurrentNotPossible);
                        return AdjustmentState.UndercurrentNotPossible;
                    }
                    
                    if (weightStatus == WeightStatus.UnErrorLoad)
                    {
                        UpdateState(OperatingState.Adjusting, AdjustmentState.MaximumLoadFaultExceded);
                        return AdjustmentState.MaximumLoadFaultExceded;
                    }
                }

                // abort adjustment thread if called within this thread
                if (_clearCalled || _disposed)
                {
                    break;
                }
            }

            if (_clearCalled)
            {
                UpdateState(OperatingState.Adjusting, AdjustmentState.OperationAborted);
                return AdjustmentState.OperationAborted;
            }

            // Each step list built in this class ends with a None step, so an undisturbed run
            // returns None and the caller reports its own result state.
            return adjustmentSteps.Last().AdjustmentState;
        }

        /// <summary>
        /// One step of an adjustment run. It holds the state to publish, the action that takes time
        /// or waits for a load, an optional balance weight state (None leaves it unchanged) and an
        /// optional nominal load that becomes the external adjustment weight before the step runs.
        /// </summary>
        private class AdjustmentStep
        {
            public AdjustmentState AdjustmentState { get; private set; }
            public BalanceWeightState BalanceWeightState { get; private set; }
            public Action ExecutionAction { get; private set; }
            public double? NominalValue { get; private set; }

            public AdjustmentStep(AdjustmentState adjustmentState, Action executionAction)
                : this(adjustmentState, executionAction, BalanceWeightState.None)
            {
            }

            public AdjustmentStep(AdjustmentState adjustmentState, Action executionAction, BalanceWeightState balanceWeightState)
                : this(adjustmentState, executionAction, balanceWeightState, null)
            {
            }

            public AdjustmentStep(AdjustmentState adjustmentState, Action executionAction, BalanceWeightState balanceWeightState, double? nominalValue)
            {
                AdjustmentState = adjustmentState;
                BalanceWeightState = balanceWeightState;
                ExecutionAction = executionAction;
                NominalValue = nominalValue;
            }
        }

        /// <summary>
        /// Refuses with OperationRefusedException unless the operating state is Idle; otherwise the
        /// run continues on the thread pool. The default result has an as-found deviation of half
        /// the as-found limit, which the hook may replace. As-left steps are appended when
        /// asLeftLimit is not negative and either asFoundLimit is negative or the deviation is
        /// below it. A limit of 0.2 gives 0.1, so they run unless the hook returns 0.2 or more. The
        /// callback runs under _lockObject and is skipped after dispose.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Verified.")]
        public void StartInternalAdjustment(decimal asFoundLimit, decimal asLeftLimit, Action<AdjustmentResult> resultCallback)
        {
            var operatingState = OperatingState;
            if (operatingState != OperatingState.Idle)
            {
                throw new OperationRefusedException(string.Format(CultureInfo.CurrentCulture, "Wrong operating state (was '{0}')!", operatingState));
            }

            lock (_lockObject)
            {
                _clearCalled = false;
            }

            AdjustmentStateMachineState = AdjustmentStateMachineState.StateUserAdjustmentRunning;

            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                // Ordinary steps only pause for AdjustmentDelay, which is 1000 ms unless changed.
                Action deflectorAction = () => { Thread.Sleep(AdjustmentDelay); };

                AdjustmentStep[] adjustmentSteps =
                {
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.PointEvaluation10, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.PointEvaluation30, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.Finished, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction)
                };

                var result = new AdjustmentResult
                {
                    State = AdjustmentState.Ok,
                    AsFoundDeviation = (float)(asFoundLimit / 2),
                    AsLeftDeviation = 0
                };

                if (GetNextAdjustmentResult != null)
                {
                    result = GetNextAdjustmentResult(result);
                }

                if (asLeftLimit >= 0)
                {
                    if (asFoundLimit < 0 || (decimal)result.AsFoundDeviation < asFoundLimit)
                    {
                        var list = adjustmentSteps.ToList();

                        // insert ASLEFT adjustment steps after FINISHED step
                        list.AddRange(new[]
                        {
                            new AdjustmentStep(AdjustmentState.Ok, deflectorAction),
                            new AdjustmentStep(AdjustmentState.None, deflectorAction),
                            new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction),
                            new AdjustmentStep(AdjustmentState.None, deflectorAction),
                            new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction),
                            new AdjustmentStep(AdjustmentState.None, deflectorAction),
                            new AdjustmentStep(AdjustmentState.Finished, deflectorAction),
                            new AdjustmentStep(AdjustmentState.None, deflectorAction)
                        });

                        adjustmentSteps = list.ToArray();
                    }
                }

                var adjustmentResult = ExecuteAdjustment(adjustmentSteps);
                // After an undisturbed run, the result state is published for one more
                // AdjustmentDelay before the callback. A failure state replaces the result's state
                // instead.
                if (adjustmentResult == AdjustmentState.None)
                {
                    UpdateState(OperatingState.Adjusting, result.State);
                    deflectorAction();
                }
                else
                {
                    result.State = adjustmentResult;
                }

                Monitor.Enter(_lockObject);
                if (resultCallback != null && !_disposed)
                {
                    resultCallback(result);
                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Idle, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                }

                Monitor.Exit(_lockObject);

                AdjustmentStateMachineState = AdjustmentStateMachineState.StateUserAutostartNotExecuted;
            });
        }

        /// <summary>
        /// Performs the same kind of run as the internal adjustment, but its steps wait for the
        /// operator. WaitFirstZero and WaitSecondZero block until the streamed net is zero;
        /// WaitFirstLoad blocks until it equals the external adjustment weight. The operating state
        /// returns to Idle whether or not a callback was given. The callback runs under the lock.
        /// The default as-found deviation is 0.
        /// </summary>
        public void StartExternalAdjustment(decimal deviationLimit, Action<AdjustmentResult> resultCallback)
        {
            var operatingState = OperatingState;
            if (operatingState != OperatingState.Idle)
            {
                throw new OperationRefusedException(string.Format(CultureInfo.CurrentCulture, "Wrong operating state (was '{0}')!", operatingState));
            }

            lock (_lockObject)
            {
                _clearCalled = false;
            }

            AdjustmentStateMachineState = AdjustmentStateMachineState.StateUserExternalAdjustmentRunning;

            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);

                AdjustmentStep[] adjustmentSteps =
                {
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.WaitFirstZero, new Action(WaitForZero)),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.PushZero, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.WaitFirstLoad, new Action(WaitForExternalWeight)),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.PushLoad, deflectorAction),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction),
                    new AdjustmentStep(AdjustmentState.WaitSecondZero, new Action(WaitForZero)),
                    new AdjustmentStep(AdjustmentState.None, deflectorAction) 
                };

                var result = new AdjustmentResult
                {
                    State = AdjustmentState.Ok,
                    AsFoundDeviation = 0f,
                    AsLeftDeviation = 0
                };

                if (GetNextAdjustmentResult != null)
                {
                    result = GetNextAdjustmentResult(result);
                }

                var adjustmentResult = ExecuteAdjustment(adjustmentSteps);
                if (adjustmentResult == AdjustmentState.None)
                {
                    UpdateState(OperatingState.Adjusting, result.State);
                    deflectorAction();
                }
                else
                {
                    result.State = adjustmentResult;
                }

                lock (_lockObject)
                {
                    if (resultCallback != null && !_disposed)
                    {
                        resultCallback(result);
                    }
                }

                UpdateState(OperatingState.Idle, AdjustmentState.None);
                AdjustmentStateMachineState = AdjustmentStateMachineState.StateUserAutostartNotExecuted;
            });
        }

        /// <summary>
        /// Runs in any operating state. Without a nominal load, the external weight defaults to 5
        /// g. The steps come from GetAdjustmentSteps and are built on the pool thread from the
        /// external weight at that moment. Returns ExternalAdjustmentWeight right after queuing,
        /// that is, the weight set here unless another caller changed it in between. The default
        /// as-found deviation is 0.123.
        /// </summary>
        public WeightValue StartServiceAdjustment(AdjustmentMethod method, WeightValue nominalLoad, Action<AdjustmentResult> resultCallback)
        {
            lock (_lockObject)
            {
                _clearCalled = false;
            }

            AdjustmentStateMachineState = AdjustmentStateMachineState.StateServiceAdjustmentRunning;

            var weight = nominalLoad ?? new WeightValue
            {
                Weight = 5,
                Unit = WeightUnit.Gram
            };
            ExternalAdjustmentWeight = weight;

            ThreadPoolDispatcher.QueueUserWorkItem(() =>
            {
                Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);

                var adjustmentSteps = GetAdjustmentSteps(method);

                var result = new AdjustmentResult
                {
                    State = AdjustmentState.Ok,
                    AsFoundDeviation = 0.123f,
                    AsLeftDeviation = 0
                };

                if (GetNextAdjustmentResult != null)
                {
                    result = GetNextAdjustmentResult(result);
                }

                var adjustmentResult = ExecuteAdjustment(adjustmentSteps);
                if (adjustmentResult == AdjustmentState.None)
                {
                    UpdateState(OperatingState.Adjusting, result.State);
                    deflectorAction();
                }
                else
                {
                    result.State = adjustmentResult;
                }

                Monitor.Enter(_lockObject);
                if (resultCallback != null && !_disposed)
                {
                    resultCallback(result);
                    Monitor.Exit(_lockObject);
                    UpdateState(OperatingState.Idle, AdjustmentState.None);
                    Monitor.Enter(_lockObject);
                }

                Monitor.Exit(_lockObject);

                AdjustmentStateMachineState = AdjustmentStateMachineState.StateServiceAutostartNotExecuted;
            });

            return ExternalAdjustmentWeight;
        }

        /// <summary>
        /// Maps each method to its step list. Methods without a list of their own, None included,
        /// get a single None step, so the run ends after one AdjustmentDelay with the default or
        /// hook result state.
        /// </summary>
        private AdjustmentStep[] GetAdjustmentSteps(AdjustmentMethod method)
        {
            switch (method)
            {
                case AdjustmentMethod.SimpleExternalService:
                case AdjustmentMethod.ExternalCalibration3Points:
                    return GetExternal3PtFineLinStates();
                case AdjustmentMethod.FactoryExternalCalibration:
                    return GetFactoryExternalCalibrationStates();
                case AdjustmentMethod.ExternalNPointsLinearisation:
                    return GeFactoryExternal5PtFineLinStates();
                case AdjustmentMethod.StandardCalibration:
                    return GetFactoryStandardCalibrationStates();
                case AdjustmentMethod.InternalCalibration3Points:
                    return GetFactoryInternal3PtFineLinStates();
                case AdjustmentMethod.FactoryInternalCalibration:
                    return GetFactoryInternalCalibrationStates();
                case AdjustmentMethod.UserInternalCalibration:
                    return GetUserInternalCalibrationStates();
                case AdjustmentMethod.ExternalReferenceResetting:
                case AdjustmentMethod.ExternalReferenceSetting:
                case AdjustmentMethod.ExternalReferenceChecking:
                case AdjustmentMethod.InternalReferenceResetting:
                case AdjustmentMethod.InternalReferenceSetting:
                case AdjustmentMethod.Concentric3PointLinearization:
                case AdjustmentMethod.None:
                default:
                    Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);

                    return new[] { new AdjustmentStep(AdjustmentState.None, deflectorAction) };
            }
        }

        /// <summary>
        /// Internal runs need no operator. Each point is a full pause followed by a third-length
        /// pause, while the balance weight state alternates between load decrement or increment and
        /// MeanValueStableWaiting. With AdjustmentDelay at 1000, the short pause is 333 ms, by
        /// integer division.
        /// </summary>
        private AdjustmentStep[] GetFactoryInternal3PtFineLinStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);
            Action fastAction = () => Thread.Sleep(AdjustmentDelay / 3);
            return new[]
            {
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation10, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation10, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation30, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation30, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation60, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation100, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, deflectorAction),
                new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.Finished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.Finished, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// The external weight is read once, when the list is built. The steps that wait on a load
        /// pass it as their nominal value, so ExecuteAdjustment sets it again, in the definition
        /// unit, before each wait.
        /// </summary>
        private AdjustmentStep[] GetFactoryStandardCalibrationStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);
            Action fastAction = () => Thread.Sleep(AdjustmentDelay / 3);

            var weight = ExternalAdjustmentWeight.Weight;

            return new[]
            {
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation60, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation100, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.Finished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.Finished, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.InternalWeightReadyCloseTime, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.AsLeftStarting, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.AsLeftStarting, 
                    new Action(WaitForZero),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.AsLeftFinished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.AsLeftFinished, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// Waits for zero, then the full external weight, then zero again. Every pause between them
        /// lasts AdjustmentDelay.
        /// </summary>
        private AdjustmentStep[] GetFactoryExternalCalibrationStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);

            var weight = ExternalAdjustmentWeight.Weight;

            return new[]
            {
                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation60,
                    new Action(WaitForZero),
                    BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),
                
                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation100, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.Finished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.Finished, 
                    new Action(WaitForZero),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// Climbs and returns in quarter steps of the external weight. With 200, the waits are
        /// zero, 200, zero, 50, 100, 150, 200, then 150, 100, 50 and zero. Each wait ends only when
        /// the streamed net equals that load exactly.
        /// </summary>
        private AdjustmentStep[] GeFactoryExternal5PtFineLinStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);
            Action fastAction = () => Thread.Sleep(AdjustmentDelay / 3);

            var weight = ExternalAdjustmentWeight.Weight;

            return new[]
            {
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation10, fastAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation10,
                    new Action(WaitForZero),
                    BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation30, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation30, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation60, 
                    new Action(WaitForZero),
                    BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation100, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight * 0.25),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.InternalWeightReadyCloseTime, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight * 0.5),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.InternalWeightReadyOpenTime, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight * 0.75),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluationFullLoad, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluationFullLoad, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluationReturn75, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluationReturn75, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight * 0.75),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluationReturn50, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluationReturn50, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight * 0.5),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluationReturn25, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluationReturn25, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight * 0.25),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.Finished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.Finished, new Action(WaitForZero), BalanceWeightState.MeanValueStableWaiting, weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// With an external weight of 200, the waits are zero, 200, zero, 100, 200, 100 and zero.
        /// </summary>
        private AdjustmentStep[] GetExternal3PtFineLinStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);
            Action fastAction = () => Thread.Sleep(AdjustmentDelay / 3);

            var weight = ExternalAdjustmentWeight.Weight;

            return new[]
            {
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation10, fastAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation10, new Action(WaitForZero), BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation30, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.PointEvaluation30, 
                    new Action(WaitForExternalWeight), 
                    BalanceWeightState.MeanValueStableWaiting, 
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation60, new Action(WaitForZero), BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation100, new Action(WaitForExternalWeight), BalanceWeightState.MeanValueStableWaiting, weight / 2),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.InternalWeightReadyCloseTime, 
                    new Action(WaitForExternalWeight),
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyOpenTime, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.InternalWeightReadyOpenTime, 
                    new Action(WaitForExternalWeight), 
                    BalanceWeightState.MeanValueStableWaiting,
                    weight / 2),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.Finished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(
                    AdjustmentState.Finished, 
                    new Action(WaitForZero), 
                    BalanceWeightState.MeanValueStableWaiting,
                    weight),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// Follows the same alternating pattern as the internal three-point list but without the
        /// internal-weight points: five points ending in Finished.
        /// </summary>
        private AdjustmentStep[] GetFactoryInternalCalibrationStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);
            Action fastAction = () => Thread.Sleep(AdjustmentDelay / 3);

            return new[]
            {
                new AdjustmentStep(AdjustmentState.None, deflectorAction),
                new AdjustmentStep(AdjustmentState.PointEvaluation10, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation10, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation30, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation30, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation60, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation100, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.Finished, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.Finished, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// Four points followed by InternalWeightReadyCloseTime, with no Finished step.
        /// </summary>
        private AdjustmentStep[] GetUserInternalCalibrationStates()
        {
            Action deflectorAction = () => Thread.Sleep(AdjustmentDelay);
            Action fastAction = () => Thread.Sleep(AdjustmentDelay / 3);

            return new[]
            {
                new AdjustmentStep(AdjustmentState.None, deflectorAction),
                new AdjustmentStep(AdjustmentState.PointEvaluation10, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation10, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation30, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation30, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation60, deflectorAction, BalanceWeightState.LoadDecrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation60, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.PointEvaluation100, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.PointEvaluation100, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction),

                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, deflectorAction, BalanceWeightState.LoadIncrementTResumed),
                new AdjustmentStep(AdjustmentState.InternalWeightReadyCloseTime, fastAction, BalanceWeightState.MeanValueStableWaiting),
                new AdjustmentStep(AdjustmentState.None, deflectorAction)
            };
        }

        /// <summary>
        /// The flag stays set until a caller resets it through IsInternalAdjustmentPostponed. Only
        /// user mode moves the state machine.
        /// </summary>
        public void PostponeInternalAdjustment()
        {
            IsInternalAdjustmentPostponed = true;
            if (_settingsMock.OperatingMode == OperatingMode.OperatingModeUser)
            {
                AdjustmentStateMachineState = AdjustmentStateMachineState.StateUserInternalPostponeAdjustment;
            }
        }

        public bool IsInternalAdjustmentPostponed { get; set; }

        public void ReadyForFact()
        {
            // does nothing at the moment
        }

        /// <summary>
        /// Target load for WaitForExternalWeight. It is set by StartServiceAdjustment, by steps
        /// that carry a nominal value and by callers of SetExternalAdjustmentWeight.
        /// </summary>
        public WeightValue ExternalAdjustmentWeight { get; set; }

        public void SetExternalAdjustmentWeight(WeightValue weight)
        {
            ExternalAdjustmentWeight = weight;
        }

        /// <summary>
        /// Announces an expected load of 0, which puts a zero net on the pan at once. It then
        /// blocks the adjustment thread until a MainWeightUpdate reports a net of exactly 0 or
        /// Clear sets the handle. The handler is removed in finally, also when Clear ends the wait.
        /// </summary>
        private void WaitForZero()
        {
            // The handle starts signalled and stays set after a Clear or an earlier wait, so it is
            // reset first; otherwise WaitOne would return at once.
            _adjustmentWeightHandle.Reset();

            OnExpectedLoadChanged(0.0m);
            MainWeightUpdate += WaitForZeroUpdate;
            try
            {
                _adjustmentWeightHandle.WaitOne();
            }
            finally
            {
                MainWeightUpdate -= WaitForZeroUpdate;
            }
        }

        /// <summary>
        /// The net is parsed from the display string. A value that does not parse never ends the
        /// wait.
        /// </summary>
        private void WaitForZeroUpdate(object sender, MainWeightUpdateEventArgs e)
        {
            var netKg = NumberHelper.ParseDecimalNormalized(e.DisplayWeight.NetValue.Value);

            if (netKg == 0)
            {
                OnExpectedLoadChanged(null);
                _adjustmentWeightHandle.Set();
            }
        }

        /// <summary>
        /// Has the same shape as WaitForZero, with the external adjustment weight as the target.
        /// The comparison uses the display net in the display unit against the weight's number,
        /// without its unit.
        /// </summary>
        private void WaitForExternalWeight()
        {
            _adjustmentWeightHandle.Reset();

            // A null expected load means no load is announced. The update handler below then
            // ignores every tick until a load is set, so without one only Clear ends the wait.
            OnExpectedLoadChanged(ExternalAdjustmentWeight != null ? (decimal)ExternalAdjustmentWeight.Weight : (decimal?)null);

            MainWeightUpdate += WaitForExternalWeightUpdate;
            try
            {
                _adjustmentWeightHandle.WaitOne();
            }
            finally
            {
                MainWeightUpdate -= WaitForExternalWeightUpdate;
            }
        }

        private void WaitForExternalWeightUpdate(object sender, MainWeightUpdateEventArgs e)
        {
            if (ExternalAdjustmentWeight != null)
            {
                var netKg = NumberHelper.ParseDecimalNormalized(e.DisplayWeight.NetValue.Value);
                var load = (decimal)ExternalAdjustmentWeight.Weight;

                // Exact decimal equality: a target of 50 matches "50.000" but not "49.999".
                if (netKg == load)
                {
                    OnExpectedLoadChanged(null);
                    _adjustmentWeightHandle.Set();
                }
                else
                {
                    // A load set while the wait runs (the test weight chosen late) is announced.
                    OnExpectedLoadChanged(load);
                }
            }
        }

        /// <summary>
        /// A value becomes the new net, keeping the tare and its status, so the next stream tick
        /// reports it. Null leaves the weight as it is. The event is raised in both cases.
        /// </summary>
        private void OnExpectedLoadChanged(decimal? expectedLoad)
        {
            // The load the mock announces is what lands on its pan (the operator's hand), and nothing more.
            if (expectedLoad.HasValue)
            {
                lock (_lockObject)
                {
                    UpdateMainResult(WeightHelper.GetFormattedWeight(expectedLoad), _result.DisplayWeight.TareValue.Value, _result.DisplayWeight.TareValue.Status);
                }
            }

            var eh = ExpectedLoadUpdate;
            if (eh != null)
            {
                eh(this, new ExpectedLoadEventArgs(expectedLoad));
            }
        }

        /// <summary>
        /// Pause in milliseconds for each ordinary adjustment step; the short steps use a third of
        /// it.
        /// </summary>
        public int AdjustmentDelay { get; set; }

        public void SetUserAdjustment()
        {
            // does nothing at the moment
        }

        public void SetServiceAdjustment()
        {
            // does nothing at the moment
        }

        /// <summary>
        /// Time elapsed since construction, or since the last overflow, split into day, hour,
        /// minute, second and hundredth, with year and month 0. Days go into a byte, so after 255
        /// days the checked cast throws. The start time is then reset and the OverflowException
        /// rethrown, and the next read counts from zero.
        /// </summary>
        public SensorTimestamp Uptime
        {
            get
            {
                try
                {
                    var ts = DateTime.UtcNow.Subtract(_startTime);
                    return new SensorTimestamp
                    {
                        Year = 0,
                        Month = 0,
                        Day = checked((byte)ts.Days),
                        Hour = checked((byte)ts.Hours),
                        Minute = checked((byte)ts.Minutes),
                        Second = checked((byte)ts.Seconds),
                        Hundredth = checked((byte)(ts.Milliseconds / 10))
                    };
                }
                catch (OverflowException)
                {
                    _startTime = DateTime.UtcNow;
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the abort flag and releases any adjustment wait. The running step returns,
        /// ExecuteAdjustment stops after it and reports OperationAborted. The flag stays set until
        /// the next adjustment starts.
        /// </summary>
        public void Clear()
        {
            lock (_lockObject)
            {
                _clearCalled = true;
                _adjustmentWeightHandle.Set();
            }
        }

        public byte InternalWeightCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public InternalWeightPosition InternalWeightPosition
        {
            get
            {
                return _internalWeights;
            }

            set
            {
                _internalWeights = value;
                FirePropertyChanged("InternalWeightPosition");
            }
        }

        /// <summary>
        /// Creates _result on first use, with AlibiId 0 and state Ok, and rebuilds its weights on
        /// every call. It stamps the result with the current time and the tare timestamp, and
        /// builds the display sample from net and tare in the display unit. It converts the net
        /// into InfoUnit for InfoWeight and recomputes the gram values from the display strings.
        /// Example: net "3.000" and tare "2.000" in grams give gross "5.000" and gram values 5, 3
        /// and 2; in kilograms they would be 5000, 3000 and 2000.
        /// </summary>
        private void UpdateMainResult(string weightValue, string tareValue, TareStatus tareStatus)
        {
            lock (_lockObject)
            {
                if (_result == null)
                {
                    _result = new MainResult
                    {
                        Properties = new ResultProperties
                        {
                            AlibiId = 0,
                            State = ResultState.Ok
                        },
                    };
                }

                var now = DateTime.UtcNow;
                _result.Properties.Timestamp = ToSensorTimestamp(now);
                _result.Properties.TareTimestamp = ToSensorTimestamp(_tareTimestamp);

                var ls = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                var customUnit = ls.GetCustomUnit(CustomUnit.CustomUnit1);

                _result.DisplayWeight = CreateSample(weightValue, tareValue, tareStatus, DisplayUnit, customUnit);
                var ginkg = DisplayUnit.ConvertTo(InfoUnit, _result.DisplayWeight.NetValue.Value.GetWeightValueNormalized(), customUnit, true);
                _result.InfoWeight = CreateNetSample(WeightHelper.GetFormattedWeight(ginkg), true, InfoUnit, customUnit);

                var grossGram = _result.DisplayWeight.Properties.Unit.ConvertTo(
                                    WeightUnit.Gram,
                                    WeightHelper.GetWeightValue(_result.DisplayWeight.GrossValue.Value), customUnit, false);

                    var netGram = _result.DisplayWeight.Properties.Unit.ConvertTo(
                                      WeightUnit.Gram,
                                      WeightHelper.GetWeightValue(_result.DisplayWeight.NetValue.Value), customUnit, false);

                    var tareGram = _result.DisplayWeight.Properties.Unit.ConvertTo(
                                       WeightUnit.Gram,
                                       WeightHelper.GetWeightValue(_result.DisplayWeight.TareValue.Value), customUnit, false);

                    _result.WeightInGram = new WeightWithoutUnit
                    {
                        GrossWeight = WeightHelper.GetFormattedWeight(grossGram),
                        NetWeight = WeightHelper.GetFormattedWeight(netGram),
                        TareWeight = WeightHelper.GetFormattedWeight(tareGram)
                    };
                }
        }

        /// <summary>
        /// Hundredths come from milliseconds by integer division, so 456 ms gives 45. The checked
        /// casts throw instead of wrapping.
        /// </summary>
        private static SensorTimestamp ToSensorTimestamp(DateTime dt)
        {
            return new SensorTimestamp
            {
                Year = checked((ushort)dt.Year),
                Month = checked((byte)dt.Month),
                Day = checked((byte)dt.Day),
                Hour = checked((byte)dt.Hour),
                Minute = checked((byte)dt.Minute),
                Second = checked((byte)dt.Second),
                Hundredth = checked((byte)(dt.Millisecond / 10))
            };
        }

        /// <summary>
        /// Runs on each stream tick before the display weight is published. Example: a display net
        /// of 1.234 g with HostUnit in milligrams gives 1234, formatted with the milligram
        /// precision.
        /// </summary>
        private void UpdateHostWeight()
        {
            lock (_lockObject)
            {
                if (_result != null)
                {
                    // The display net is converted into HostUnit, and the stability comes
                    // from the display weight.
                    var customUnit = ServiceLocator.Default.GetInstance<ILoadcellSettings>().GetCustomUnit(CustomUnit.CustomUnit1);
                    var hostNet = _result.DisplayWeight.Properties.Unit.ConvertTo(
                        HostUnit, WeightHelper.GetWeightValue(_result.DisplayWeight.NetValue.Value), customUnit, false);
                    HostWeight = CreateNetSample(WeightHelper.GetFormattedWeight(hostNet, HostUnit.GetPrecision(customUnit)), _result.DisplayWeight.Properties.Stable, HostUnit, null);
                }
            }
        }

        /// <summary>
        /// Setting it under _lockObject also switches MainResultCreationState between Active and
        /// Inactive and raises PropertyChanged. The getter reads the field without the lock.
        /// </summary>
        private Action<MainResult> MainResultCallback
        {
            get
            {
                return _createMainResultCallback;
            }

            set
            {
                lock (_lockObject)
                {
                    _createMainResultCallback = value;
                    MainResultCreationState = value == null ? ResultCreationState.Inactive : ResultCreationState.Active;
                    FirePropertyChanged("MainResultCreationState");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as MainResultCallback, for the mean value result and its
        /// creation state.
        /// </summary>
        private Action<MainResult> MeanValueResultCallback
        {
            get
            {
                return _createMeanValueResultCallback;
            }

            set
            {
                lock (_lockObject)
                {
                    _createMeanValueResultCallback = value;
                    MeanValueResultCreationState = value == null ? ResultCreationState.Inactive : ResultCreationState.Active;
                    FirePropertyChanged("MeanValueResultCreationState");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as MainResultCallback, for the host result and its creation
        /// state.
        /// </summary>
        private Action<HostResult> HostResultCallback
        {
            get
            {
                return _createHostResultCallback;
            }

            set
            {
                lock (_lockObject)
                {
                    _createHostResultCallback = value;
                    HostResultCreationState = value == null ? ResultCreationState.Inactive : ResultCreationState.Active;
                    FirePropertyChanged("HostResultCreationState");
                }
            }
        }

        /// <summary>
        /// Arms a one-shot callback. The next stream tick allowed to take it, depending on the sign
        /// of the capture delay, delivers a copy of the current result. A second call before
        /// delivery replaces the first callback, and the first is then never called.
        /// </summary>
        public void CreateMainResult(
            ushort timeout,
            int captureDelay,
            bool suppressAlibiId,
            bool dosingStability,
            Action<MainResult> resultCallback)
        {
            _mainResultCaptureDelay = captureDelay;
            MainResultCallback = resultCallback;
        }

        /// <summary>
        /// A pending callback is called once, on the caller's thread, with a copy of the result
        /// marked NoResult. Without a pending callback nothing happens.
        /// </summary>
        public void CancelMainResult()
        {
            var result = MainResultCallback;
            if (result != null)
            {
                MainResultCallback = null;
                var mainResult = Copy(_result);
                mainResult.Properties.State = ResultState.NoResult;
                result(mainResult);
            }
        }

        /// <summary>
        /// Mean value results are offered for every bridge type except NonLinear.
        /// </summary>
        public bool IsCreateMeanValueResultAvailable
        {
            get
            {
                return _settingsMock.BalanceType != BridgeType.NonLinear;
            }
        }

        /// <summary>
        /// Delivered on the next stream tick as the plain current result; the capture delay and
        /// duration do not change it.
        /// </summary>
        public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback)
        {
            MeanValueResultCallback = resultCallback;
        }

        public void CancelMeanValueResult()
        {
            MeanValueResultCallback = null;
        }

        /// <summary>
        /// The next stream tick delivers a HostResult built from the copy's display weight and
        /// properties.
        /// </summary>
        public void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback)
        {
            HostResultCallback = resultCallback;
        }

        /// <summary>
        /// A pending callback is called once with the current display weight and properties.
        /// Without a pending callback nothing happens.
        /// </summary>
        public void CancelHostResult()
        {
            var result = HostResultCallback;
            if (result != null)
            {
                HostResultCallback = null;
                result(new HostResult { HostWeight = _result.DisplayWeight, Properties = _result.Properties });
            }
        }

        public decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex)
        {
            var resolution = _settingsMock.BalanceResolution;

            // Scales the resolution by 10 per blanked digit. A resolution of 0.00001 g with
            // Readability100d gives 0.001 g. rangeIndex is not read.
            for (var i = 0; i < ReadibilityDistanceValue[Readability]; i++)
            {
                resolution *= 10;
            }

            // A resolution that cannot be converted into the requested unit falls back to 0.0001.
            var converted = _settingsMock.DefinitionUnit.ConvertTo(unit, resolution);
            if (!converted.HasValue)
            {
                return (decimal)0.0001;
            }

            return converted.Value;
        }

        /// <summary>
        /// Restarts the sample numbering and fires the first sample after 50 ms, then every 1000 ×
        /// sampleRatio / 22.9 ms, truncated. A ratio of 1 gives 43 ms and a ratio of 10 gives 436
        /// ms. A ratio of 0 gives a period of 0, which makes the timer fire only once.
        /// </summary>
        public void StartIntervalWeighingStream(ushort sampleRatio)
        {
            _sampleIndex = 0;

            _intervalWeighingUpdateTimer.Change(50, (int)(1000 * sampleRatio / 22.9));
        }

        public void StopIntervalWeighingStream()
        {
            _intervalWeighingUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Looks up the worker on each tick and skips the tick when none is registered. Unlike the
        /// other timers, it does not check the service status.
        /// </summary>
        private void OnIntervalWeighingUpdateTimer(object state)
        {
            IWorker worker;
            if (ServiceLocator.Default.TryGetInstance("BusinessWorker", out worker))
            {
                worker.DoTask(UpdateIntervalWeighingStream);
            }
        }

        private uint _sampleIndex;

        /// <summary>
        /// The index counts every tick after a start, even when no handler is attached, so a
        /// handler attached later sees numbers that do not start at 1. The event is raised while
        /// _lockObject is held.
        /// </summary>
        private void UpdateIntervalWeighingStream()
        {
            lock (_lockObject)
            {
                if (_disposed)
                {
                    return;
                }

                _sampleIndex++;

                if (_result != null)
                {
                    var ls = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                    var eh = IntervalWeighingUpdate;
                    if (eh != null)
                    {
                        eh(
                            this,
                            new IntervalWeighingUpdateEventArgs(
                                _sampleIndex,
                                new NetWeightSample
                                {
                                    NetValue = _result.DisplayWeight.NetValue,
                                    Properties = Copy(_result.DisplayWeight.Properties)
                                },
                                false // IWP_ERROR
                            ));
                    }
                }
            }
        }

        public ResultCreationState MainResultCreationState { get; private set; }
        public ResultCreationState MeanValueResultCreationState { get; private set; }
        public ResultCreationState HostResultCreationState { get; private set; }

        /// <summary>
        /// Add and remove are queued on the business worker, the same worker that iterates the
        /// observers in the stream step. Both methods return before the change is made.
        /// </summary>
        public void RegisterWeightObserver(IWeightObserver observer)
        {
            BusinessWorker.DoTask(() => _weightObservers.Add(observer));
        }

        public void ReleaseWeightObserver(IWeightObserver observer)
        {
            BusinessWorker.DoTask(() => _weightObservers.Remove(observer));
        }

        /// <summary>
        /// Reads the dead load from the injected dead-load service on each call.
        /// </summary>
        public SignalProcessingSample CurrentDeadLoad
        {
            get
            {
                return _deadLoadMock.DeadLoad;
            }
        }

        public Guid SuspendWeighingDisplay()
        {
            // Does nothing at the moment, mock only.
            return Guid.NewGuid();
        }

        public void ResumeWeighingDisplay(Guid resumeId)
        {
            // Does nothing at the moment, mock only.
        }

        public void InitializeWeighingDisplayWeightStream()
        {
            // Does nothing at the moment, mock only.
        }

        /// <summary>
        /// Resets the tare stamp and seeds a zero result, so the timer paths have a result from
        /// their first tick. The stream timer starts after 250 ms, the update and FACT timers at
        /// once. Ticks that arrive before ServiceStatus becomes Activated at the end are dropped,
        /// and ForceUpdate runs the first update directly on this thread. Always returns
        /// Successful.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            _tareTimestamp = DefaultTareTimestamp;
            UpdateMainResult(_emptyValue, _emptyValue, TareStatus.NoTare);

            _streamTimer.Change(StreamFrequency, StreamFrequency);
            _updateTimer.Change(0, UpdateFrequency);
            _factTriggerTimer.Change(0, FactTriggerFrequency);
            UpdateState(OperatingState.Idle, AdjustmentState.Ok);

            HostResultCreationState = ResultCreationState.Inactive;
            MainResultCreationState = ResultCreationState.Inactive;

            ForceUpdate();

            ServiceStatus = ServiceStatus.Activated;
            return RpcDeviceServiceStartResult.Successful;
        }

        /// <summary>
        /// Stops the stream, update and FACT timers; the interval-weighing stream has its own stop.
        /// NotConnected makes HandleTimerAsync drop any tick that still arrives.
        /// </summary>
        public void Shutdown()
        {
            _streamTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _updateTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _factTriggerTimer.Change(Timeout.Infinite, Timeout.Infinite);
            ServiceStatus = ServiceStatus.NotConnected;
        }

        /// <summary>
        /// NotGranted makes IsAvailable false and makes the timer ticks drop their work, but it
        /// leaves the timers running.
        /// </summary>
        public void Deactivate()
        {
            ServiceStatus = ServiceStatus.NotGranted;
        }

        public bool IsAvailable
        {
            get
            {
                return ServiceStatus != ServiceStatus.NotGranted;
            }
        }

        /// <summary>
        /// Raises PropertyChanged and ServiceStatusChanged only when the status changes.
        /// </summary>
        public ServiceStatus ServiceStatus
        {
            get
            {
                return _serviceStatus;
            }

            private set
            {
                if (_serviceStatus == value)
                {
                    return;
                }

                _serviceStatus = value;
                FirePropertyChanged("ServiceStatus");
                RaiseServiceStatusChanged(value);
            }
        }

        private ServiceStatus _serviceStatus;

        /// <summary>
        /// Queues a Stop with Retry on the adjustment service resolved from the service locator,
        /// and returns before that call runs.
        /// </summary>
        public void RetryAdjustment()
        {
            Action startAction = () => ServiceLocator.Default.GetInstance<IAdjustmentService>().Stop(AdjustmentStopAction.Retry);
            ThreadPoolDispatcher.QueueUserWorkItem(startAction);
        }

        /// <summary>
        /// Deep copy used for the snapshots the stream step hands out: every nested sample and
        /// properties object is new, while strings and value fields are carried over. A null part
        /// throws NullReferenceException, so the result must be complete, as UpdateMainResult
        /// leaves it.
        /// </summary>
        private static MainResult Copy(MainResult result)
        {
            return new MainResult
            {
                DisplayWeight = Copy(result.DisplayWeight),
                InfoWeight = Copy(result.InfoWeight),
                Properties = new ResultProperties
                {
                    Timestamp =  result.Properties.Timestamp,
                    TareTimestamp = result.Properties.TareTimestamp,
                    State = result.Properties.State,
                    AlibiId = result.Properties.AlibiId
                },
                WeightInGram = Copy(result.WeightInGram)
            };
        }

        private static NetWeightSample Copy(NetWeightSample sample)
        {
            return new NetWeightSample
            {
                Properties = Copy(sample.Properties),
                NetValue = Copy(sample.NetValue)
            };
        }

        private static WeightProperties Copy(WeightProperties properties)
        {
            return new WeightProperties
            {
                Unit = properties.Unit,
                Stable = properties.Stable,
                GrossWeightNegative = properties.GrossWeightNegative,
                Lft = properties.Lft
            };
        }

        private static RoundedWeight Copy(RoundedWeight weight)
        {
            return new RoundedWeight
            {
                Value = weight.Value,
                RangeIndex = weight.RangeIndex,
                Status = weight.Status
            };
        }

        private static FullWeightSample Copy(FullWeightSample sample)
        {
            return new FullWeightSample
            {
                Properties = Copy(sample.Properties),
                GrossValue = Copy(sample.GrossValue),
                NetValue = Copy(sample.NetValue),
                TareValue = new TareWeight
                {
                    RangeIndex = sample.TareValue.RangeIndex,
                    Value = sample.TareValue.Value,
                    Status = sample.TareValue.Status,
                    Unit = sample.TareValue.Unit
                }
            };
        }

        private static WeightWithoutUnit Copy(WeightWithoutUnit weight)
        {
            return new WeightWithoutUnit
            {
                GrossWeight = weight.GrossWeight,
                NetWeight = weight.NetWeight,
                TareWeight = weight.TareWeight
            };
        }

        private static readonly DateTime DefaultTareTimestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Maps DayOfWeek to the scheduling enum one to one. Any value outside the seven days
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static SchedulingWeekdays ToSchedulingWeekDays(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday:
                    return SchedulingWeekdays.Sunday;
                case DayOfWeek.Monday:
                    return SchedulingWeekdays.Monday;
                case DayOfWeek.Tuesday:
                    return SchedulingWeekdays.Tuesday;
                case DayOfWeek.Wednesday:
                    return SchedulingWeekdays.Wednesday;
                case DayOfWeek.Thursday:
                    return SchedulingWeekdays.Thursday;
                case DayOfWeek.Friday:
                    return SchedulingWeekdays.Friday;
                case DayOfWeek.Saturday:
                    return SchedulingWeekdays.Saturday;
                default:
                    throw new ArgumentOutOfRangeException("day");
            }
        }

        /// <summary>
        /// Reads three slots. Each enabled slot yields today's local date at its hour and minute
        /// with seconds 0; hour 8 and minute 30 give 08:30:00 today. An hour or minute outside the
        /// valid range makes the DateTime constructor throw.
        /// </summary>
        private static IEnumerable<DateTime> GetScheduledTimes(FactDayTimeTrigger trigger)
        {
            var now = DateTime.Now;
            var times = new List<DateTime>();
            for (var i = 0; i < 3; i++)
            {
                if (trigger.Status[i])
                {
                    var time = new DateTime(now.Year, now.Month, now.Day, (int)trigger.Hour[i], (int)trigger.Minute[i], 0);
                    times.Add(time);
                }
            }

            return times;
        }

        /// <summary>
        /// Disposes once and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs under _lockObject. The disposed flag is set first, so HandleTimerAsync,
        /// UpdateResult and the stream step drop their work. The timers are then stopped and
        /// disposed together with the wait handle. A second call finds the flag set and does
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (_lockObject)
            {
                if (disposing && !_disposed)
                {
                    _disposed = true;

                    Shutdown();

                    _streamTimer.Dispose();
                    _updateTimer.Dispose();
                    _intervalWeighingUpdateTimer.Dispose();
                    _factTriggerTimer.Dispose();
                    _adjustmentWeightHandle.Dispose();
                }
            }
        }
    }
}
