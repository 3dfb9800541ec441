/*
 * Turns the service monitor's unconfirmed-reminder flag and service-mode flag into a quality
 * limitation that is met when either flag is set. The constructor gets IServiceMonitor from the
 * service locator, subscribes to its property changes and runs Update once. The handler re-runs
 * Update only for the two properties that Update reads. Service mode takes precedence: it sets a
 * prioritized busy light and withdraws both GWP approvals.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    using System.ComponentModel;
    using PRIRONOR.DaVinci.Base.Ioc;

    /// <summary>
    /// Quality limitation for unconfirmed service reminders and an active service mode.
    /// </summary>
    public class ServiceQualityLimitation : BaseQualityLimitation
    {
        #region Fields
        private IServiceMonitor _serviceMonitor;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceQualityLimitation" /> class.
        /// </summary>
        public ServiceQualityLimitation()
        {
            // These starting values match what Update gives when service mode is off, so in that
            // case the first call can change only IsMet.
            StatusLightState = StatusLightState.ActionRequired;
            GwpApprovedBalanceState = GwpApprovedState.Approved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.Approved;

            _serviceMonitor = ServiceLocator.Default.GetInstance<IServiceMonitor>();
            _serviceMonitor.PropertyChanged += OnServiceMonitorPropertyChanged;

            Update();
        }

        /// <summary>
        /// raised when a prperty of service monitor changes
        /// </summary>
        private void OnServiceMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other monitor property are ignored, because Update reads only these
            // two.
            if (e.PropertyName.Equals("HasUnconfirmedServiceReminder") || e.PropertyName.Equals("IsServiceModeActive"))
            {
                Update();
            }
        }

        private void Update()
        {
            var somethingChanged = false;

            // For example, an unconfirmed reminder with service mode off gives IsMet true,
            // ActionRequired and both GWP states Approved.
            var newIsMet = _serviceMonitor.HasUnconfirmedServiceReminder || _serviceMonitor.IsServiceModeActive;
            if (IsMet != newIsMet)
            {
                IsMet = newIsMet;
                somethingChanged = true;
            }

            // With service mode active the light is PrioritizedBusy and both GWP states below
            // become NotApproved, while a reminder alone never withdraws approval.
            var statusLightState = _serviceMonitor.IsServiceModeActive ? StatusLightState.PrioritizedBusy : StatusLightState.ActionRequired;
            if (StatusLightState != statusLightState)
            {
                StatusLightState = statusLightState;
                somethingChanged = true;
            }

            var gwpApprovedBalanceState = _serviceMonitor.IsServiceModeActive ? GwpApprovedState.NotApproved : GwpApprovedState.Approved;
            if (GwpApprovedBalanceState != gwpApprovedBalanceState)
            {
                GwpApprovedBalanceState = gwpApprovedBalanceState;
                somethingChanged = true;
            }

            var gwpApprovedWeighingIndicatorState = _serviceMonitor.IsServiceModeActive ? GwpApprovedState.NotApproved : GwpApprovedState.Approved;
            if (GwpApprovedWeighingIndicatorState != gwpApprovedWeighingIndicatorState)
            {
                GwpApprovedWeighingIndicatorState = gwpApprovedWeighingIndicatorState;
                somethingChanged = true;
            }

            // OnChanged is raised at most once per Update, however many of the four values
            // changed.
            if (somethingChanged)
            {
                OnChanged();
            }
        }
        #endregion Constructors

        /// <summary>
        /// Releases all instances and event handler that are used in this instance.
        /// </summary>
        protected override void ReleaseResources()
        {
            // Unsubscribing before clearing the field keeps the handler, which reaches Update and
            // dereferences the field, from running against null.
            _serviceMonitor.PropertyChanged -= OnServiceMonitorPropertyChanged;
            _serviceMonitor = null;
        }

    }
}
