using System;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Reminds of test weights whose next calibration date lies within the lead time.
    /// </summary>
    public class TestWeightMonitor : ITestWeightMonitor
    {
        private ITestWeightService _testWeightService;
        private IDateTimeService _dateTimeService;
        private IDaVinciApplication _application;
        private ISystemMessageService _systemMessageService;
        private TestWeightSystemMessage _reminder;
        private DateTime? _confirmedUntil;

        public TestWeightMonitor()
        {
            _testWeightService = ServiceLocator.Default.GetInstance<ITestWeightService>();
            _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            _testWeightService.PropertyChanged += OnTestWeightServicePropertyChanged;
            _dateTimeService.TimeChanged += OnTimeChanged;
            // The date moves on without a clock change; each login checks the due dates again.
            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _application.GuiUserChanged += OnGuiUserChanged;
            Update();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Enabled
        {
            get { return SystemSettings.QualityManagement.TestWeightReminderEnabled; }
            set
            {
                SystemSettings.QualityManagement.TestWeightReminderEnabled = value;
                Update();
            }
        }

        public int LeadTime
        {
            get { return SystemSettings.QualityManagement.TestWeightReminderLeadTime; }
            set
            {
                SystemSettings.QualityManagement.TestWeightReminderLeadTime = value;
                Update();
            }
        }

        public bool HasUnconfirmedReminder
        {
            get { return _reminder != null; }
        }

        public void ConfirmReminder(DateTime nextCalibrationDate)
        {
            // The weights of the confirmed reminder, and any due up to the given date, are not reminded again.
            var confirmedUntil = nextCalibrationDate.Date;
            if (_reminder != null)
            {
                var latest = _reminder.TestWeights.Max(w => w.NextCalibrationDate.Value.Date);
                confirmedUntil = latest > confirmedUntil ? latest : confirmedUntil;
            }
            _confirmedUntil = confirmedUntil;
            SetReminder(null);
        }

        private void Update()
        {
            if (_testWeightService == null)
            {
                return;
            }
            var limit = DateTime.Now.Date.AddDays(LeadTime);
            var dueWeights = Enabled
                ? _testWeightService.IndividualTestWeights.Where(w => w.NextCalibrationDate.HasValue
                    && w.NextCalibrationDate.Value.Date <= limit
                    && (!_confirmedUntil.HasValue || w.NextCalibrationDate.Value.Date > _confirmedUntil.Value)).ToList()
                : null;
            if (dueWeights == null || dueWeights.Count == 0)
            {
                SetReminder(null);
                return;
            }
            var nextCalibrationDate = dueWeights.Min(w => w.NextCalibrationDate.Value);
            if (_reminder != null && _reminder.NextCalibrationDate == nextCalibrationDate && _reminder.TestWeights.SequenceEqual(dueWeights))
            {
                return;
            }
            SetReminder(new TestWeightSystemMessage(nextCalibrationDate, dueWeights));
        }

        private void SetReminder(TestWeightSystemMessage reminder)
        {
            var hadReminder = _reminder != null;
            if (_reminder != null)
            {
                _systemMessageService.Remove(_reminder);
            }
            _reminder = reminder;
            if (_reminder != null)
            {
                _systemMessageService.Add(_reminder);
            }
            if (hadReminder != (_reminder != null))
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasUnconfirmedReminder)));
            }
        }

        private void OnTestWeightServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IndividualTestWeights" || e.PropertyName == "TestWeights")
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
            if (_testWeightService == null)
            {
                return;
            }
            _testWeightService.PropertyChanged -= OnTestWeightServicePropertyChanged;
            _dateTimeService.TimeChanged -= OnTimeChanged;
            _application.GuiUserChanged -= OnGuiUserChanged;
            SetReminder(null);
            _testWeightService = null;
        }
    }
}
