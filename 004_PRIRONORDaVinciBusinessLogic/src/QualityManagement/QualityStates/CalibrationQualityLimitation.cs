using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Met while a calibration has expired, blocks the balance or has an unconfirmed reminder.
    /// </summary>
    public class CalibrationQualityLimitation : BaseQualityLimitation
    {
        private ICalibrationMonitor _calibrationMonitor;

        public CalibrationQualityLimitation()
        {
            GwpApprovedBalanceState = GwpApprovedState.NotApproved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.Approved;

            _calibrationMonitor = ServiceLocator.Default.GetInstance<ICalibrationMonitor>();
            _calibrationMonitor.PropertyChanged += OnCalibrationMonitorPropertyChanged;

            Update();
        }

        private void OnCalibrationMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName)
                || e.PropertyName == "HasUnconfirmedReminder"
                || e.PropertyName == "HasExpiredCalibration"
                || e.PropertyName == "HasBlockCalibration")
            {
                Update();
            }
        }

        /// <summary>
        /// A calibration that blocks the balance shows an error; an expired calibration or an
        /// unconfirmed reminder asks for an action.
        /// </summary>
        private void Update()
        {
            var hasChanged = false;
            var isMet = _calibrationMonitor.HasBlockCalibration || _calibrationMonitor.HasExpiredCalibration || _calibrationMonitor.HasUnconfirmedReminder;
            if (IsMet != isMet)
            {
                IsMet = isMet;
                hasChanged = true;
            }

            var statusLightState = _calibrationMonitor.HasBlockCalibration ? StatusLightState.Error : StatusLightState.ActionRequired;
            if (StatusLightState != statusLightState)
            {
                StatusLightState = statusLightState;
                hasChanged = true;
            }

            var gwpApprovedBalanceState = _calibrationMonitor.HasExpiredCalibration || _calibrationMonitor.HasBlockCalibration
                ? GwpApprovedState.NotApproved
                : GwpApprovedState.Approved;
            if (GwpApprovedBalanceState != gwpApprovedBalanceState)
            {
                GwpApprovedBalanceState = gwpApprovedBalanceState;
                hasChanged = true;
            }

            if (hasChanged)
            {
                OnChanged();
            }
        }

        protected override void ReleaseResources()
        {
            _calibrationMonitor.PropertyChanged -= OnCalibrationMonitorPropertyChanged;
            _calibrationMonitor = null;
        }
    }
}
