using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    /// <summary>
    /// Implementation of a <see cref="IWeightTrigger"/> that synchronously triggers actions when the weight exceeds
    /// or falls below a specified threshold.
    /// </summary>
    [ComponentKind(ComponentKind.Standard)]
    public class WeightTrigger : IWeightTrigger
    {
        /// <summary>
        /// The threshold is stored in grams and each sample is converted to grams, so the
        /// comparison does not depend on the display unit.
        /// </summary>
        private readonly decimal _thresholdValueInGram;
        private readonly TriggerType _triggerType;
        private readonly WeightType _weightType;
        private readonly bool _tareRequired;
        private readonly Action _exceedingThresholdAction;
        private readonly Action _fallingBelowThresholdAction;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly TriggerResetType _triggerResetType;
        /// <summary>
        /// An armed condition may fire on the next sample on its firing side. Arming first needs a
        /// sample on the opposite side, unless Start(true) is used.
        /// </summary>
        private bool _exceedingThresholdConditionArmed;
        private bool _fallingBelowThresholdConditionArmed;
        /// <summary>
        /// A fired flag blocks that action from firing again until Reset or an automatic reset
        /// clears it.
        /// </summary>
        private bool _exceedingThresholdActionFired;
        private bool _fallingBelowThresholdActionFired;
        private bool _suspended;
        private bool _started;
        /// <summary>
        /// Guards all state flags. The actions are always invoked after this lock is released.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightTrigger"/> class.
        /// </summary>
        /// <param name="threshold">The weight threshold value.</param>
        /// <param name="weightType">The weight type.</param>
        /// <param name="triggerResetType">The trigger reset type.</param>
        /// <param name="triggerType">The trigger type.</param>
        /// <param name="tareRequired">Indicates if the weight has to be tared before the trigger can fire.</param>
        /// <param name="exceedingThresholdAction">
        /// The action a performed when the trigger fires when the weight exceeds the threshold.
        /// </param>
        /// <param name="fallingBelowThresholdAction">
        /// The action a performed when the trigger fires when the weight falls below the threshold.
        /// </param>
        public WeightTrigger(WeightValue threshold, WeightType weightType, TriggerResetType triggerResetType, TriggerType triggerType, bool tareRequired, Action exceedingThresholdAction, Action fallingBelowThresholdAction)
        {
            ParameterHelper.ThrowIfNull(threshold, "threshold");

            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            // A custom unit is always resolved through CustomUnit3, whatever custom unit the
            // threshold was meant for.
            CustomUnitDefinition customDisplayUnitDefinition = threshold.Unit == WeightUnit.Custom ? _loadcellSettings.GetCustomUnit(CustomUnit.CustomUnit3) : null;
            // If the value is outside the decimal range, or is not a number, the double-to-decimal
            // cast throws OverflowException.
            decimal? thresholdValueInGram = WeightUnitExtensions.ConvertTo(threshold.Unit, WeightUnit.Gram, (decimal)(double)threshold.Weight, customDisplayUnitDefinition);
            // A null result means no conversion to gram is known. Construction fails instead of
            // running with an unusable threshold.
            if (thresholdValueInGram.HasValue)
            {
                _thresholdValueInGram = thresholdValueInGram.Value;
            }
            else
            {
                throw new ArgumentException(@"Threshold is not convertible to gram.", "threshold");
            }

            _weightType = weightType;
            _triggerResetType = triggerResetType;
            _triggerType = triggerType;
            _tareRequired = tareRequired;
            // Either action may be null. It is checked at the moment it would fire, so a null
            // action only updates the state.
            _exceedingThresholdAction = exceedingThresholdAction;
            _fallingBelowThresholdAction = fallingBelowThresholdAction;
        }

        #region IWeightTrigger

        /// <summary>
        /// Starts the weight trigger.
        /// </summary>
        public void Start()
        {
            // Both conditions start disarmed, so the weight must first be seen on the arming side
            // of the threshold.
            Start(false);
        }

        /// <summary>
        /// Starts the weight trigger.
        /// </summary>
        /// <param name="armed">Indicates if the trigger conditions are armed right away.</param>
        public void Start(bool armed)
        {
            lock (_lock)
            {
                // With armed true, the first sample on the firing side fires. For example, an
                // exceed trigger at 100 g fires on a first 120 g sample. Start does not clear the
                // fired flags, so after a manual-reset trigger has fired, only Reset enables it
                // again.
                _exceedingThresholdConditionArmed = armed;
                _fallingBelowThresholdConditionArmed = armed;
                _started = true;
            }
        }

        /// <summary>
        /// Resumes the weight trigger.
        /// </summary>
        public void Resume()
        {
            lock (_lock)
            {
                // Samples received while suspended are dropped, not queued, so nothing is replayed
                // on resume.
                _suspended = false;
            }
        }

        /// <summary>
        /// Returns <c>True</c> if weight updates are currently ignored, otherwise <c>False</c>.
        /// </summary>
        public bool IsSuspended
        {
            get
            {
                bool result;
                lock (_lock)
                {
                    result = _suspended;
                }
                return result;
            }
        }

        /// <summary>
        /// Suspends the weight trigger.
        /// </summary>
        public void Suspend()
        {
            lock (_lock)
            {
                _suspended = true;
            }
        }

        /// <summary>
        /// Resets the weight trigger.
        /// </summary>
        public void Reset()
        {
            lock (_lock)
            {
                // Clears only the arming and fired flags. The started and suspended states are
                // kept.
                ResetInternal();
            }
        }

        /// <summary>
        /// Internal method to reset the all internal trigger flags.
        /// </summary>
        private void ResetInternal()
        {
            _exceedingThresholdActionFired = false;
            _fallingBelowThresholdActionFired = false;
            _exceedingThresholdConditionArmed = false;
            _fallingBelowThresholdConditionArmed = false;
        }

        /// <summary>
        /// Method to update the weight and do the logic in order to fire the triggers if needed,
        /// should be called every time a new weight value was measured.
        /// </summary>
        public void UpdateWeight(FullWeightSample weightSample)
        {
            decimal? weight;
            lock (_lock)
            {
                // Samples are ignored until Start has been called.
                if (!_started)
                {
                    return;
                }

                // When a tare is required, untared samples are dropped without changing any arming
                // state.
                if (_suspended || weightSample == null || (_tareRequired && weightSample.TareValue.Status == TareStatus.None))
                {
                    return;
                }
            }

            // Conversion and dispatch run outside the lock. Each handler takes the lock again for
            // its own state changes.
            weight = GetCurrentWeight(weightSample);

            // A sample that cannot be normalized or converted to gram is skipped without affecting
            // the trigger.
            if (!weight.HasValue)
            {
                return;
            }

            switch (_triggerType)
            {
                case TriggerType.ExceedThreshold:
                    HandleWeightUpdateForExceedingTrigger(weight.Value);
                    break;
                case TriggerType.FallingBelowThreshold:
                    HandleWeightUpdateForFallingBelowTrigger(weight.Value);
                    break;
                default:
                    // An unknown trigger type is not rejected by the constructor. It throws here
                    // on every usable sample.
                    throw new InvalidOperationException(@"Unknown trigger type: " + _triggerType);
            }
        }

        /// <summary>
        /// Gets the current weight.
        /// </summary>
        /// <param name="displayWeight">The weight sample.</param>
        /// <returns>The weight.</returns>
        private decimal? GetCurrentWeight(FullWeightSample displayWeight)
        {
            decimal? result;
            switch (_weightType)
            {
                case WeightType.Net:
                    result = WeightHelper.GetWeightValueNormalized(displayWeight.NetValue.Value);
                    break;
                case WeightType.Gross:
                    result = WeightHelper.GetWeightValueNormalized(displayWeight.GrossValue.Value);
                    break;
                default:
                    throw new InvalidOperationException(@"Unknown weight type: " + _weightType);
            }

            if (!result.HasValue)
            {
                return null;
            }

            // The sample's own unit is used. For example, a 0.1 kg threshold is stored as 100 g
            // and compared with a sample reading 150 g as 150 g.
            CustomUnitDefinition customDisplayUnitDefinition = displayWeight.Properties.Unit == WeightUnit.Custom ? _loadcellSettings.GetCustomUnit(CustomUnit.CustomUnit3) : null;
            return WeightUnitExtensions.ConvertTo(displayWeight.Properties.Unit, WeightUnit.Gram, result.Value, customDisplayUnitDefinition);
        }

        /// <summary>
        /// Logic for the weight update in order to fire the trigger, when the weight is falling
        /// below the defined threshold.
        /// </summary>
        /// <param name="currentWeight">The current weight.</param>
        private void HandleWeightUpdateForFallingBelowTrigger(decimal currentWeight)
        {
            // This variable, will store if the action for exceeding the threshold
            // should be triggered at the end of this method.
            bool exceedingTriggerWasFired = false;

            // This variable, will store if the action for falling below the threshold
            // should be triggered at the end of this method.
            bool fallingTriggerWasFired = false;

            lock (_lock)
            {
                // Arming uses a strict greater-than while firing uses less-or-equal. With a 100 g
                // threshold, 100 g counts as fallen below, and arming needs more than 100 g. So
                // one sample can never both arm and fire.
                bool currentWeightExceedsThreshold = currentWeight > _thresholdValueInGram;

                if (!_fallingBelowThresholdActionFired)
                {
                    if (!_fallingBelowThresholdConditionArmed)
                    {
                        if (currentWeightExceedsThreshold)
                        {
                            // Check if the threshold condition has been armed, to do so, the weight has to exceed the threshold first.
                            _fallingBelowThresholdConditionArmed = true;
                        }
                    }

                    bool currentWeightBelowThreshold = currentWeight <= _thresholdValueInGram;

                    // If falling below weight trigger was not fired before!
                    if (_fallingBelowThresholdConditionArmed)
                    {
                        if (currentWeightBelowThreshold)
                        {
                            // The threshold is now falling below the threshold, fire the action!
                            fallingTriggerWasFired = true;
                            _fallingBelowThresholdActionFired = true;
                            _fallingBelowThresholdConditionArmed = false;
                            // Arms the opposite condition, so the next rise above the threshold
                            // fires the exceeding action.
                            _exceedingThresholdConditionArmed = true;
                        }
                    }
                }
                else
                {
                    // If falling below the weight trigger was fired!
                    if (_exceedingThresholdConditionArmed)
                    {
                        // Leaving the threshold in either direction fires at most once per update,
                        // so each call runs at most one action.
                        if (currentWeightExceedsThreshold)
                        {
                            // Threshold exceeded again, return to fire the exceeding threshold action
                            _exceedingThresholdActionFired = true;
                            _exceedingThresholdConditionArmed = false;

                            exceedingTriggerWasFired = true;

                            // If automatic reset is enabled reset the flags.
                            if (_triggerResetType == TriggerResetType.AutoReset)
                            {
                                // With automatic reset, the cycle repeats: fall fires, rise fires,
                                // fall fires again. With manual reset, nothing more fires after
                                // the rise until Reset is called.
                                ResetInternal();
                                // The weight is above the threshold at this point, so the falling
                                // condition can be armed straight away.
                                _fallingBelowThresholdConditionArmed = true; // If the threshold is exceeded again the falling below weight condition is armed again!
                            }
                        }
                    }
                }
            }

            // The callback action is executed outside the Monitor which synchronizes the trigger state.
            // Otherwise deadlock situations may occur between main thread and the SerialLibrary thread.
            if (exceedingTriggerWasFired && _exceedingThresholdAction != null)
            {
                // Actions run on the thread that called UpdateWeight. Because the lock is
                // released, an action may call Reset or Suspend on this trigger.
                _exceedingThresholdAction();
            }

            if (fallingTriggerWasFired && _fallingBelowThresholdAction != null)
            {
                _fallingBelowThresholdAction();
            }
        }

        /// <summary>
        /// Logic for the weight update in order to fire the trigger, when the weight is exceeding
        /// the defined threshold.
        /// </summary>
        /// <param name="currentWeight">The current weight.</param>
        private void HandleWeightUpdateForExceedingTrigger(decimal currentWeight)
        {
            // This variable, will store if the action for exceeding the threshold
            // should be triggered at the end of this method.
            bool exceedingTriggerWasFired = false;

            // This variable, will store if the action for falling below the threshold
            // should be triggered at the end of this method.
            bool fallingTriggerWasFired = false;

            lock (_lock)
            {
                // Mirror of the falling trigger: arming needs a strict less-than, firing needs
                // greater-or-equal. With a 100 g threshold, exactly 100 g fires.
                bool currentWeightBelowThreshold = currentWeight < _thresholdValueInGram;

                if (!_exceedingThresholdActionFired)
                {
                    if (!_exceedingThresholdConditionArmed)
                    {
                        if (currentWeightBelowThreshold)
                        {
                            // Check if the threshold condition has been armed, to do so, the weight has to fall first below the threshold.
                            _exceedingThresholdConditionArmed = true;
                        }
                    }

                    bool currentWeightExceedsThreshold = currentWeight >= _thresholdValueInGram;

                    if (_exceedingThresholdConditionArmed)
                    {
                        if (currentWeightExceedsThreshold)
                        {
                            // The threshold is now exceeded, fire the action!
                            exceedingTriggerWasFired = true;
                            _exceedingThresholdActionFired = true;
                            _exceedingThresholdConditionArmed = false;
                            // Arms the falling condition, so a later drop below the threshold
                            // fires the falling action.
                            _fallingBelowThresholdConditionArmed = true;
                        }
                    }
                }
                else
                {
                    // Threshold triggered already
                    if (_fallingBelowThresholdConditionArmed)
                    {
                        if (currentWeightBelowThreshold)
                        {
                            // The threshold is now falling below again, return to fire the falling threshold action
                            _fallingBelowThresholdActionFired = true;
                            _fallingBelowThresholdConditionArmed = false;

                            fallingTriggerWasFired = true;

                            // If automatic reset is enabled reset the flags.
                            if (_triggerResetType == TriggerResetType.AutoReset)
                            {
                                ResetInternal();
                                // The weight is below the threshold at this point, so the
                                // exceeding condition can be armed immediately.
                                _exceedingThresholdConditionArmed = true; // If the threshold is fallen below again the exceeding weight condition is armed again!
                            }
                        }
                    }
                }
            }

            // The callback action is executed outside the Monitor which synchronizes the trigger state.
            // Otherwise deadlock situations may occur between main thread and the SerialLibrary thread.
            if (exceedingTriggerWasFired && _exceedingThresholdAction != null)
            {
                _exceedingThresholdAction();
            }

            if (fallingTriggerWasFired && _fallingBelowThresholdAction != null)
            {
                _fallingBelowThresholdAction();
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Dispose managed resources.
            Dispose(true);

            // Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            // CA1816 because this suppression is needed in many places for our code to compile.
            // ReSharper disable once GCSuppressFinalizeForTypeWithoutDestructor
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>False</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
