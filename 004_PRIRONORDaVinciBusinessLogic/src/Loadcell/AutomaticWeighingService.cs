/*
 * Connects a loadcell's weight stream to automatic weighing triggers. On each main weight update
 * it passes the display weight to up to three single triggers: net weight, zero and tare. It also
 * keeps a set of detection handlers keyed by Guid, whose results are re-raised as
 * WeightTriggerTriggered. The trigger fields are swapped under one shared lock, and each single
 * trigger is also handed to a WeightTriggerWithMultipleSuspends wrapper that handles suspend
 * tokens, reset and deactivation. For zero and tare, the suspended and activated flags are
 * mirrored into AutoZeroState and AutoTareState. Weight updates flow only between Activate and
 * Deactivate.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using log4net;
using System.Runtime.CompilerServices;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    public class AutomaticWeighingService : IAutomaticWeighingService, IActivatableService
    {
        #region Private fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(AutomaticWeighingService));
  
        /// <summary>
        /// Guards the three WeightTrigger fields and the _weightTriggers dictionary, and is also
        /// taken while the zero and tare suspend flags are read.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Lets a repeated Activate or Deactivate return without subscribing or unsubscribing the
        /// loadcell event a second time.
        /// </summary>
        private bool _isActivated;
        private readonly ILoadcell _loadcell;
        /// <summary>
        /// Each wrapper holds the suspend tokens for one trigger role, and every Activate*Trigger
        /// call hands it the newly built trigger.
        /// </summary>
        private readonly WeightTriggerWithMultipleSuspends _weightTriggerWithSuspends;
        private readonly WeightTriggerWithMultipleSuspends _zeroTriggerWithSuspends;
        private readonly WeightTriggerWithMultipleSuspends _tareTriggerWithSuspends;
        /// <summary>
        /// Handlers created by AddWeightTrigger, keyed by the Guid that was returned to the caller
        /// and later passed to RemoveWeightTrigger.
        /// </summary>
        private readonly Dictionary<Guid, IDetectWeightHandler> _weightTriggers;
        private readonly Factory<IDetectWeightHandler> _createDetectWeightHandler;

        /// <summary>
        /// A null field means no trigger of that role is active, and the weight update handler then
        /// skips it.
        /// </summary>
        private WeightTrigger _weightTrigger;
        private WeightTrigger _zeroTrigger;
        private WeightTrigger _tareTrigger;

        #endregion

        #region Properties

        /// <summary>
        /// Both states are built with false arguments; the private setters below replace them as
        /// triggers are activated or suspended.
        /// </summary>
        private AutoZeroState _currentAutomaticZeroState = new AutoZeroState(false, false);
        private AutoTareState _currentAutomaticTareState = new AutoTareState(false, false);

        public AutoZeroState AutoZeroState 
        {
            get { return _currentAutomaticZeroState; }
            // The Equals check suppresses repeated events; for example, calling
            // DeactivateZeroTrigger twice raises AutoZeroStateChanged at most once.
            private set
            {
                if (_currentAutomaticZeroState.Equals(value)) return;
                _currentAutomaticZeroState = value;
                AutoZeroStateChanged.Raise(this, new AutoZeroStateEventArgs(value));
            }
        }

        public AutoTareState AutoTareState
        {
            get { return _currentAutomaticTareState; }
            private set
            {
                if (_currentAutomaticTareState.Equals(value)) return;
                _currentAutomaticTareState = value;
                AutoTareStateChanged.Raise(this, new AutoTareStateEventArgs(value));
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Only the wrappers and an empty dictionary are created here, so no trigger receives
        /// weights until an Activate*Trigger call and Activate have both happened.
        /// </summary>
        public AutomaticWeighingService(ILoadcell loadcell, Factory<IDetectWeightHandler> createDetectWeightHandler)
        {
            _weightTriggerWithSuspends = new WeightTriggerWithMultipleSuspends();
            _zeroTriggerWithSuspends = new WeightTriggerWithMultipleSuspends();
            _tareTriggerWithSuspends = new WeightTriggerWithMultipleSuspends();

            _weightTriggers = new Dictionary<Guid, IDetectWeightHandler>();
            _loadcell = loadcell.ThrowIfNull("loadcell");
            _createDetectWeightHandler = createDetectWeightHandler.ThrowIfNull("createDetectWeightHandler");
        }

        #endregion

        #region Events

        public event EventHandler<AutoTareStateEventArgs> AutoTareStateChanged;
        public event EventHandler<AutoZeroStateEventArgs> AutoZeroStateChanged;
        public event EventHandler<DetectWeightHandlerEventArgs> WeightTriggerTriggered; 

        #endregion

        #region Public methods

        /// <summary>
        /// Subscribes first, then syncs the tare and zero states with their wrappers, so
        /// suspensions made while inactive show up in the states.
        /// </summary>
        public void Activate()
        {
            if (_isActivated) return;
            Logger.Info("Activating automatic weighing service...");
            _loadcell.MainWeightUpdate += LoadcellOnMainWeightUpdate;
            UpdateAutomaticTare();
            UpdateAutomaticZero();
            _isActivated = true;
        }

        /// <summary>
        /// Copies the three fields under the lock and calls UpdateWeight outside it, so trigger
        /// actions never run while _lock is held. A trigger replaced during this call still gets
        /// this one update. Every trigger receives the same DisplayWeight.
        /// </summary>
        private void LoadcellOnMainWeightUpdate(object sender, MainWeightUpdateEventArgs args)
        {
            WeightTrigger weightTrigger;
            WeightTrigger tareTrigger;
            WeightTrigger zeroTrigger;
            lock (_lock)
            {
                weightTrigger = _weightTrigger;
                tareTrigger = _tareTrigger;
                zeroTrigger = _zeroTrigger;
            }
            if (weightTrigger != null)
            {
                weightTrigger.UpdateWeight(args.DisplayWeight);
            }
            if (tareTrigger != null)
            {
                tareTrigger.UpdateWeight(args.DisplayWeight);
            }
            if (zeroTrigger != null)
            {
                zeroTrigger.UpdateWeight(args.DisplayWeight);
            }
        }

        /// <summary>
        /// Only unsubscribes from the loadcell; triggers, suspend tokens and the auto zero and tare
        /// states are left unchanged.
        /// </summary>
        public void Deactivate()
        {
            if (!_isActivated) return;
            Logger.Info("Deactivating automatic weighing service...");
            _loadcell.MainWeightUpdate -= LoadcellOnMainWeightUpdate;
            _isActivated = false;
        }

        /// <summary>
        /// The returned token must be passed to ResumeAutomaticZero. The state is refreshed after
        /// each call, so AutoZeroStateChanged fires only when suspension actually begins or ends.
        /// </summary>
        public Guid SuspendAutomaticZero() 
        {
            var result = _zeroTriggerWithSuspends.Suspend();
            UpdateAutomaticZero();
            return result;
        }

        public void ResumeAutomaticZero(Guid suspendId) 
        {
            _zeroTriggerWithSuspends.Resume(suspendId);
            UpdateAutomaticZero();
        }

        public Guid SuspendAutomaticTare() 
        {
            var result = _tareTriggerWithSuspends.Suspend();
            UpdateAutomaticTare();
            return result;
        }

        public void ResumeAutomaticTare(Guid suspendId) 
        {
            _tareTriggerWithSuspends.Resume(suspendId);
            UpdateAutomaticTare();
        }

        /// <summary>
        /// Returns early inside the lock when the suspended flag already matches; otherwise the
        /// setter stores the new state and raises the event after the lock is released.
        /// </summary>
        private void UpdateAutomaticTare()
        {
            var currentState = AutoTareState;
            var suspended = false;
            lock (_lock)
            {
                suspended = _tareTriggerWithSuspends.IsSuspended;
                if (suspended == currentState.Suspended) return;
            }
            AutoTareState = currentState.ChangeSuspended(suspended);
        }

        private void UpdateAutomaticZero()
        {
            var currentState = AutoZeroState;
            var suspended = false;
            lock (_lock)
            {
                suspended = _zeroTriggerWithSuspends.IsSuspended;
                // Compares with the field read inside the lock, while the new state is built from
                // the copy taken before the lock.
                if (suspended == _currentAutomaticZeroState.Suspended) return;
            }
            AutoZeroState = currentState.ChangeSuspended(suspended);
        }

        #endregion

        #region Weight Trigger functions

        /// <summary>
        /// Builds an auto-reset net trigger that needs no tare and has no falling-below action. It
        /// replaces any existing net trigger in both the field and the wrapper.
        /// </summary>
        public void ActivateNetWeightExceedingTrigger(WeightValue threshold, Action exceedingThresholdAction)
        {
            WeightTrigger trigger;
            lock(_lock)
            {
                _weightTrigger = trigger = new WeightTrigger(threshold,
                                                  WeightType.Net,
                                                  TriggerResetType.AutoReset,
                                                  TriggerType.ExceedThreshold,
                                                  false,
                                                  exceedingThresholdAction, null);
            }
            _weightTriggerWithSuspends.WeightTrigger = trigger;
        }

        /// <summary>
        /// Same as above, but the caller picks the trigger type, the tare requirement and both
        /// actions.
        /// </summary>
        public void ActivateNetWeightTrigger(WeightValue threshold, TriggerType triggerType, bool tareRequired, Action exceedingThresholdAction, Action fallingBelowThresholdAction)
        {
            WeightTrigger trigger;
            lock (_lock)
            {
                _weightTrigger = trigger = new WeightTrigger(threshold,
                                                             WeightType.Net,
                                                             TriggerResetType.AutoReset,
                                                             triggerType,
                                                             tareRequired,
                                                             exceedingThresholdAction,
                                                             fallingBelowThresholdAction);
            }
            _weightTriggerWithSuspends.WeightTrigger = trigger;
        }

        /// <summary>
        /// The zero trigger watches gross weight, fires only when the weight falls below the
        /// threshold, and marks the auto-zero state as activated.
        /// </summary>
        public void ActivateZeroTrigger(WeightValue threshold, Action fallingBelowThresholdAction)
        {
            WeightTrigger trigger;
            lock (_lock)
            {
                _zeroTrigger = trigger = new WeightTrigger(threshold,
                                                           WeightType.Gross,
                                                           TriggerResetType.AutoReset,
                                                           TriggerType.FallingBelowThreshold,
                                                           false,
                                                           null,
                                                           fallingBelowThresholdAction);
            }
            _zeroTriggerWithSuspends.WeightTrigger = trigger;
            AutoZeroState = AutoZeroState.ChangeActivated(true);
        }

        /// <summary>
        /// The tare trigger watches gross weight with an exceed-threshold type and both actions,
        /// and marks the auto-tare state as activated.
        /// </summary>
        public void ActivateTareTrigger(WeightValue threshold, Action exceedingThresholdAction, Action fallingBelowThresholdAction)
        {
            WeightTrigger trigger;
            lock (_lock)
            {
                _tareTrigger = trigger = new WeightTrigger(threshold,
                                                           WeightType.Gross,
                                                           TriggerResetType.AutoReset,
                                                           TriggerType.ExceedThreshold,
                                                           false,
                                                           exceedingThresholdAction,
                                                           fallingBelowThresholdAction);
            }
            _tareTriggerWithSuspends.WeightTrigger = trigger;
            AutoTareState = AutoTareState.ChangeActivated(true);
        }

        /// <summary>
        /// Resets through the wrapper only; the trigger in _weightTrigger stays in place and keeps
        /// receiving weights.
        /// </summary>
        public void ResetNetWeightTrigger()
        {
            _weightTriggerWithSuspends.Reset();
        }

        /// <summary>
        /// Clears the field first so later weight updates skip the trigger, then deactivates it in
        /// the wrapper.
        /// </summary>
        public void DeactivateNetWeightTrigger()
        {
            lock (_lock)
            {
                _weightTrigger = null;
            }
            _weightTriggerWithSuspends.Deactivate();
        }

        /// <summary>
        /// Unlike zero and tare, net trigger suspension is not mirrored into any state property or
        /// event.
        /// </summary>
        public Guid SuspendNetWeightTriggers()
        {
            return _weightTriggerWithSuspends.Suspend();
        }

        public void ResumeNetWeightTriggers(Guid suspendId)
        {
            _weightTriggerWithSuspends.Resume(suspendId);
        }

        public void ResetZeroTrigger()
        {
            _zeroTriggerWithSuspends.Reset();
        }

        public void DeactivateZeroTrigger()
        {
            lock (_lock)
            {
                _zeroTrigger = null;
            }
            _zeroTriggerWithSuspends.Deactivate();
            AutoZeroState = AutoZeroState.ChangeActivated(false);
        }

        public void ResetTareTrigger()
        {
            _tareTriggerWithSuspends.Reset();
        }

        public void DeactivateTareTrigger()
        {
            lock (_lock)
            {
                _tareTrigger = null;
            }
            _tareTriggerWithSuspends.Deactivate();
            AutoTareState = AutoTareState.ChangeActivated(false);
        }

        #endregion

        #region Multiple Trigger functions

        /// <summary>
        /// Thresholds in Stone or MerchantPound are converted to grams before detection starts, and
        /// all other units pass through unchanged. The callback captures triggerId, so each event
        /// names the trigger that fired. The handler enters the dictionary only after
        /// StartDetection returns.
        /// </summary>
        public Guid AddWeightTrigger(Weight threshold, WeightDetectionMode weightDetectionMode, DetectWeightReferenceStream referenceStream)
        {
            var convertedWeight = threshold;
            if (threshold.Unit == WeightUnit.Stone || threshold.Unit == WeightUnit.MerchantPound)
            {
                convertedWeight = threshold.ConvertTo(WeightUnit.Gram, threshold.CustomUnit);
            }
            var triggerId = Guid.NewGuid();
            var weightTrigger = _createDetectWeightHandler();
            weightTrigger.StartDetection(weightDetectionMode, convertedWeight.Value, convertedWeight.Unit, referenceStream, (result, sample) => RaiseTrigger(result, sample, triggerId));
            lock (_lock)
            {
                _weightTriggers.Add(triggerId, weightTrigger);
            }
            return triggerId;
        }

        /// <summary>
        /// For an unknown id, TryGetValue leaves weightTrigger null and the method returns with
        /// nothing done. Cancel, with an empty completion callback, and Dispose both run outside
        /// the lock.
        /// </summary>
        public void RemoveWeightTrigger(Guid triggerId)
        {
            IDetectWeightHandler weightTrigger;
            lock (_lock)
            {
                if (_weightTriggers.TryGetValue(triggerId, out weightTrigger))
                {
                    _weightTriggers.Remove(triggerId);
                }
            }
            if (weightTrigger == null) return;
            weightTrigger.CancelDetection(() => { });
            weightTrigger.Dispose();
        }

        /// <summary>
        /// Packs the detection result, the weight sample and the trigger id into the event data.
        /// </summary>
        private void RaiseTrigger(DetectWeightResult result, FullWeightSample sample, Guid guid)
        {
            WeightTriggerTriggered.Raise(this, new DetectWeightHandlerEventArgs(result, sample, guid));
        }

        #endregion
    }

    /// <summary>
    /// Event data for WeightTriggerTriggered; all three values are set once in the constructor and
    /// cannot change afterwards.
    /// </summary>
    public class DetectWeightHandlerEventArgs : EventArgs
    {
        public DetectWeightHandlerEventArgs(DetectWeightResult detectWeightResult, FullWeightSample fullWeightSample, Guid identifier)
        {
            DetectWeightResult = detectWeightResult;
            FullWeightSample = fullWeightSample;
            Identifier = identifier;
        }

        public DetectWeightResult DetectWeightResult { get; private set; }

        public FullWeightSample FullWeightSample { get; private set; }

        public Guid Identifier { get; private set; }
    }
}
