using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Tracks whether an internal adjustment is due: the load cell reports a pending automatic (FACT) adjustment,
    /// or leveling asks for one when the internal configuration starts after leveling. It is no longer due once an
    /// internal adjustment has run.
    /// </summary>
    public class AdjustmentTriggerHandler : IAdjustmentTriggerHandler
    {
        private readonly object _lock = new object();
        private readonly IAdjustmentService _adjustmentService;
        private bool _isActivated;
        private bool _isDue;
        private bool _isPostponed;
        private AdjustmentTrigger _currentTrigger = AdjustmentTrigger.NotDefined;
        private DateTime _dueTime;

        public AdjustmentTriggerHandler(IAdjustmentService adjustmentService)
        {
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsInternalAdjustmentDue
        {
            get { return _isDue; }
        }

        public bool IsPostponed
        {
            get { return _isPostponed; }
        }

        public AdjustmentTrigger CurrentTrigger
        {
            get { return _currentTrigger; }
        }

        public DateTime DueTime
        {
            get { return _dueTime; }
        }

        public void Activate()
        {
            lock (_lock)
            {
                if (_isActivated)
                {
                    return;
                }
                _isActivated = true;
            }
            _adjustmentService.AdjustmentPending += OnAdjustmentPending;
            _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                if (!_isActivated)
                {
                    return;
                }
                _isActivated = false;
            }
            _adjustmentService.AdjustmentPending -= OnAdjustmentPending;
            _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
        }

        public void TriggerAfterLeveling()
        {
            var configuration = _adjustmentService.AdjustmentConfiguration as InternalAdjustmentConfiguration;
            if (configuration != null && configuration.StartAfterLeveling)
            {
                SetDue(AdjustmentTrigger.Auto);
            }
        }

        private void SetDue(AdjustmentTrigger trigger)
        {
            lock (_lock)
            {
                _currentTrigger = trigger;
                _dueTime = DateTime.Now;
                _isDue = true;
                _isPostponed = false;
            }
            OnPropertyChanged(nameof(CurrentTrigger));
            OnPropertyChanged(nameof(DueTime));
            OnPropertyChanged(nameof(IsPostponed));
            OnPropertyChanged(nameof(IsInternalAdjustmentDue));
        }

        private void OnAdjustmentPending(object sender, AdjustmentPendingEventArgs e)
        {
            SetDue(e.Trigger);
        }

        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AdjustmentStateMachineState":
                    var state = _adjustmentService.AdjustmentStateMachineState;
                    var postponed = state == AdjustmentStateMachineState.FactAdjustmentPostponed || state == AdjustmentStateMachineState.StateUserInternalPostponeAdjustment;
                    if (postponed != _isPostponed)
                    {
                        _isPostponed = postponed;
                        OnPropertyChanged(nameof(IsPostponed));
                    }
                    break;
                case "IsExecuting":
                    // A finished internal adjustment clears the due state, whatever its outcome.
                    var adjustment = _adjustmentService.AdjustmentInExecution;
                    if (_isDue && adjustment is InternalAdjustment && adjustment.ExecutionState != AdjustmentExecutionState.Executing)
                    {
                        _isDue = false;
                        _isPostponed = false;
                        OnPropertyChanged(nameof(IsPostponed));
                        OnPropertyChanged(nameof(IsInternalAdjustmentDue));
                    }
                    break;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            Deactivate();
        }
    }
}
