using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Met while a routine test is due, failed, not yet executed, or has an unconfirmed reminder.
    /// </summary>
    public class RoutineTestQualityLimitation : BaseQualityLimitation
    {
        private IRoutineTestMonitor _routineTestMonitor;

        public RoutineTestQualityLimitation()
        {
            GwpApprovedWeighingIndicatorState = GwpApprovedState.Approved;

            _routineTestMonitor = ServiceLocator.Default.GetInstance<IRoutineTestMonitor>();
            _routineTestMonitor.PropertyChanged += OnRoutineTestMonitorPropertyChanged;

            Update();
        }

        public bool HasNotExecutedGwpTest { get; private set; }

        public bool HasDueGwpTest { get; private set; }

        public bool HasFailedGwpTest { get; private set; }

        private void OnRoutineTestMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// A failed test shows an error, a due test or an unconfirmed reminder asks for an action;
        /// any GWP test that is not passed takes away the GWP approval of the balance.
        /// </summary>
        private void Update()
        {
            var monitor = _routineTestMonitor;
            var hasFailedTest = monitor.HasFailedRegularTest || monitor.HasFailedGwpTest;
            var isMet = hasFailedTest || monitor.HasDueRegularTest || monitor.HasDueGwpTest || monitor.HasNotExecutedGwpTest || monitor.HasUnconfirmedReminder;
            var statusLightState = hasFailedTest ? StatusLightState.Error : StatusLightState.ActionRequired;
            var gwpApprovedBalanceState = monitor.HasFailedGwpTest || monitor.HasDueGwpTest || monitor.HasNotExecutedGwpTest
                ? GwpApprovedState.NotApproved
                : GwpApprovedState.Approved;

            var hasChanged = IsMet != isMet
                || StatusLightState != statusLightState
                || GwpApprovedBalanceState != gwpApprovedBalanceState
                || HasNotExecutedGwpTest != monitor.HasNotExecutedGwpTest
                || HasDueGwpTest != monitor.HasDueGwpTest
                || HasFailedGwpTest != monitor.HasFailedGwpTest;

            IsMet = isMet;
            StatusLightState = statusLightState;
            GwpApprovedBalanceState = gwpApprovedBalanceState;
            HasNotExecutedGwpTest = monitor.HasNotExecutedGwpTest;
            HasDueGwpTest = monitor.HasDueGwpTest;
            HasFailedGwpTest = monitor.HasFailedGwpTest;

            if (hasChanged)
            {
                OnChanged();
            }
        }

        protected override void ReleaseResources()
        {
            _routineTestMonitor.PropertyChanged -= OnRoutineTestMonitorPropertyChanged;
            _routineTestMonitor = null;
        }
    }
}
