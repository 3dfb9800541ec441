using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// The quality state of the balance: the status light and the GWP approval that the registered quality limitations give together.
    /// </summary>
    public class QualityStateService : IQualityStateService
    {
        private readonly object _lock = new object();
        private readonly List<BaseQualityLimitation> _qualityLimitations;
        private bool _gwpApprovedModeEnabled;
        private StatusLightState _statusLightState;
        private GwpApprovedState _gwpApprovedBalanceState;
        private GwpApprovedState _gwpApprovedWeightState;
        private GwpViolationDetails _gwpViolationDetails = new GwpViolationDetails();
        private bool _disposed;

        public QualityStateService(IEnumerable<BaseQualityLimitation> qualityLimitations)
        {
            _qualityLimitations = new List<BaseQualityLimitation>();
            foreach (var qualityLimitation in qualityLimitations.ThrowIfNull("qualityLimitations"))
            {
                AddQualityLimitation(qualityLimitation);
            }

            Update();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public StatusLightState StatusLightState
        {
            get { lock (_lock) return _statusLightState; }
        }

        public GwpApprovedState GwpApprovedBalanceState
        {
            get { lock (_lock) return _gwpApprovedBalanceState; }
        }

        public GwpApprovedState GwpApprovedWeightState
        {
            get { lock (_lock) return _gwpApprovedWeightState; }
        }

        public GwpViolationDetails GwpViolationDetails
        {
            get { lock (_lock) return _gwpViolationDetails; }
        }

        /// <summary>
        /// In GWP approved mode a limitation that takes away the GWP approval is an error of the mode.
        /// </summary>
        public bool HasGwpModeError
        {
            get
            {
                lock (_lock)
                {
                    return _gwpApprovedModeEnabled
                        && (_gwpViolationDetails.BalanceStateViolated || _gwpViolationDetails.WeighingIndicatorStateViolated);
                }
            }
        }

        public bool GwpApprovedModeEnabled
        {
            get { lock (_lock) return _gwpApprovedModeEnabled; }
            set
            {
                lock (_lock)
                {
                    if (value == _gwpApprovedModeEnabled)
                    {
                        return;
                    }

                    _gwpApprovedModeEnabled = value;
                }

                OnPropertyChanged("GwpApprovedModeEnabled");
                Update();
            }
        }

        public void AddQualityLimitation(BaseQualityLimitation qualityLimitation)
        {
            qualityLimitation.ThrowIfNull("qualityLimitation");
            lock (_lock)
            {
                _qualityLimitations.Add(qualityLimitation);
            }

            qualityLimitation.Changed += OnQualityLimitationChanged;
            Update();
        }

        /// <summary>
        /// A result is GWP approved while the mode is on only when the weight is approved and the
        /// balance is level; with the mode off no approval applies.
        /// </summary>
        public GwpApprovedState GetResultGwpApprovedState(bool? isBalanceInLevel, FullWeightSample displayWeight)
        {
            lock (_lock)
            {
                if (!_gwpApprovedModeEnabled)
                {
                    return GwpApprovedState.Disabled;
                }

                if (_gwpApprovedWeightState == GwpApprovedState.NotApproved || isBalanceInLevel == false || displayWeight == null)
                {
                    return GwpApprovedState.NotApproved;
                }

                return GwpApprovedState.Approved;
            }
        }

        public void Dispose()
        {
            List<BaseQualityLimitation> qualityLimitations;
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                qualityLimitations = _qualityLimitations.ToList();
                _qualityLimitations.Clear();
            }

            foreach (var qualityLimitation in qualityLimitations)
            {
                qualityLimitation.Changed -= OnQualityLimitationChanged;
                qualityLimitation.Dispose();
            }
        }

        private void OnQualityLimitationChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Combines the limitations that are met: the most severe status light wins, a busy and
        /// an action-required limitation together show busy with action required, and any
        /// limitation that takes away an approval does so while the GWP approved mode is on.
        /// </summary>
        private void Update()
        {
            var changedProperties = new List<string>();
            lock (_lock)
            {
                var met = _qualityLimitations.Where(limitation => limitation.IsMet).ToList();
                var states = met.Select(limitation => limitation.StatusLightState).ToList();

                StatusLightState statusLightState;
                if (states.Contains(StatusLightState.Error))
                {
                    statusLightState = StatusLightState.Error;
                }
                else if (states.Contains(StatusLightState.PrioritizedBusy))
                {
                    statusLightState = StatusLightState.PrioritizedBusy;
                }
                else if (states.Contains(StatusLightState.BusyWithActionRequired)
                         || (states.Contains(StatusLightState.Busy) && states.Contains(StatusLightState.ActionRequired)))
                {
                    statusLightState = StatusLightState.BusyWithActionRequired;
                }
                else if (states.Contains(StatusLightState.ActionRequired))
                {
                    statusLightState = StatusLightState.ActionRequired;
                }
                else if (states.Contains(StatusLightState.Busy))
                {
                    statusLightState = StatusLightState.Busy;
                }
                else
                {
                    statusLightState = StatusLightState.Ok;
                }

                var balanceViolated = met.Any(limitation => limitation.GwpApprovedBalanceState == GwpApprovedState.NotApproved);
                var weighingIndicatorViolated = met.Any(limitation => limitation.GwpApprovedWeighingIndicatorState == GwpApprovedState.NotApproved);
                var gwpApprovedBalanceState = !_gwpApprovedModeEnabled ? GwpApprovedState.Disabled
                    : balanceViolated ? GwpApprovedState.NotApproved : GwpApprovedState.Approved;
                var gwpApprovedWeightState = !_gwpApprovedModeEnabled ? GwpApprovedState.Disabled
                    : balanceViolated || weighingIndicatorViolated ? GwpApprovedState.NotApproved : GwpApprovedState.Approved;

                var weighing = met.OfType<WeighingQualityLimitation>().FirstOrDefault();
                var toleranceProfile = met.OfType<ToleranceProfileQualityLimitation>().FirstOrDefault();
                var routineTest = met.OfType<RoutineTestQualityLimitation>().FirstOrDefault();
                var gwpViolationDetails = new GwpViolationDetails
                {
                    BalanceStateViolated = balanceViolated,
                    WeighingIndicatorStateViolated = weighingIndicatorViolated,
                    OutOfLevel = met.OfType<LevelingQualityLimitation>().Any(),
                    DateNotSetOrLost = met.OfType<DateTimeQualityLimitation>().Any(),
                    IsBelowMinWeigh = weighing != null && weighing.IsBelowMinWeigh,
                    IsUnderload = weighing != null && weighing.IsUnderload,
                    IsOverload = weighing != null && weighing.IsOverload,
                    DefaultCalibrationExpired = toleranceProfile != null && toleranceProfile.DefaultCalibrationExpired,
                    CalibrationExpired = toleranceProfile != null && toleranceProfile.CalibrationExpired,
                    ToleranceProfileNotGwp = toleranceProfile != null && toleranceProfile.ToleranceProfileNotGwp,
                    HasNotExecutedGwpTest = routineTest != null && routineTest.HasNotExecutedGwpTest,
                    HasDueGwpTest = routineTest != null && routineTest.HasDueGwpTest,
                    HasFailedGwpTest = routineTest != null && routineTest.HasFailedGwpTest
                };

                if (statusLightState != _statusLightState)
                {
                    _statusLightState = statusLightState;
                    changedProperties.Add("StatusLightState");
                }

                if (gwpApprovedBalanceState != _gwpApprovedBalanceState)
                {
                    _gwpApprovedBalanceState = gwpApprovedBalanceState;
                    changedProperties.Add("GwpApprovedBalanceState");
                }

                if (gwpApprovedWeightState != _gwpApprovedWeightState)
                {
                    _gwpApprovedWeightState = gwpApprovedWeightState;
                    changedProperties.Add("GwpApprovedWeightState");
                }

                _gwpViolationDetails = gwpViolationDetails;
                changedProperties.Add("GwpViolationDetails");
                changedProperties.Add("HasGwpModeError");
            }

            foreach (var propertyName in changedProperties)
            {
                OnPropertyChanged(propertyName);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
