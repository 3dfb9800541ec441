/*
 * Tracks whether the balance is out of level, using a leveling monitor taken from the service
 * locator and recomputing whenever that monitor reports a change. Update sets IsMet when the
 * balance is not level, sets the status light from the warning mode, and raises OnChanged once if
 * either value moved. ReleaseResources unsubscribes and drops the monitor, after which Update has
 * no monitor to read.
 */
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    public class LevelingQualityLimitation : BaseQualityLimitation
    {
        /// <summary>
        /// Service für die Nivellierungsüberwachung
        /// </summary>
        private ILevelingMonitor _levelingMonitor;

        public LevelingQualityLimitation()
        {
            StatusLightState = StatusLightState.Error;
            GwpApprovedBalanceState = GwpApprovedState.NotApproved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.NotApproved;

            _levelingMonitor = ServiceLocator.Default.GetInstance<ILevelingMonitor>();
            _levelingMonitor.PropertyChanged += OnLevelingMonitorPropertyChanged;

            Update();
        }

        private void OnLevelingMonitorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two properties feed Update, so other monitor changes are ignored.
            if ("BalanceInLevel".Equals(e.PropertyName) || "WarningMode".Equals(e.PropertyName))
            {
                Update();
            }
        }

        private void Update()
        {
            var hasChanged = false;

            var isMet = !_levelingMonitor.BalanceInLevel;
            if (IsMet != isMet)
            {
                IsMet = isMet;
                hasChanged = true;
            }

            // This uses the mode alone, not IsMet, so a level balance with warnings enabled still
            // shows Error.
            var statusLightState = _levelingMonitor.WarningMode == LevelingWarningMode.Off ? StatusLightState.Ok : StatusLightState.Error;
            if (StatusLightState != statusLightState)
            {
                StatusLightState = statusLightState;
                hasChanged = true;
            }

            // One OnChanged covers changes to both values.
            if (hasChanged)
            {
                OnChanged();
            }
        }

        protected override void ReleaseResources()
        {
            _levelingMonitor.PropertyChanged -= OnLevelingMonitorPropertyChanged;
            _levelingMonitor = null;
        }
    }
}
