using System;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Sums up the adjustment state for the user interface and keeps the system messages: "due" while an internal
    /// adjustment is due, "failure" after a failed user adjustment. The messages can be held back (suspended).
    /// </summary>
    public class AdjustmentMonitor : IAdjustmentMonitor
    {
        private readonly object _lock = new object();
        private IAdjustmentService _adjustmentService;
        private IAdjustmentTriggerHandler _triggerHandler;
        private ISystemMessageService _systemMessageService;
        private bool _messagesSuspended;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool InternalAdjustmentInProgress
        {
            get { return _adjustmentService != null && _adjustmentService.IsExecuting && _adjustmentService.AdjustmentInExecution is InternalAdjustment; }
        }

        public bool InternalAdjustmentDue
        {
            get { return _triggerHandler != null && _triggerHandler.IsInternalAdjustmentDue; }
        }

        public bool InternalAdjustmentNeverExecutedSuccessfully
        {
            get
            {
                var configuration = _adjustmentService == null ? null : _adjustmentService.AdjustmentConfiguration;
                return configuration != null && configuration.AdjustmentType == AdjustmentType.Internal && !configuration.LastExecutedSuccessfully.HasValue;
            }
        }

        public AdjustmentTrigger CurrentTrigger
        {
            get { return _triggerHandler == null ? AdjustmentTrigger.NotDefined : _triggerHandler.CurrentTrigger; }
        }

        public DateTime DueTime
        {
            get { return _triggerHandler == null ? default(DateTime) : _triggerHandler.DueTime; }
        }

        public bool IsPostponed
        {
            get { return _triggerHandler != null && _triggerHandler.IsPostponed; }
        }

        public AdjustmentData LatestNotCanceledResultData
        {
            get { return _adjustmentService == null ? null : _adjustmentService.LatestNotCanceledUserAdjustmentResultData; }
        }

        public bool IsLastAdjustmentFailed
        {
            get
            {
                var data = LatestNotCanceledResultData;
                return data != null && BaseAdjustment.GetAdjustmentOutcomeSummary(data.Result) == AdjustmentOutcome.Failed;
            }
        }

        public void Activate(IAdjustmentService adjustmentService, IAdjustmentTriggerHandler adjustmentTriggerHandler)
        {
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
            _triggerHandler = ParameterHelper.ThrowIfNull(adjustmentTriggerHandler, "adjustmentTriggerHandler");
            _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
            _triggerHandler.PropertyChanged += OnTriggerHandlerPropertyChanged;
            UpdateSystemMessages();
        }

        public void SuspendAdjustmentSystemMessages(Action continueWith)
        {
            lock (_lock)
            {
                _messagesSuspended = true;
            }
            UpdateSystemMessages();
            continueWith?.Invoke();
        }

        public void ResumeAdjustmentSystemMessages(Action continueWith)
        {
            lock (_lock)
            {
                _messagesSuspended = false;
            }
            UpdateSystemMessages();
            continueWith?.Invoke();
        }

        private void UpdateSystemMessages()
        {
            if (_systemMessageService == null)
            {
                return;
            }
            bool suspended;
            lock (_lock)
            {
                suspended = _messagesSuspended;
            }
            SetMessage(AdjustmentSystemMessageType.Due, !suspended && InternalAdjustmentDue && !InternalAdjustmentInProgress);
            SetMessage(AdjustmentSystemMessageType.GeneralFailure, !suspended && IsLastAdjustmentFailed);
        }

        private void SetMessage(AdjustmentSystemMessageType type, bool show)
        {
            var messages = _systemMessageService.SystemMessages.OfType<AdjustmentSystemMessage>().Where(m => m.MessageType == type).ToList();
            if (show && messages.Count == 0)
            {
                // A failure interrupts while the balance is blocked on an adjustment error.
                _systemMessageService.Add(new AdjustmentSystemMessage(CurrentTrigger, type, () => _adjustmentService.AdjustmentConfiguration.BlockOnError));
            }
            else if (!show)
            {
                foreach (var message in messages)
                {
                    _systemMessageService.Remove(message);
                }
            }
        }

        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExecuting" || e.PropertyName == "LatestNotCanceledUserAdjustmentResultData")
            {
                OnPropertyChanged(nameof(InternalAdjustmentInProgress));
                OnPropertyChanged(nameof(LatestNotCanceledResultData));
                OnPropertyChanged(nameof(IsLastAdjustmentFailed));
                OnPropertyChanged(nameof(InternalAdjustmentNeverExecutedSuccessfully));
                UpdateSystemMessages();
            }
        }

        private void OnTriggerHandlerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsInternalAdjustmentDue":
                    OnPropertyChanged(nameof(InternalAdjustmentDue));
                    UpdateSystemMessages();
                    break;
                case "IsPostponed":
                case "CurrentTrigger":
                case "DueTime":
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            if (_adjustmentService == null)
            {
                return;
            }
            _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
            _triggerHandler.PropertyChanged -= OnTriggerHandlerPropertyChanged;
            _adjustmentService = null;
            _triggerHandler = null;
        }
    }
}
