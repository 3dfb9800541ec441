using System;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Reports the service mode and, when enabled, a reminder once the next service date is within the lead time.
    /// </summary>
    public class ServiceMonitor : IServiceMonitor
    {
        private IDaVinciApplication _application;
        private IDateTimeService _dateTimeService;
        private ISystemMessageService _systemMessageService;
        private bool _isServiceModeActive;
        private bool _hasUnconfirmedServiceReminder;
        private DateTime? _confirmedDueDate;

        public ServiceMonitor()
        {
            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            _application.OperationStateChanged += OnOperationStateChanged;
            _dateTimeService.TimeChanged += OnTimeChanged;
            Update();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsServiceModeActive
        {
            get { return _isServiceModeActive; }
            private set
            {
                if (_isServiceModeActive == value)
                {
                    return;
                }
                _isServiceModeActive = value;
                OnPropertyChanged(nameof(IsServiceModeActive));
            }
        }

        public bool HasUnconfirmedServiceReminder
        {
            get { return _hasUnconfirmedServiceReminder; }
            private set
            {
                if (_hasUnconfirmedServiceReminder == value)
                {
                    return;
                }
                _hasUnconfirmedServiceReminder = value;
                if (value)
                {
                    _systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.ServiceReminder));
                }
                else
                {
                    RemoveReminderMessages();
                }
                OnPropertyChanged(nameof(HasUnconfirmedServiceReminder));
            }
        }

        public DateTime ServiceDueDate
        {
            get { return TypeDataSettings.Service.NextServiceDate ?? DateTime.MaxValue; }
        }

        public void ConfirmServiceReminder()
        {
            _confirmedDueDate = TypeDataSettings.Service.NextServiceDate;
            HasUnconfirmedServiceReminder = false;
        }

        private void Update()
        {
            IsServiceModeActive = _application.OperationState == OperationState.Service;

            var dueDate = TypeDataSettings.Service.NextServiceDate;
            // A confirmed reminder stays confirmed until another due date is set.
            HasUnconfirmedServiceReminder = SystemSettings.Service.ServiceReminderEnabled && dueDate.HasValue
                && dueDate != _confirmedDueDate
                && DateTime.Now.Date >= dueDate.Value.Date.AddDays(-SystemSettings.Service.ServiceReminderLeadTime);
        }

        private void RemoveReminderMessages()
        {
            foreach (var message in _systemMessageService.SystemMessages.OfType<InfoSystemMessage>()
                .Where(m => m.InfoSystemMessageType == InfoSystemMessageType.ServiceReminder).ToList())
            {
                _systemMessageService.Remove(message);
            }
        }

        private void OnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            Update();
        }

        private void OnTimeChanged(object sender, EventArgs e)
        {
            Update();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            if (_application == null)
            {
                return;
            }
            _application.OperationStateChanged -= OnOperationStateChanged;
            _dateTimeService.TimeChanged -= OnTimeChanged;
            RemoveReminderMessages();
            _application = null;
        }
    }
}
