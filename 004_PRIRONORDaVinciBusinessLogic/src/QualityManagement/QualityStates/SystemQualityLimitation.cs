/*
 * Tracks whether storage or memory usage reported by a system monitor limits quality, and keeps
 * this limitation's met flag and status light in step with it. The constructor sets the starting
 * states, subscribes to the monitor's change notifications and computes the initial state. Each
 * relevant notification recomputes the state, and OnChanged is raised only when IsMet or the light
 * actually differs from before. ReleaseResources unsubscribes and drops the monitor reference.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    public class SystemQualityLimitation : BaseQualityLimitation
    {
        private ISystemMonitor _systemMonitor;

        public SystemQualityLimitation()
        {
            // Error is only the starting value; the Update call at the end of the constructor sets
            // ActionRequired unless a usage state is Critical.
            StatusLightState = StatusLightState.Error;
            GwpApprovedBalanceState = GwpApprovedState.Approved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.Approved;

            _systemMonitor = ServiceLocator.Default.GetInstance<ISystemMonitor>();
            _systemMonitor.PropertyChanged += OnSystemMonitorPropertyChanged;

            Update();
        }

        private void Update()
        {
            var isChanged = false;

            var isCriticalStorage = _systemMonitor.StorageUsageState == StorageUsageState.Critical;
            var isHighStorage = _systemMonitor.StorageUsageState == StorageUsageState.High;

            var isCriticalMemory = _systemMonitor.MemoryUsageState == MemoryUsageState.Critical;
            var isHighMemory = _systemMonitor.MemoryUsageState == MemoryUsageState.High;

            // High or Critical on either resource counts as met; e.g. storage High with memory
            // normal gives IsMet true and an ActionRequired light.
            var isMet = isCriticalStorage || isHighStorage || isCriticalMemory || isHighMemory;
            if (IsMet != isMet)
            {
                IsMet = isMet;
                isChanged = true;
            }

            // Critical on either resource gives Error; every other case gives ActionRequired,
            // including when nothing is met.
            var statusLightState = isCriticalStorage || isCriticalMemory ? StatusLightState.Error : StatusLightState.ActionRequired;
            if (StatusLightState != statusLightState)
            {
                StatusLightState = statusLightState;
                isChanged = true;
            }

            if (isChanged)
            {
                OnChanged();
            }
        }

        private void OnSystemMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty property name means all properties changed, so it also triggers a
            // recompute.
            if (string.IsNullOrEmpty(e.PropertyName)
                || e.PropertyName.Equals("StorageUsageState")
                || e.PropertyName.Equals("MemoryUsageState"))
            {
                Update();
            }
        }

        protected override void ReleaseResources()
        {
            // Unsubscribing stops the monitor from keeping this object alive through the handler.
            _systemMonitor.PropertyChanged -= OnSystemMonitorPropertyChanged;
            _systemMonitor = null;
        }
    }
}
