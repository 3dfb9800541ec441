using System;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Watches the next calibration date of the tolerance profile calibrations: a reminder within the
    /// lead time, expired after the date and blocking once the blocking deadline (days after the date) passed.
    /// </summary>
    public class CalibrationMonitor : ICalibrationMonitor
    {
        private IToleranceProfileService _toleranceProfileService;
        private IDateTimeService _dateTimeService;
        private IDaVinciApplication _application;
        private ISystemMessageService _systemMessageService;
        private CalibrationSystemMessage _message;
        private bool _hasUnconfirmedReminder;
        private bool _hasExpiredCalibration;
        private bool _hasBlockCalibration;

        public CalibrationMonitor()
        {
            _toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            _toleranceProfileService.PropertyChanged += OnToleranceProfileServicePropertyChanged;
            _dateTimeService.TimeChanged += OnTimeChanged;
            // The date moves on without a clock change; each login checks the due dates again.
            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _application.GuiUserChanged += OnGuiUserChanged;
            Update();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ReminderEnabled
        {
            get { return SystemSettings.QualityManagement.CalibrationReminderEnabled; }
            set { SystemSettings.QualityManagement.CalibrationReminderEnabled = value; Update(); }
        }

        public bool BlockingEnabled
        {
            get { return SystemSettings.QualityManagement.CalibrationBlockingEnabled; }
            set { SystemSettings.QualityManagement.CalibrationBlockingEnabled = value; Update(); }
        }

        public int ReminderLeadTime
        {
            get { return SystemSettings.QualityManagement.CalibrationReminderLeadTime; }
            set { SystemSettings.QualityManagement.CalibrationReminderLeadTime = value; Update(); }
        }

        public int BlockingDeadline
        {
            get { return SystemSettings.QualityManagement.CalibrationBlockingDeadline; }
            set { SystemSettings.QualityManagement.CalibrationBlockingDeadline = value; Update(); }
        }

        public bool HasUnconfirmedReminder
        {
            get { return _hasUnconfirmedReminder; }
            private set { Set(ref _hasUnconfirmedReminder, value, nameof(HasUnconfirmedReminder)); }
        }

        public bool HasExpiredCalibration
        {
            get { return _hasExpiredCalibration; }
            private set { Set(ref _hasExpiredCalibration, value, nameof(HasExpiredCalibration)); }
        }

        public bool HasBlockCalibration
        {
            get { return _hasBlockCalibration; }
            private set { Set(ref _hasBlockCalibration, value, nameof(HasBlockCalibration)); }
        }

        public void Confirm(CalibrationSystemMessage systemMessage)
        {
            systemMessage.IsConfirmed = true;
            if (systemMessage.MessageType == CalibrationSystemMessageType.Block)
            {
                systemMessage.BlockConfirmed = true;
            }
            if (systemMessage == _message)
            {
                HasUnconfirmedReminder = false;
            }
        }

        private void Update()
        {
            if (_toleranceProfileService == null)
            {
                return;
            }
            var today = DateTime.Now.Date;
            var dates = _toleranceProfileService.Calibrations.Where(c => c.NextCalibration.HasValue).Select(c => c.NextCalibration.Value.Date).ToList();
            CalibrationSystemMessageType? type = null;
            DateTime nextCalibration = DateTime.MaxValue;
            if (dates.Count > 0)
            {
                nextCalibration = dates.Min();
                if (BlockingEnabled && today > nextCalibration.AddDays(BlockingDeadline))
                {
                    type = CalibrationSystemMessageType.Block;
                }
                else if (today > nextCalibration)
                {
                    type = CalibrationSystemMessageType.Expired;
                }
                else if (ReminderEnabled && today >= nextCalibration.AddDays(-ReminderLeadTime))
                {
                    type = CalibrationSystemMessageType.Reminder;
                }
            }

            // A message of the same type and date is kept, so a confirmation stays in force.
            var keep = _message != null && type == _message.MessageType
                && ((CalibrationNotificationSystemMessage)_message).NextCalibrationDate == nextCalibration;
            if (!keep)
            {
                if (_message != null)
                {
                    _systemMessageService.Remove(_message);
                    _message = null;
                }
                if (type.HasValue)
                {
                    _message = new CalibrationNotificationSystemMessage(type.Value, nextCalibration);
                    _systemMessageService.Add(_message);
                }
            }

            HasBlockCalibration = type == CalibrationSystemMessageType.Block;
            HasExpiredCalibration = type == CalibrationSystemMessageType.Expired;
            HasUnconfirmedReminder = _message != null && !_message.IsConfirmed;
        }

        private void Set(ref bool field, bool value, string propertyName)
        {
            if (field == value)
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnToleranceProfileServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Calibrations")
            {
                Update();
            }
        }

        private void OnTimeChanged(object sender, EventArgs e)
        {
            Update();
        }

        private void OnGuiUserChanged(object sender, GuiUserChangedEventArgs e)
        {
            Update();
        }

        public void Dispose()
        {
            if (_toleranceProfileService == null)
            {
                return;
            }
            _toleranceProfileService.PropertyChanged -= OnToleranceProfileServicePropertyChanged;
            _dateTimeService.TimeChanged -= OnTimeChanged;
            _application.GuiUserChanged -= OnGuiUserChanged;
            if (_message != null)
            {
                _systemMessageService.Remove(_message);
                _message = null;
            }
            _toleranceProfileService = null;
        }
    }
}
