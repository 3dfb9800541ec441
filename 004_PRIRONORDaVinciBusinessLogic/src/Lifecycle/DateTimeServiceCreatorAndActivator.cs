using System;
using System.Threading;

using log4net;

using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;

using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Datetime service creator and activator class.
    /// </summary>
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
    [CreatorRegistration(typeof(IDateTimeService))]
    public class DateTimeServiceCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
    {
        #region Constants

        /// <summary>
        /// Datetime synchronization timeout.
        /// </summary>
        private const int DateTimeSyncTimeout = 2000;

        #endregion

        #region Fields

        /// <summary>
        /// Logger of actual type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DateTimeServiceCreatorAndActivator));

        /// <summary>
        /// Container.
        /// </summary>
        private readonly IocContainer _container;

        /// <summary>
        /// Datetime synchronization timer.
        /// </summary>
        private Timer _dateTimeSyncTimer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeServiceCreatorAndActivator"/> class.
        /// </summary>
        /// <param name="container">Ioc container.</param>
        public DateTimeServiceCreatorAndActivator(IocContainer container)
        {
            _container = ParameterHelper.ThrowIfNull(container, "container");
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Create()
        {
            Log.Debug("Creating datetime service");

            // The key must match the one in the CreatorDependency attribute.
            var businessWorker = _container.GetInstance<IWorker>("BusinessWorker");

            // The time service comes from the operating system locator, not from the container, so
            // it is not listed as a creator dependency.
            var dateTimeService = new DateTimeService(OperatingSystemServicesLocator.Current.GetInstance<ITimeService>(), businessWorker);
            _container.RegisterStaticInstance<IDateTimeService>(dateTimeService);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing datetime service");

                _container.UnregisterEntries<IDateTimeService>();

                // The timer is created only in Activate, so it is null when disposal follows
                // creation without activation.
                if (_dateTimeSyncTimer != null)
                {
                    _dateTimeSyncTimer.Dispose();
                }
            }
        }

        /// <inheritdoc />
        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        private void Activate()
        {
            Log.Debug("Activating datetime service");

            // Start runs before subscribing and before the timer; the timer is the fallback for
            // when no TimeChanged event arrives.
            _container.GetInstance<IDateTimeService>().Start();
            _container.GetInstance<IDateTimeService>().TimeChanged += OnDateTimeServiceTimeChanged;
            // Fires once after 2000 ms (a period of -1 disables repeats), so sync counts as done
            // at most about 2 s after activation even if the clock never changes.
            _dateTimeSyncTimer = new Timer(OnDateTimeSyncTimeout, null, DateTimeSyncTimeout, -1);
        }

        /// <inheritdoc />
        public void Deactivate()
        {
            Log.Debug("Deactivating datetime service");

            _container.GetInstance<IDateTimeService>().Stop();
            // A sync timeout after deactivation would reach services that shutdown has already
            // released; Activate starts a new timer.
            if (_dateTimeSyncTimer != null)
            {
                _dateTimeSyncTimer.Change(-1, -1);
            }
        }

        /// <summary>
        /// Called when DateTimeService.TimeChanged event occurs.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments of event (EventArgs).</param>
        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            // Either the event or the timer ends the wait for sync.
            OnDateTimeSyncDone();
        }

        /// <summary>
        /// Called when datetime synchronization timer expires.
        /// </summary>
        /// <param name="state">State argument of timer.</param>
        private void OnDateTimeSyncTimeout(object state)
        {
            OnDateTimeSyncDone();
        }

        /// <summary>
        /// Called when datetime synchronization is done..
        /// </summary>
        private void OnDateTimeSyncDone()
        {
            // Unsubscribing stops later clock changes from repeating the firmware work.
            _container.GetInstance<IDateTimeService>().TimeChanged -= OnDateTimeServiceTimeChanged;
            // Disables the timer rather than disposing it; it stays allocated until Dispose.
            _dateTimeSyncTimer.Change(-1, -1);

            //// schedule an asynchronous call to firmware update service without waiting for a reply
            var worker = _container.GetInstance<IWorker>("BusinessWorker");
            // Runs only once sync has finished or timed out, so firmware records are handled after
            // the clock had its chance to be set.
            worker.DoTask(_container.GetInstance<FirmwareUpdate.IFirmwareUpdateService>().SaveAndRemoveInstallationInfoIfExisting);
        }

        #endregion
    }
}
