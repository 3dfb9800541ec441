using System;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    ///     Reports real time clock errors by observing IDateTimeService.
    /// </summary>
    /// <remarks>
    ///     This component listens to changes of the current time. If the current time is earlier than the error limit, this component
    ///     reports it to a <see cref="ISystemMessageService" />.
    /// </remarks>
    public class DateTimeMonitor : IDateTimeMonitor, INotifyPropertyChanged, IDisposable
    {
        private readonly DateTime _dateTimeErrorLimit;

        private bool _disposed;

        private bool _dateNotSetOrLost;
        private IDateTimeService _dateTimeService;
        private ISystemMessageService _systemMessageService;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DateTimeMonitor" /> class.
        /// </summary>
        public DateTimeMonitor()
            : this(new DateTime(2015, 6, 1))
        {
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="DateTimeMonitor" /> class.
        /// </summary>
        /// <param name="dateTimeErrorLimit">The limit where the times is considered invalid.</param>
        public DateTimeMonitor(DateTime dateTimeErrorLimit)
        {
            _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
            _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            _dateTimeErrorLimit = dateTimeErrorLimit;
        }

        /// <summary>
        ///     Gets a value indicating whether [date not set or lost].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [date not set or lost]; otherwise, <c>false</c>.
        /// </value>
        public bool DateNotSetOrLost
        {
            get { return _dateNotSetOrLost; }
            private set
            {
                // Only a change of state goes on, so repeated checks with the same result never
                // add a second message or remove one again.
                if (_dateNotSetOrLost == value)
                {
                    return;
                }

                _dateNotSetOrLost = value;
                OnPropertyChanged(nameof(DateNotSetOrLost));

                // A switch to true adds one DateNotSetOrLost message; a switch back to false
                // removes every message of that type.
                if (DateNotSetOrLost)
                {
                    _systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.DateNotSetOrLost));
                }
                else
                {
                    RemoveAllSystemMessages();
                }
            }
        }

        /// <summary>
        ///     Gets the limit where the times is considered invalid.
        /// </summary>
        /// <value>The limit where the times is considered invalid.</value>
        public DateTime DateTimeErrorLimit
        {
            get { return _dateTimeErrorLimit; }
        }

        /// <summary>
        /// The query is materialized with ToList so that removing messages from the service inside
        /// the loop does not change the sequence being enumerated.
        /// </summary>
        private System.Collections.Generic.IEnumerable<InfoSystemMessage> SystemMessages =>
            _systemMessageService.SystemMessages.OfType<InfoSystemMessage>()?.Where(
                m => m.InfoSystemMessageType == InfoSystemMessageType.DateNotSetOrLost).ToList();


        /// <summary>
        ///     Start observing the time.
        /// </summary>
        public void Start()
        {
            var worker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            // Subscribing and the first check both run on the "BusinessWorker" worker. The
            // immediate UpdateAll reports a wrong clock without waiting for a TimeChanged event.
            worker.DoTask(
                () =>
                    {
                        _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;
                        UpdateAll();
                    });
        }

        private void Stop()
        {
            // Unsubscribing comes first so that a TimeChanged event cannot add a message again
            // after the removal.
            _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;
            RemoveAllSystemMessages();
        }


        private void RemoveAllSystemMessages()
        {
            foreach (var systemMessage in SystemMessages)
            {
                _systemMessageService.Remove(systemMessage);
                systemMessage.Dispose();
            }
        }

        private void UpdateAll()
        {
            // The comparison is strict and uses local time: a clock exactly at the limit counts as
            // valid.
            DateNotSetOrLost = DateTime.Now < _dateTimeErrorLimit;
        }

        /// <summary>
        ///     Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">the name of the changed property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            UpdateAll();
        }



        #region IDisposable  

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     <see cref="IDisposable" />
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Release managed resources
                    ReleaseResources();
                }
            }

            _disposed = true;
        }

        private void ReleaseResources()
        {
            // Stop has to run before the fields are cleared, because it uses both services.
            Stop();
            // Release other disposable objects and resources
            _dateTimeService = null;
            _systemMessageService = null;
        }

        #endregion

        #region INotifyPropertyChanged  

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
