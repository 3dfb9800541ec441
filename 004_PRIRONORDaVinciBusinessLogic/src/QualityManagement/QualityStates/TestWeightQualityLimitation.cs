/*
 * Mirrors whether the injected test weight monitor has an unconfirmed reminder into this
 * limitation's met state, re-checking on that monitor's property changes and raising a change
 * notification only when the state actually flips.
 */
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    public class TestWeightQualityLimitation : BaseQualityLimitation
    {
        private ITestWeightMonitor _testWeightMonitor;

        public TestWeightQualityLimitation()
        {
            StatusLightState = StatusLightState.ActionRequired;
            GwpApprovedBalanceState = GwpApprovedState.Approved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.Approved;
            _testWeightMonitor = ServiceLocator.Default.GetInstance<ITestWeightMonitor>();
            _testWeightMonitor.PropertyChanged += OnTestWeightMonitorPropertyChanged;

            // Syncs IsMet with the monitor's current state right after subscribing, so an existing
            // reminder counts from the start.
            Update();
        }

        private void OnTestWeightMonitorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("HasUnconfirmedReminder"))
            {
                Update();
            }
        }

        private void Update()
        {
            var hasChanged = false;
            var isMet = _testWeightMonitor.HasUnconfirmedReminder;
            // OnChanged runs only on a transition, e.g. a reminder appearing turns IsMet from
            // false to true.
            if (IsMet != isMet)
            {
                IsMet = isMet;
                hasChanged = true;
            }

            if (hasChanged)
            {
                OnChanged();
            }
        }

        protected override void ReleaseResources()
        {
            // Detaches the handler so the monitor stops calling Update on this released instance.
            _testWeightMonitor.PropertyChanged -= OnTestWeightMonitorPropertyChanged;
            _testWeightMonitor = null;
        }
    }
}
