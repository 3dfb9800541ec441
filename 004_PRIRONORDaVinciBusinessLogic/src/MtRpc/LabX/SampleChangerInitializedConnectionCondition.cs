/*
 * Turns a sample changer initializer's status into a true/false LabX connection condition and
 * reports when that value flips. The constructor subscribes to the status-change event and caches
 * a first evaluation; each later event re-evaluates and raises ConditionChanged only when the
 * cached value differs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public class SampleChangerInitializedConnectionCondition : ILabXConnectionCondition, IDisposable
    {
        private readonly object _lock = new object();
        private ISampleChangerInitializer _sampleChangerInitializer;
        private bool _conditionStatus;

        public SampleChangerInitializedConnectionCondition(ISampleChangerInitializer sampleChangerInitializer)
        {
            _sampleChangerInitializer = ParameterHelper.ThrowIfNull(sampleChangerInitializer, nameof(sampleChangerInitializer));

            // Subscribing before the initial evaluation means a status change arriving in between
            // still reaches the handler.
            _sampleChangerInitializer.InitializationStatusChanged += OnSampleChangerInitializationStatusChanged;

            _conditionStatus = Evaluate();
        }

        public event EventHandler<EventArgs> ConditionChanged;

        public bool Evaluate()
        {
            var sampleChangerInitializationStatus = _sampleChangerInitializer.InitializationStatus;
            // False while initialization is pending, true once it has settled, whether it
            // succeeded, failed or the changer is not available.
            switch (sampleChangerInitializationStatus)
            {
                case SampleChangerInitializationStatus.None:
                case SampleChangerInitializationStatus.WaitingForInitialization:
                case SampleChangerInitializationStatus.Initializing:
                    return false;

                case SampleChangerInitializationStatus.NotAvailable:
                case SampleChangerInitializationStatus.FinishedAndReady:
                case SampleChangerInitializationStatus.FinishedAndFailed:
                    return true;

                default:
                    // From the handler, this exception propagates to whoever raised the status
                    // event.
                    throw new NotSupportedException("Unknown sample changer initialization status: " + sampleChangerInitializationStatus);
            }
        }

        private void OnSampleChangerInitializationStatusChanged(object sender, EventArgs e)
        {
            bool oldConditionStatus;
            bool newConditionStatus;
            // Reading the old value and storing the new one happen together, so concurrent events
            // each compare against the latest stored result.
            lock (_lock)
            {
                oldConditionStatus = _conditionStatus;
                newConditionStatus = Evaluate();
                _conditionStatus = newConditionStatus;
            }

            // Raised only on a flip: Initializing to FinishedAndFailed goes false to true and
            // raises; FinishedAndReady to NotAvailable stays true and does not.
            if (oldConditionStatus != newConditionStatus)
            {
                ConditionChanged.Raise(this, new EventArgs());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        protected virtual void Dispose(bool disposing)
        {
            // Nulling the reference makes a second Dispose skip the unsubscription.
            if (disposing && (_sampleChangerInitializer != null))
            {
                _sampleChangerInitializer.InitializationStatusChanged -= OnSampleChangerInitializationStatusChanged;
                _sampleChangerInitializer = null;
            }
        }
    }
}
