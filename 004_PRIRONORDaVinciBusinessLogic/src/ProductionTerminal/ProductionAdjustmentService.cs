using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    /// <summary>
    /// Service to coordinate starting and maintaining the state of a service adjustment
    /// </summary>
    public class ProductionAdjustmentService : IProductionAdjustmentService, INotifyPropertyChanged
    {
        private readonly object _lock = new object();

        private IAdjustmentInfo _currentAdjustment;

        /// <summary>
        /// The service adjustment being performed, if any. Note that an adjustment may have been started but not generated
        /// insufficient load placed on the platter. The current adjustment doesn't get cleared until the adjustment result
        /// callback is fired.
        /// </summary>
        public IAdjustmentInfo CurrentAdjustment
        {
            get
            {
                lock (_lock)
                {
                    return _currentAdjustment;
                }
            }
        }

        /// <summary>
        /// Start a service adjustment with a given adjustment method and nominal load.
        /// </summary>
        /// <param name="method">Service adjustment method to use</param>
        /// <param name="nominalLoad">The load that is expected to be placed on the platter during the adjustment</param>
        /// <param name="resultCallback">Optional callback notified when the adjustment is completed. Cancelling the job does not trigger this callback.</param>
        public bool Start(AdjustmentMethod method, WeightValue nominalLoad, Action<AdjustmentResult> resultCallback)
        {
            lock (_lock)
            {
                var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();

                // The instance is created before the load cell call so the completion lambda can
                // capture it; ResultCallback compares by reference against this exact object.
                var adjustment = new AdjustmentInfo();
                var startedNominalLoad = loadcell.StartServiceAdjustment(method, nominalLoad,
                    result => ResultCallback(adjustment, result, resultCallback));
                // A null nominal load means the load cell picks one; its returned value is what
                // gets recorded.
                var actualNominalLoad = nominalLoad ?? startedNominalLoad;

                // Initialized after the start call, so a completion arriving very early still sees
                // the same instance but possibly unset Method and NominalLoad.
                adjustment.Initialize(method, actualNominalLoad);

                _currentAdjustment = adjustment;
            }

            // Raised outside the lock so handlers that read CurrentAdjustment cannot deadlock
            // against this service.
            FirePropertyChanged("CurrentAdjustment");

            return true;
        }

        private void ResultCallback(AdjustmentInfo adjustment, AdjustmentResult result,
            Action<AdjustmentResult> resultCallback)
        {
            // Only the adjustment that is still current clears the field; a result from a
            // superseded adjustment must leave the newer one in place.
            var firePropertyChanged = false;

            // Note that we need to synchronize whether we cleared out the current adjustment with
            // notifying the callback itself.
            lock (_lock)
            {
                // If another adjustment has already been started, then we don't want to disturb that.
                if (_currentAdjustment == adjustment)
                {
                    _currentAdjustment = null;
                    firePropertyChanged = true;
                }
            }

            // The caller's callback runs before the property change, so listeners to
            // CurrentAdjustment see null only after the result has been delivered.
            if (resultCallback != null)
            {
                resultCallback(result);
            }

            if (firePropertyChanged)
            {
                FirePropertyChanged("CurrentAdjustment");
            }
        }

        /// <summary>
        /// Cancel the adjustment that is in progress, if any. Note that there is no way to determine whether
        /// or not the PRIRONOR-SICS commands that need to be sent were actually received or completed but the
        /// instrument is intended to handle an incorrectly aborted adjustment. The adjustment unit will need
        /// to be re-executed if the abort command fails for whatever reason.
        /// </summary>
        public void Cancel()
        {
            // Held so a cancel cannot interleave with a Start issuing its load cell command;
            // CurrentAdjustment is not cleared here.
            lock (_lock)
            {
                var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
                loadcell.Clear();
            }
        }

        /// <summary>
        /// Notifies property change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies property changed
        /// </summary>
        /// <param name="propertyName">Property name</param>
        private void FirePropertyChanged(string propertyName)
        {
            // Copied to a local so a handler unsubscribing on another thread between check and
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
