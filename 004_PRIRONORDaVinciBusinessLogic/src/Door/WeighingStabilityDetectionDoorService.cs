/*
 * Watches load-cell weight samples and raises a door automation request once the reading has
 * settled or the load has moved. Activate subscribes to main weight updates and operation state
 * changes. Each sample updates a ring of recent weight changes, and while a trigger is pending a
 * worker task checks whether every stored change is below a limit of 100 balance resolution steps
 * in the display unit. A trigger becomes pending directly, when the load is already near an
 * expected weight, or through a registered weight observer reporting a deflection. Mutable state
 * is guarded by one lock, and the event is raised from worker tasks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public class WeighingStabilityDetectionDoorService : IWeighingStabilityDetectionDoorService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingStabilityDetectionDoorService));

        /// <summary>
        /// Stability limit as a count of balance resolution steps; also the smallest deflection
        /// limit given to a weight observer.
        /// </summary>
        private const int DetectionDigits = 100;

        /// <summary>
        /// Guards the buffer, flags, limits and observer; Monitor locks are reentrant, so the
        /// nested locks taken through Dispose, Deactivate and StartWeightObserver succeed on the
        /// same thread.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// Slot 0 holds the last weight; slots 1 to 7 hold absolute changes between consecutive
        /// samples, overwritten in turn, so stability means the last seven changes were all small.
        /// </summary>
        private readonly decimal[] _buffer = new decimal[8];
        /// <summary>
        /// Starts at 1 because slot 0 is reserved for the last weight.
        /// </summary>
        private int _bufferIndex = 1;
        private bool _pendingTrigger;
        private bool _activated;
        private bool _disposed;
        /// <summary>
        /// Zero until the first sample sets it; while zero no change is below it, so no stability
        /// trigger can fire.
        /// </summary>
        private decimal _detectionLimit;
        private WeightUnit _detectionLimitUnit = WeightUnit.Carat;
        /// <summary>
        /// Size of one balance resolution step in the detection unit, used to turn a weight limit
        /// into observer steps.
        /// </summary>
        private decimal _detectionLimitPrecision = 1.0m;

        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWorker _blockableWorker;
        private readonly WeightObserverFactory _weightObserverFactory;
        private IWeightObserver _weightObserver;
        private readonly IDaVinciApplication _daVinciApplication;
        /// <summary>
        /// True only in the LabX, User and Service operation states; the public trigger methods do
        /// nothing while it is false.
        /// </summary>
        private bool _enabledState;

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "blockable")]
        public WeighingStabilityDetectionDoorService(ILoadcell loadcell, ILoadcellSettings loadcellSettings, IWorker blockableWorker, IDaVinciApplication daVinciApplication)
            : this(loadcell, loadcellSettings, blockableWorker, () => new WeightObserver(), daVinciApplication)
        {
        }

        /// <summary>
        /// Takes the observer factory as a parameter; the public constructor passes one that
        /// creates WeightObserver. Every dependency must be non-null.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "blockable")]
        internal WeighingStabilityDetectionDoorService(ILoadcell loadcell, ILoadcellSettings loadcellSettings, IWorker blockableWorker, WeightObserverFactory weightObserverFactory, IDaVinciApplication daVinciApplication)
        {
            _loadcell = loadcell.ThrowIfNull(nameof(loadcell));
            _loadcellSettings = loadcellSettings.ThrowIfNull(nameof(loadcellSettings));
            _blockableWorker = blockableWorker.ThrowIfNull(nameof(blockableWorker));
            _weightObserverFactory = weightObserverFactory.ThrowIfNull(nameof(weightObserverFactory));
            _daVinciApplication = daVinciApplication.ThrowIfNull(nameof(daVinciApplication));
        }

        #region IWeighingStabilityDetectionDoorService implementation

        public void Activate()
        {
            Logger.Debug("Activate WeighingDoorStabilityDetection");

            lock (_lockObject)
            {
                // Repeated calls would subscribe twice and process every sample twice, so they
                // return early; calls after disposal are ignored too.
                if (_activated || _disposed)
                {
                    return;
                }

                _loadcell.MainWeightUpdate += LoadcellWeightUpdated;
                _daVinciApplication.OperationStateChanged += ApplicationOperationStateChanged;
                // Reads the current state now, since the event reports only later changes.
                UpdateEnabledState();

                _activated = true;
            }
        }

        public void Deactivate()
        {
            Logger.Debug("Deactivate WeighingDoorStabilityDetection");

            lock (_lockObject)
            {
                if (!_activated || _disposed)
                {
                    return;
                }

                _loadcell.MainWeightUpdate -= LoadcellWeightUpdated;
                _daVinciApplication.OperationStateChanged -= ApplicationOperationStateChanged;
                // Releases any observer so no deflection can set a trigger after deactivation.
                StopWeightObserver();

                _activated = false;
            }
        }

        private void LoadcellWeightUpdated(object sender, MainWeightUpdateEventArgs e)
        {
            decimal weightValue;

            if (e != null && e.DisplayWeight != null)
            {
                // A missing gross value counts as zero.
                weightValue = WeightHelper.GetWeightValue(e.DisplayWeight.GrossValue.Value) ?? 0M;

                lock (_lockObject)
                {
                    // Runs before the change is stored so the comparison uses the limit for the
                    // current unit.
                    UpdateDetectionLimit(e.DisplayWeight.Properties.Unit);

                    // Example: last weight 50.0 and new weight 50.3 store a change of 0.3 in the
                    // current slot.
                    _buffer[_bufferIndex] = Math.Abs(_buffer[0] - weightValue);
                    _buffer[0] = weightValue;
                    // Advances 1, 2, ..., 7 and then wraps to (7 % 7) + 1 = 1, never touching slot
                    // 0.
                    _bufferIndex = checked(_bufferIndex % (_buffer.Length - 1) + 1);

                    // Every sample while a trigger is pending queues a check; the first check that
                    // finds the weight stable clears the flag, so the queued checks raise the
                    // event at most once.
                    if (_pendingTrigger)
                    {
                        _blockableWorker.DoTask(() =>
                        {
                            TriggerDoorAutomationIfWeightStabilityIsWithinTheLimit();
                        });
                    }
                }
            }
        }

        private void TriggerDoorAutomationIfWeightStabilityIsWithinTheLimit()
        {
            bool trigger = false;

            lock (_lockObject)
            {
                if (_pendingTrigger)
                {
                    // Any change at or above the limit means not yet stable; the flag stays set
                    // and the next sample queues another check.
                    for (int i = 1; i < _buffer.Length; i = checked(i + 1))
                    {
                        if (_buffer[i] >= _detectionLimit)
                        {
                            return; // wait for some samples less than escape base
                        }
                    }

                    Logger.Debug("Trigger door automation. Weighing operation ongoing.");

                    _pendingTrigger = false;
                    trigger = true;
                }
            }

            // The event is raised after the lock is released, so handlers run without holding it.
            if (trigger)
            {
                DoorAutomationRequested.WhenNotNull(x => x.Invoke(this, new DoorAutomationTriggerEventArgs(DoorTrigger.TareZeroAddResult)));
            }
        }

        private void UpdateDetectionLimit(WeightUnit? unit)
        {
            // Recomputes only when the unit changes or no limit exists yet. A null unit is stored
            // as kilograms but still differs from it, so null-unit samples recompute each time.
            if (unit != _detectionLimitUnit || _detectionLimit == 0m)
            {
                _detectionLimitUnit = unit ?? WeightUnit.Kilogram;
                var caratCustomUnit = _detectionLimitUnit == WeightUnit.Customized ? _loadcellSettings.GetCustomUnit(CustomUnit.SecondaryUnitA) : null;
                _detectionLimitPrecision = WeightUnit.Kilogram.ConvertTo(_detectionLimitUnit, _loadcellSettings.BalanceResolution, caratCustomUnit, false).Value;
                // Example: a resolution of 0.0001 kg shown in grams gives a step of 0.1 g and a
                // limit of 100 × 0.0001 kg = 10 g. A null conversion keeps the previous limit.
                _detectionLimit = WeightUnit.Kilogram.ConvertTo(_detectionLimitUnit, DetectionDigits * _loadcellSettings.BalanceResolution, _loadcellSettings.GetCustomUnit(CustomUnit.SecondaryUnitA), false) ?? _detectionLimit;
            }
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deactivate runs before the flag is set because it returns early once disposed;
        /// afterwards Activate and Deactivate do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (_lockObject)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        Deactivate();
                        // deactivate already dispose observer
                    }
                }

                _disposed = true;
            }
        }

        #endregion

        #region IDoorAutomationTrigger implementation

        public event EventHandler<DoorAutomationTriggerEventArgs> DoorAutomationRequested;

        public void TriggerDoorAutomationWhenStable()
        {
            if (_enabledState)
            {
                lock (_lockObject)
                {
                    _pendingTrigger = true;
                }
            }
        }

        public void TriggerDoorAutomationWhenStable(decimal expectedWeight, WeightUnit unit)
        {
            // Passing the current weight as the previous load makes both distances equal when
            // same-unit conversion leaves values unchanged, so only the base limit decides between
            // the pending trigger and the observer.
            this.TriggerDoorAutomationWhenStableWithPreviousLoad(expectedWeight, unit, _buffer[0], _detectionLimitUnit);
        }

        public void TriggerDoorAutomationWhenStableWithPreviousLoad(decimal expectedWeight, WeightUnit unit, decimal previousWeight, WeightUnit previousUnit)
        {
            if (_enabledState)
            {
                Logger.InfoFormat("Close requested ({0} {1})...", expectedWeight, unit);

                // All weights are converted into the unit of the latest sample so they compare
                // with slot 0; a failed conversion keeps the raw value.
                var adjustedExpectedWeight = unit.ConvertTo(_detectionLimitUnit, expectedWeight, _loadcellSettings.GetCustomUnit(CustomUnit.SecondaryUnitA), false) ?? expectedWeight;
                var adjustedPreviousBalanceLoad = previousUnit.ConvertTo(_detectionLimitUnit, previousWeight, _loadcellSettings.GetCustomUnit(CustomUnit.SecondaryUnitA), false) ?? previousWeight;
                var previousDifferenceWeight = Math.Abs(adjustedPreviousBalanceLoad - adjustedExpectedWeight);
                var differenceWeight = Math.Abs(_buffer[0] - adjustedExpectedWeight);                
                // The limit widens to two thirds of the expected load change. Example in grams
                // with a 10 g base limit: previous 0 and expected 60 give 40 g; a current weight
                // of 30 differs by 30 < 40, so a trigger becomes pending.
                var detectionLimit = Math.Max(_detectionLimit, (previousDifferenceWeight / 3) * 2);

                if (differenceWeight < detectionLimit)
                {
                    lock (_lockObject)
                    {
                        _pendingTrigger = true;
                    }
                }
                else
                {
                    // Otherwise an observer waits for a deflection of at least the limit in
                    // resolution steps. In the example, a current weight of 0 differs by 60, so
                    // the observer gets max(100, 40 / 0.1) = 400.
                    StartWeightObserver(Math.Max(DetectionDigits, (int)(detectionLimit / _detectionLimitPrecision)));
                }
            }
        }

        /// <summary>
        /// Clears the pending flag and drops the observer, so neither path raises the event until a
        /// new request arrives.
        /// </summary>
        public void CancelTriggeringOfDoorAutomation()
        {
            lock (_lockObject)
            {
                _pendingTrigger = false;
                StopWeightObserver();
            }
        }

        #endregion

        /// <summary>
        /// Raises WeightFetched on the worker without waiting for stability; a pending stability
        /// trigger is left as it is.
        /// </summary>
        public void TriggerDoorAutomationForOperationFinish()
        {
            if (_enabledState)
            {
                StopWeightObserver();

                _blockableWorker.DoTask(() =>
                {
                    Logger.Debug("Trigger door automation. Weighing operation finished.");
                    DoorAutomationRequested.WhenNotNull(x => x(this, new DoorAutomationTriggerEventArgs(DoorTrigger.WeightFetched)));
                });
            }
        }

        /// <summary>
        /// The previous observer is released first so only one stays registered; the same limit
        /// applies to deflections in both directions.
        /// </summary>
        private void StartWeightObserver(int limit)
        {
            lock (_lockObject)
            {
                StopWeightObserver();
                _weightObserver = _weightObserverFactory();
                _weightObserver.LowerDeflectionLimit = limit;
                _weightObserver.UpperDeflectionLimit = limit;
                _weightObserver.WeightDeflection += ObserverWeightDeflected;
                _loadcell.RegisterWeightObserver(_weightObserver);
            }
        }

        private void StopWeightObserver()
        {
            lock (_lockObject)
            {
                if (_weightObserver != null)
                {
                    _weightObserver.WeightDeflection -= ObserverWeightDeflected;
                    _loadcell.ReleaseWeightObserver(_weightObserver);
                }

                _weightObserver = null;
            }
        }

        private void ObserverWeightDeflected(object sender, EventArgs args)
        {
            IWeightObserver weightObserver = sender as IWeightObserver;

            lock (_lockObject)
            {
                // Ignores events from an observer that was already replaced or released.
                if (weightObserver == null || weightObserver != _weightObserver)
                {
                    return;
                }

                Logger.Info("Detected weight manipulation; requesting door close...");
                // The observer is used once: after the load moves, the trigger goes pending and
                // the ring buffer decides when the weight has settled.
                StopWeightObserver();
                _pendingTrigger = true;
            }
        }

        private void ApplicationOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            UpdateEnabledState();
        }

        /// <summary>
        /// Called on activation and on every operation state change; leaving the enabled states
        /// also drops any observer.
        /// </summary>
        private void UpdateEnabledState()
        {
            var operationState = _daVinciApplication.OperationState;

            _enabledState =
                operationState == OperationState.LabX ||
                operationState == OperationState.User ||
                operationState == OperationState.Service;

            if (!_enabledState)
            {
                StopWeightObserver();
            }
        }
    }
}
