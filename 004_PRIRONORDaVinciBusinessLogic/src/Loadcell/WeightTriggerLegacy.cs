using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    /// <summary>
    /// Implementation of a <see cref="IWeightTrigger"/> that synchronously triggers actions when the weight exceeds
    /// or falls below a specified threshold.
    /// </summary>
    [ComponentKind(ComponentKind.Legacy)]
    public class WeightTriggerLegacy : IWeightTrigger
    {
        /// <summary>
        /// This wrapper only subscribes to the loadcell's weight updates. All threshold, arming and
        /// firing logic is in the inner trigger.
        /// </summary>
        private readonly WeightTrigger _weightTrigger;
        private volatile bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightTriggerLegacy"/> class.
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
        public WeightTriggerLegacy(WeightValue threshold, WeightType weightType, TriggerResetType triggerResetType, TriggerType triggerType, bool tareRequired, Action exceedingThresholdAction, Action fallingBelowThresholdAction)
        {
            _weightTrigger = new WeightTrigger(threshold, weightType, triggerResetType, triggerType, tareRequired, exceedingThresholdAction, fallingBelowThresholdAction);
        }

        /// <summary>
        /// Runs on whichever thread raises MainWeightUpdate. The display weight sample is passed on
        /// unchanged.
        /// </summary>
        private void OnMainWeightUpdate(object sender, MainWeightUpdateEventArgs args)
        {
            _weightTrigger.UpdateWeight(args.DisplayWeight);
        }

        #region IWeightTrigger

        /// <summary>
        /// Returns <c>True</c> if weight updates are currently ignored, otherwise <c>False</c>.
        /// </summary>
        public bool IsSuspended => _weightTrigger.IsSuspended;

        /// <summary>
        /// Resets the weight trigger.
        /// </summary>
        public void Reset()
        {
            _weightTrigger.Reset();
        }

        /// <summary>
        /// Resumes the weight trigger.
        /// </summary>
        public void Resume()
        {
            _weightTrigger.Resume();
        }

        /// <summary>
        /// Starts the weight trigger.
        /// </summary>
        public void Start()
        {
            RegisterMainWeightUpdateListener();
            _weightTrigger.Start();
        }

        /// <summary>
        /// Starts the weight trigger.
        /// </summary>
        public void Start(bool armed)
        {
            RegisterMainWeightUpdateListener();
            _weightTrigger.Start(armed);
        }

        /// <summary>
        /// Registers this instance for the main weight updates of the loadcell.
        /// </summary>
        private void RegisterMainWeightUpdateListener()
        {
            // The loadcell is resolved again here and in Dispose instead of being stored. The
            // handler is only removed if the locator returns the same instance both times.
            var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            // Removing before adding keeps one subscription when Start is called more than once,
            // so each sample reaches the trigger only once.
            loadcell.MainWeightUpdate -= OnMainWeightUpdate;
            loadcell.MainWeightUpdate += OnMainWeightUpdate;
        }

        /// <summary>
        /// Suspends the weight trigger.
        /// </summary>
        public void Suspend()
        {
            _weightTrigger.Suspend();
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
            // Repeated Dispose calls do nothing. The finalizer path (disposing false) never
            // touches the loadcell.
            if (disposing && !_disposed)
            {
                _disposed = true;

                // Unsubscribing comes before disposing the inner trigger, so the loadcell stops
                // delivering samples to it.
                ServiceLocator.Default.GetInstance<ILoadcell>().MainWeightUpdate -= OnMainWeightUpdate;

                _weightTrigger.Dispose();
            }
        }

        #endregion
    }
}
