/*
 * Keeps a quality limitation in step with the date/time monitor: it is met while the monitor
 * reports the date as not set or lost, and it notifies listeners only when that state flips. A
 * separate class holds one flag per GWP condition; those flags can be set only from inside this
 * assembly.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.D4dControl;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.TunableWeighingIndicator.PublicData;
using PRIRONOR.DaVinci.Devices.TunableWeighingIndicator.PublicData.WhEntities;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Database.Domain.Type;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    public class DateTimeQualityLimitation : BaseQualityLimitation
    {
        private IDateTimeMonitor _dateTimeMonitor;

        public DateTimeQualityLimitation()
        {
            this.StatusLightState = StatusLightState.Error;
            GwpApprovedBalanceState = GwpApprovedState.NotApproved;
            GwpApprovedWeighingIndicatorState = GwpApprovedState.NotApproved;

            // The handler is attached before the first Update, so the limitation starts from the
            // monitor's current value and then follows later changes.
            _dateTimeMonitor = ServiceLocator.Default.GetInstance<IDateTimeMonitor>();
            _dateTimeMonitor.PropertyChanged += OnDateTimeMonitorPropertyChanged;

            Update();
        }

        private void Update()
        {
            var changed = false;
            var newValue = _dateTimeMonitor.DateNotSetOrLost;
            // OnChanged fires only on a real transition. For example, if IsMet is false and the
            // monitor reports true, IsMet becomes true and OnChanged fires once; a repeat
            // notification with the same value does nothing.
            if (IsMet != newValue)
            {
                IsMet = newValue;
                changed = true;
            }

            if (changed)
            {
                OnChanged();
            }
        }

        private void OnDateTimeMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other monitor properties are ignored.
            if (e.PropertyName.Equals("DateNotSetOrLost"))
            {
                Update();
            }
        }

        protected override void ReleaseResources()
        {
            // Detaching the handler stops the monitor from calling back into this limitation once
            // it is released.
            _dateTimeMonitor.PropertyChanged -= OnDateTimeMonitorPropertyChanged;
            _dateTimeMonitor = null;
        }
    }

    public class GwpViolationDetails
    {
        public bool BalanceStateViolated { get; internal set; }

        public bool WeighingIndicatorStateViolated { get; internal set; }

        public bool OutOfLevel { get; internal set; }

        public bool DateNotSetOrLost { get; internal set; }

        public bool IsBelowMinWeigh { get; internal set; }

        public bool IsUnderload { get; internal set; }

        public bool IsOverload { get; internal set; }

        public bool InternalAdjustmentDue { get; internal set; }

        public bool InternalAdjustmentNeverExecuted { get; internal set; }

        public bool DefaultCalibrationExpired { get; internal set; }

        public bool CalibrationExpired { get; internal set; }

        public bool ToleranceProfileNotGwp { get; internal set; }

        public bool HasNotExecutedGwpTest { get; internal set; }

        public bool HasDueGwpTest { get; internal set; }

        public bool HasFailedGwpTest { get; internal set; }
    }
}
