/*
 * Drives a fill bar that shows how far the current net weight has come toward a weighing-in target
 * and whether it lies within tolerance. Once activated, each weight-stream update and each change
 * of the bound configuration model is moved onto the GUI worker's thread and recomputed there. The
 * sample is filtered and converted to kilograms, the calculator judges tolerance, and the weight
 * is mapped piecewise onto a 0–100 fill scale. An optional provider controls whether the
 * evaluation is shown. UpdateModel needs Activate first, and Dispose releases the provider, the
 * model and the stream subscription.
 */
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using System;
using System.Diagnostics.CodeAnalysis;
using static System.Math;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The three tolerance flags are set together from one calculator result, so after any
    /// recalculation exactly one of them is true.
    /// </summary>
    public class SmartTracViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Fill changes at or below this size raise no change notification, so tiny float jitter in
        /// the computed percent leaves the bound bar alone.
        /// </summary>
        private const          float                                         PercentTolerance =  0.0001f;
        private static readonly ITypeDescriptor<SmartTracViewModel>          TypeDescriptor;
        /// <summary>
        /// Volatile because stream and provider events may arrive on other threads and must see a
        /// completed dispose.
        /// </summary>
        private volatile        bool                                         _disposed;
        /// <summary>
        /// The live, mutable configuration being watched; the calculator only ever receives
        /// immutable snapshots of it.
        /// </summary>
        private                 IWeighingInConfiguration                     _model;
        private readonly        IWeighingInCalculator                        _calculator;
        private readonly        IWorker                                      _guiWorker;
        private                 IGuiWeightStream                             _weightStream;
        private                 bool                                         _isInTolerance;
        private                 bool                                         _isToleranceStateUndefined;
        private                 bool                                         _isOutOfTolerance;
        private                 float                                        _fillPercent;
        private                 float                                        _smartTracWidth;
        /// <summary>
        /// Half of the bar outside the tolerance band, on each side of the target. With a tolerance
        /// section of 20 percent this is 40, so the stretch from start to the lower tolerance fills
        /// 0–40.
        /// </summary>
        private readonly        decimal                                      _halfOutOfToleranceSection;
        /// <summary>
        /// Half of the tolerance band. With 20 percent this is 10, so lower tolerance to target
        /// fills 40–50 and target to upper tolerance fills 50–60.
        /// </summary>
        private readonly        decimal                                      _halfToleranceSection;
        private                 bool                                         _isEvaluationVisible;
        /// <summary>
        /// Owned once assigned: replacing it or disposing this view model also disposes it.
        /// </summary>
        private                 ISmartTracEvaluationVisibilityStateProvider  _evaluationVisibilityStateProvider;

        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        static SmartTracViewModel()
        {
            // Registers a getter for each bindable property under its name, so the base class can
            // read the value when that name is raised.
            TypeDescriptor = GetTypeDescriptor<SmartTracViewModel>();
            TypeDescriptor.MapProperty<bool>(nameof(IsInTolerance),        (vm) => vm.IsInTolerance);
            TypeDescriptor.MapProperty<bool>(nameof(IsOutOfTolerance),     (vm) => vm.IsOutOfTolerance);
            TypeDescriptor.MapProperty<bool>(nameof(IsEvaluationVisible),  (vm) => vm.IsEvaluationVisible);
            TypeDescriptor.MapProperty<bool>(nameof(IsToleranceStateUndefined), (vm) => vm.IsToleranceStateUndefined);
            TypeDescriptor.MapProperty<float>(nameof(FillPercent),         (vm) => vm.FillPercent);
            TypeDescriptor.MapProperty<float>(nameof(ContentColorInversionOffset), (vm) => vm.ContentColorInversionOffset);
        }

        public SmartTracViewModel(IGuiWeightStream              weightStream,
                                  IWorker                       guiWorker,
                                  float                         toleranceSectionPercentage,
                                  IWeighingInCalculator         weighingInCalculator) : base(TypeDescriptor)
        {
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _weightStream = weightStream.ThrowIfNull("weightStream");
            // The percentage is the share of the bar given to the tolerance band, centred on the
            // target at 50; the rest is split evenly below and above it.
            _halfOutOfToleranceSection = (decimal)((100f - toleranceSectionPercentage) / 2f);
            _halfToleranceSection = (decimal)(toleranceSectionPercentage / 2f);
            _calculator = weighingInCalculator.ThrowIfNull("weighingInCalculator");

            // Starts visible so the evaluation shows until a provider says otherwise.
            _isEvaluationVisible = true;
        }

        public bool IsEvaluationVisible
        {
            get { return _isEvaluationVisible; }
            private set
            {
                if (_isEvaluationVisible != value)
                {
                    _isEvaluationVisible = value;
                    OnPropertyChanged(nameof(IsEvaluationVisible));
                }
            }
        }

        public void AssignEvaluationVisibilityStateProvider(ISmartTracEvaluationVisibilityStateProvider provider)
        {
            EnsureNotDisposed();

            // Public assignment refreshes visibility at once; Dispose uses the private overload
            // without the refresh.
            AssignEvaluationVisibilityStateProvider(provider, true);
        }

        private void AssignEvaluationVisibilityStateProvider(ISmartTracEvaluationVisibilityStateProvider provider, bool updateState)
        {
            // Reassigning the same provider is a no-op, so it is neither disposed nor subscribed
            // twice.
            if (provider == _evaluationVisibilityStateProvider)
            {
                return;
            }

            if (_evaluationVisibilityStateProvider != null)
            {
                _evaluationVisibilityStateProvider.IsEvaluationVisibleChanged -= OnIsEvaluationVisibleChanged;
                // The old provider is unhooked before it is disposed, so it cannot call back into
                // this view model.
                _evaluationVisibilityStateProvider.Dispose();
            }

            _evaluationVisibilityStateProvider = provider;

            if (_evaluationVisibilityStateProvider != null)
            {
                _evaluationVisibilityStateProvider.IsEvaluationVisibleChanged += OnIsEvaluationVisibleChanged;
            }

            if (updateState)
            {
                UpdateIsSmartTracEvaluationVisible();
            }
        }

        private void OnIsEvaluationVisibleChanged(object sender, EventArgs e)
        {
            // The provider may raise its event on any thread; the handler re-posts itself to the
            // GUI worker so the property is only changed there.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnIsEvaluationVisibleChanged(sender, e));
                return;
            }

            UpdateIsSmartTracEvaluationVisible();
        }

        private void UpdateIsSmartTracEvaluationVisible()
        {
            if (_disposed)
            {
                return;
            }

            // With no provider, the evaluation falls back to always visible.
            if (_evaluationVisibilityStateProvider == null)
            {
                IsEvaluationVisible = true;
                return;
            }

            IsEvaluationVisible = _evaluationVisibilityStateProvider.IsEvaluationVisible;
        }

        public void Activate()
        {
            EnsureNotDisposed();

            // Activation is idempotent, so the stream handler is never attached twice.
            if (IsActive) 
            {
                return;
            }
            
            IsActive = true;
            _weightStream.WeightStreamUpdate += WeightStreamUpdate;
        }

        public void Deactivate()
        {
            // Checked before EnsureNotDisposed so that deactivating an inactive instance never
            // throws, even after dispose.
            if (!IsActive)
            {
                return;
            }

            EnsureNotDisposed();

            IsActive = false;
            // Deactivating also drops the model, so UpdateModel must be called again after the
            // next Activate.
            CleanupModel();
            _weightStream.WeightStreamUpdate -= WeightStreamUpdate;
        }

        public bool IsActive { get; private set; }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InTolerance")]
        public bool IsInTolerance
        {
            get { return _isInTolerance; }
            private set
            {
                if (_isInTolerance != value)
                {
                    _isInTolerance = value;
                    OnPropertyChanged(nameof(IsInTolerance));
                }
            }
        }

        public bool IsOutOfTolerance
        {
            get { return _isOutOfTolerance; }
            private set
            {
                if (_isOutOfTolerance != value)
                {
                    _isOutOfTolerance = value;
                    OnPropertyChanged(nameof(IsOutOfTolerance));
                }
            }
        }

        public bool IsToleranceStateUndefined
        {
            get { return _isToleranceStateUndefined; }
            private set
            {
                if (_isToleranceStateUndefined != value)
                {
                    _isToleranceStateUndefined = value;
                    OnPropertyChanged(nameof(IsToleranceStateUndefined));
                }
            }
        }

        public float FillPercent
        {
            get { return _fillPercent; }
            private set
            {
                // Compares against a tolerance rather than exact equality; raising
                // ContentColorInversionOffset too keeps that derived value in sync for bindings.
                if (Abs(_fillPercent - value) > PercentTolerance)
                {
                    _fillPercent = value;
                    OnPropertyChanged(nameof(FillPercent));
                    OnPropertyChanged(nameof(ContentColorInversionOffset));
                }
            }
        }

        public float SmartTracWidth
        {
            get { return _smartTracWidth; }
            set
            {
                if (!_smartTracWidth.Equals(value))
                {
                    _smartTracWidth = value;
                    // Width only affects the inversion offset, so FillPercent itself is not
                    // re-raised.
                    OnPropertyChanged(nameof(ContentColorInversionOffset));
                }
            }
        }

        public float ContentColorInversionOffset
        {
            get
            {
                // Turns the percent into a fraction and scales it by the bar width. For example,
                // FillPercent 45 and width 200 give 90; while the width is still 0 the plain
                // fraction 0.45 is returned.
                float inversionOffset = FillPercent / 100;
                if (!SmartTracWidth.Equals(0))
                {
                    inversionOffset *= SmartTracWidth;
                }
                return inversionOffset;
            }
        }

        private void WeightStreamUpdate(object sender, EventArgs args)
        {
            if (_disposed)
            {
                return;
            }
            // Computed directly on the GUI thread; from any other thread the same handler is
            // queued to the GUI worker, and the disposed check runs again when it executes.
            if (_guiWorker.CheckAccess())
            {
                UpdateCalculatedValues(_weightStream.Sample);
            }
            else
            {
                _guiWorker.DoTask(() => WeightStreamUpdate(sender, args));
            }
        }

        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (_disposed)
            {
                return;
            }
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ModelOnPropertyChanged(sender, propertyChangedEventArgs));
                return;
            }

            // The model may have been cleared between posting and running this call, so a queued
            // change for a dropped model is ignored.
            if (_model == null)
            {
                return;
            }

            // Takes a fresh snapshot and hands it to the calculator only when it differs from the
            // current one, then recomputes against the latest sample.
            var immutableModel = new WeighingInConfigurationImmutable(_model);
            if (!immutableModel.Equals(_calculator.Configuration))
            {
                _calculator.Configuration = immutableModel;
            }
            
            UpdateCalculatedValues(_weightStream.Sample);
        }

        public void UpdateModel(IWeighingInConfiguration model)
        {
            // The model is only accepted while active; Deactivate clears it again.
            if (!IsActive)
            {
                throw new InvalidOperationException("SmartTracViewModel has to be activated first");
            }

            if (_model != model)
            {
                // The old model is unsubscribed and released before the new one is hooked up, so
                // it can no longer trigger recalculations.
                CleanupModel();
                _model = model;

                // A null model leaves the calculator with a null configuration, which makes the
                // tolerance state undefined.
                var newImmutableModel = _model != null ? new WeighingInConfigurationImmutable(_model) : null;

                SetupModel();

                _calculator.Configuration = newImmutableModel;
                UpdateCalculatedValues(_weightStream.Sample);
            }
        }

        private void UpdateCalculatedValues(WeightStreamSample sample)
        {
            var  unit             = WeightUnit.Unknown;
            decimal? netWeight    = null;
            decimal? grossWeight  = null;
            // Only a weighing sample with a valid, non-overload and non-underload net value is used.
            // Anything else clears the bar and marks the tolerance state as undefined.
            if (sample != null
                && sample.OperatingState == OperatingState.Weighing
                && sample.DisplayWeight != null
                && sample.DisplayWeight.NetValue.Status != Devices.MtRpc.Weighing.WeightStatus.Overload
                && sample.DisplayWeight.NetValue.Status != Devices.MtRpc.Weighing.WeightStatus.TypeOver
                && sample.DisplayWeight.NetValue.Status != Devices.MtRpc.Weighing.WeightStatus.Startup
                && sample.DisplayWeight.NetValue.Status != Devices.MtRpc.Weighing.WeightStatus.Underload)
            {
                // Gross weight is read only so that both values are required; the fill and
                // tolerance use the net weight alone.
                unit = sample.DisplayWeight.Properties.Unit;
                netWeight = WeightHelper.GetWeightValueNormalized(sample.DisplayWeight.NetValue.Value);
                grossWeight = WeightHelper.GetWeightValueNormalized(sample.DisplayWeight.GrossValue.Value);
            }

            var configuration = _calculator.Configuration;
            if (netWeight.HasValue && grossWeight.HasValue)
            {
                CustomUnitDefinition customUnit = configuration != null ? configuration.CustomUnit : null;
                // The net value is converted to kilograms, using the configuration's custom unit
                // when one exists, before it is compared with the configured weights.
                var normalizedNetWeight = unit.ConvertTo(WeightUnit.Kilogram, netWeight, customUnit).Value;
                if (configuration != null && configuration.TargetWeight != null)
                {
                    FillPercent = CalculateSmartTracFillPercent(normalizedNetWeight);

                    // The calculator's answer is three-valued: true for in tolerance, false for
                    // out, and null when it cannot decide.
                    var inTolerance = _calculator.IsWeightInTolerance(normalizedNetWeight);
                    IsInTolerance = inTolerance == true;
                    IsOutOfTolerance = inTolerance == false;
                    IsToleranceStateUndefined = inTolerance == null;
                }
                else
                {
                    // Without a target weight there is nothing to fill toward, so the bar is
                    // emptied and the state marked undefined.
                    FillPercent = 0;

                    IsOutOfTolerance = IsInTolerance = false;
                    IsToleranceStateUndefined = true;
                }
            }
            else
            {
                FillPercent = 0;

                IsOutOfTolerance = IsInTolerance = false;
                IsToleranceStateUndefined = true;
            }
        }

        /// <summary>
        /// Maps the kilogram net weight onto 0–100, with the target always at 50. Weights below
        /// start give 0 and above end give 100; in between, the form depends on the weighing-in
        /// state.
        /// </summary>
        private float CalculateSmartTracFillPercent(decimal netWeight)
        {
            SmartTracConfiguration config = _calculator.SmartTracConfiguration;
            if (config == null)
            {
                return 0;
            }

            decimal targetWeight = config.TargetWeight;
            decimal start        = config.Start;
            decimal end          = config.End;
            decimal? toleranceMin = config.LowerToleranceAbsolute;
            decimal? toleranceMax = config.UpperToleranceAbsolute;

            if (netWeight < start)
            {
                return 0;
            }
            if (netWeight > end)
            {
                return 100;
            }

            // Nullable because the tolerance limits are nullable and lifted arithmetic carries a
            // null through.
            decimal? fillPercent = 0;
            switch (config.State)
            {
                // Two-sided tolerance. With a 20 percent section, start 0, lower tolerance 9,
                // target 10, upper tolerance 11 and end 20: a net of 9.5 gives 40 + 10·0.5/1 = 45,
                // and a net of 15 gives 60 + 40·4/9 ≈ 77.8.
                case WeighingInState.None:
                    if (start <= netWeight && netWeight < toleranceMin)
                    {
                        decimal? toleranceDelta = toleranceMin - start;
                        decimal weightDelta    = netWeight - start;
                        fillPercent            = _halfOutOfToleranceSection*weightDelta/toleranceDelta;
                    }
                    else if (toleranceMin <= netWeight && netWeight < targetWeight)
                    {
                        decimal? toleranceDelta = targetWeight - toleranceMin;
                        decimal? weightDelta    = netWeight - toleranceMin;
                        decimal? weightPerPercent = _halfToleranceSection * weightDelta / toleranceDelta;
                        fillPercent = _halfOutOfToleranceSection + weightPerPercent;
                    }
                    else if (netWeight == targetWeight)
                    {
                        fillPercent = 50;
                    }
                    else if (targetWeight < netWeight && netWeight <= toleranceMax)
                    {
                        decimal? toleranceDelta = toleranceMax - targetWeight;
                        decimal weightDelta    = netWeight - targetWeight;
                        decimal? weightPerPercent = _halfToleranceSection * weightDelta / toleranceDelta;
                        fillPercent = ((decimal)50.0) + weightPerPercent;
                    }
                    else
                    {
                        // Above the upper tolerance the remaining out-of-tolerance half spreads
                        // from the upper limit to end, starting at 50 plus the half tolerance
                        // section.
                        decimal? toleranceDescriptionDelta = end                    - toleranceMax;
                        decimal? toleranceDelta            = netWeight              - toleranceMax;
                        decimal? weightDelta               = _halfOutOfToleranceSection * toleranceDelta;
                        decimal? weightPerPercent          = weightDelta / toleranceDescriptionDelta;
                        fillPercent                       = ((decimal)50.0 + _halfToleranceSection) + weightPerPercent;
                        // Capped so that rounding or a weight exactly at end cannot push the bar
                        // past full.
                        if (fillPercent > 100)
                        {
                            fillPercent = 100;
                        }

                    }
                    break;
                // Lower side as in None; above the target there is no upper tolerance, so the
                // weight spreads linearly from 50 at the target to 100 at end.
                case WeighingInState.EndlessPlus:
                    if (start <= netWeight && netWeight < toleranceMin)
                    {
                        decimal? toleranceDelta = toleranceMin - start;
                        decimal weightDelta    = netWeight - start;
                        fillPercent            = _halfOutOfToleranceSection*weightDelta/toleranceDelta;
                    }
                    else if (toleranceMin <= netWeight && netWeight < targetWeight)
                    {
                        var toleranceDelta = targetWeight - toleranceMin;
                        var weightDelta    = netWeight - toleranceMin;
                        var weightPerPercent = _halfToleranceSection * weightDelta / toleranceDelta;
                        fillPercent = _halfOutOfToleranceSection + weightPerPercent;
                    }
                    else if (netWeight == targetWeight)
                    {
                        fillPercent = 50;
                    }
                    else
                    {
                        // targetWeight < netWeight
                        decimal trueTargetDelta = end - targetWeight;
                        decimal weightDelta = netWeight - targetWeight;
                        // For example, target 10 and end 20 with a net of 15 give 50 + 50·5/10 =
                        // 75.
                        fillPercent = 50 + ((decimal)50.0)*weightDelta/trueTargetDelta;

                        if (fillPercent > 100)
                        {
                            fillPercent = 100;
                        }
                    }
                    break;
                // No tolerance band is drawn: start to target fills 0–50 linearly and target to
                // end fills 50–100.
                case WeighingInState.CountingBack:
                    if (start <= netWeight && netWeight < targetWeight)
                    {
                        decimal toleranceDelta = targetWeight - start;
                        decimal weightDelta    = netWeight - start;
                        // For example, start 0, target 10 and a net of 4 give 50·4/10 = 20.
                        fillPercent = ((decimal)50.0)*weightDelta/toleranceDelta;
                    }
                    else if (netWeight == targetWeight)
                    {
                        fillPercent = 50;
                    }
                    else
                    {
                        // targetWeight < netWeight
                        decimal trueTargetDelta = end - targetWeight;
                        decimal weightDelta = netWeight - targetWeight;
                        fillPercent = 50 + ((decimal)50.0)*weightDelta/trueTargetDelta;

                        if (fillPercent > 100)
                        {
                            fillPercent = 100;
                        }
                    }
                    break;
                // Below the target the bar fills 0–50 linearly with no lower tolerance; above it,
                // the upper tolerance band and the out-of-tolerance stretch are used as in None.
                case WeighingInState.EndlessMinus:
                    if (start <= netWeight && netWeight < targetWeight)
                    {
                        decimal toleranceDelta = targetWeight - start;
                        decimal weightDelta    = netWeight - start;
                        fillPercent = ((decimal)50.0)*weightDelta/toleranceDelta;
                    }
                    else if (netWeight == targetWeight)
                    {
                        fillPercent = 50;
                    }
                    else
                    {
                        if (targetWeight < netWeight && netWeight <= toleranceMax)
                        {
                            decimal? toleranceDescriptionDelta = toleranceMax - targetWeight;
                            decimal toleranceDelta            = netWeight    - targetWeight;
                            decimal weightDelta               = _halfToleranceSection * toleranceDelta;
                            decimal? weightPerPercent          = weightDelta / toleranceDescriptionDelta;
                            fillPercent                       = ((decimal)50.0) + weightPerPercent;
                        }
                        else
                        {
                            decimal? toleranceDescriptionDelta = end                    - toleranceMax;
                            decimal? toleranceDelta            = netWeight              - toleranceMax;
                            decimal? weightDelta               = _halfOutOfToleranceSection * toleranceDelta;
                            decimal? weightPerPercent          = weightDelta / toleranceDescriptionDelta;
                            fillPercent                       = ((decimal)50.0 + _halfToleranceSection) + weightPerPercent;

                            if (fillPercent > 100)
                            {
                                fillPercent = 100;
                            }
                        }

                    }
                    break;
                case WeighingInState.UntilNextNetWeight:
                    // This state carries no target, so no start or end exists to scale against and
                    // reaching it is treated as an invalid operation.
                    throw new InvalidOperationException("No smart trac config if no target weight is set. Start and End cannot be calculated");
            }
            // note: fillPercent.Value >= 0 && fillPercent.Value <= 100
            return (float)fillPercent.Value;
        }

        /// <summary>
        /// Subscribes so that edits to the live model snapshot into the calculator and redraw the
        /// bar.
        /// </summary>
        private void SetupModel()
        {
            if (_model != null)
            {
                _model.PropertyChanged += ModelOnPropertyChanged;
            }
        }

        /// <summary>
        /// Unsubscribes and forgets the model; safe to call when no model is set.
        /// </summary>
        private void CleanupModel()
        {
            if (_model != null)
            {
                _model.PropertyChanged -= ModelOnPropertyChanged;
                _model = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // The provider is released without a state refresh, since the instance is being
                // torn down.
                AssignEvaluationVisibilityStateProvider(null, false);
                // Runs before _disposed is set, because Deactivate calls EnsureNotDisposed and
                // would otherwise throw.
                Deactivate();
                _weightStream = null;
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Guards the public entry points Activate and AssignEvaluationVisibilityStateProvider
        /// against use after dispose.
        /// </summary>
        private void EnsureNotDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
    }
}
