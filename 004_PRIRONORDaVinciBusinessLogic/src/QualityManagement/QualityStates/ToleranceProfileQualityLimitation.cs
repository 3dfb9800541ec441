/*
 * Mirrors three flags from a tolerance profile monitor: expired default calibration, expired
 * calibration and a non-GWP profile. The limitation is met when any of them is set. The
 * constructor sets an Ok light and NotApproved GWP states, subscribes to the monitor's
 * notifications and computes the initial state. Every notification recomputes the state, whatever
 * property it names. OnChanged fires only when a mirrored flag or IsMet differs from its previous
 * value, and ReleaseResources unsubscribes and drops the monitor.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    public class ToleranceProfileQualityLimitation : BaseQualityLimitation
    {
        private IToleranceProfileMonitor _toleranceProfileMonitor;

        public ToleranceProfileQualityLimitation()
        {
            // This class never changes the light after this line; only IsMet and the three flags
            // vary.
            StatusLightState = StatusLightState.Ok;
            GwpApprovedBalanceState = GwpApprovedState.NotApproved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.NotApproved;

            _toleranceProfileMonitor = ServiceLocator.Default.GetInstance<IToleranceProfileMonitor>();
            _toleranceProfileMonitor.PropertyChanged += OnToleranceProfileMonitorPropertyChanged;

            Update();
        }

        public bool DefaultCalibrationExpired { get; private set; }

        public bool CalibrationExpired { get; private set; }

        public bool ToleranceProfileNotGwp { get; private set; }

        private void Update()
        {
            var defaultCalibrationExpired = _toleranceProfileMonitor.DefaultCalibrationExpired;
            var calibrationExpired = _toleranceProfileMonitor.CalibrationExpired;
            var toleranceProfileNotGwp = _toleranceProfileMonitor.ToleranceProfileNotGwp;

            // The comparison runs before the assignments below, so a change in any flag is
            // reported even when IsMet stays the same, e.g. CalibrationExpired turning true while
            // DefaultCalibrationExpired is already true.
            var isChanged = defaultCalibrationExpired != DefaultCalibrationExpired
                          || calibrationExpired != CalibrationExpired
                          || toleranceProfileNotGwp != ToleranceProfileNotGwp;

            DefaultCalibrationExpired = defaultCalibrationExpired;
            CalibrationExpired = calibrationExpired;
            ToleranceProfileNotGwp = toleranceProfileNotGwp;

            // This reads the properties that were just updated, so it reflects the monitor's
            // current values.
            var isMet = DefaultCalibrationExpired || CalibrationExpired || ToleranceProfileNotGwp;
            if (IsMet != isMet)
            {
                IsMet = isMet;
                isChanged = true;
            }

            if (isChanged)
            {
                OnChanged();
            }
        }

        private void OnToleranceProfileMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // There is no filtering by property name, so unrelated monitor properties also cause a
            // recompute; Update raises nothing unless a value differs.
            Update();
        }

        protected override void ReleaseResources()
        {
            _toleranceProfileMonitor.PropertyChanged -= OnToleranceProfileMonitorPropertyChanged;
            _toleranceProfileMonitor = null;
        }
    }
}
