/*
 * Sends a user-inactivity notification to the LabX GUI notifier once the user has been idle for a
 * configured number of minutes. Requests to set the timeout and Inactivity events from the
 * inactivity service are both passed to the supplied worker through a WorkerDispatcher. A positive
 * timeout subscribes to the Inactivity event, and it also notifies at once if the user is already
 * idle that long. A timeout of zero or less unsubscribes, and so does disposal.
 */
#region using
using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.GuiService
{
    public class LabXUserInactivityService : ILabXUserInactivityService, IDisposable
    {
        #region private fields

        private readonly ILabXGuiNotifier _labXGuiNotifier;
        private readonly WorkerDispatcher _dispatcher;
        private IInactivityService _inactivityService;
        private bool _isStarted;
        private volatile bool _disposed;

        #endregion

        #region properties

        private int UserInactivityTimeoutInMinutes { get; set; }

        #endregion

        #region private propertes

        private IInactivityService InactivityService
        {
            // Resolved from the service locator on first use and cached, so every later call uses
            // the same instance.
            get { return _inactivityService ?? (_inactivityService = ServiceLocator.Default.GetInstance<IInactivityService>()); }
        }

        #endregion

        #region constructors

        public LabXUserInactivityService(ILabXGuiNotifier labXGuiNotifier, IWorker worker)
        {
            _labXGuiNotifier = labXGuiNotifier.ThrowIfNull("labXGuiNotifier");
            var dispatchingWorker = worker.ThrowIfNull("worker");
            // The lambda reads the _disposed field each time it is called, so the dispatcher sees
            // the current value, not the value at construction.
            _dispatcher = new WorkerDispatcher(dispatchingWorker, () => _disposed);
        }

        #endregion

        #region public members

        public void SetUserInactivityDetectionTime(int userInactivityPeriodInMinutes)
        {
            // Returns before the request is handled, because the work runs later on the worker.
            _dispatcher.DispatchToWorker(() => HandleSetUserInactivityDetectionTimeRequest(userInactivityPeriodInMinutes));
        }

        public bool IsActive
        {
            // True only while subscribed, that is after a positive timeout and before a
            // non-positive timeout or disposal.
            get { return _isStarted; }
        }

        #endregion

        #region private members

        private void HandleSetUserInactivityDetectionTimeRequest(int userInactivityPeriodInMinutes)
        {
            UserInactivityTimeoutInMinutes = userInactivityPeriodInMinutes;
            if (UserInactivityTimeoutInMinutes <= 0)
            {
                StopService();
                return;
            }

            // If the timeout is 10 and the user has been idle 12 minutes, this notifies now. The
            // event check below uses equality, so it would not match while idle time stays above
            // 10.
            if (InactivityService.InactivityTimeInMinutes >= UserInactivityTimeoutInMinutes)
            {
                NotifyInactivityToLabX();
            }
            StartService();
        }

        private void NotifyInactivityToLabX()
        {
            _labXGuiNotifier.SendUserInactivityNotification();
        }

        private void StartService()
        {
            // Without this guard the handler would be attached twice and each event would send two
            // notifications.
            if (_isStarted)
            {
                return;
            }
            InactivityService.Inactivity += InactivityServiceOnInactivity;
            _isStarted = true;
        }

        private void StopService()
        {
            if (_isStarted)
            {
                InactivityService.Inactivity -= InactivityServiceOnInactivity;
                _isStarted = false;
            }
        }

        private void InactivityServiceOnInactivity(object sender, InactivityEventArgs inactivityEventArgs)
        {
            // Moves the check onto the worker, so the timeout is read in the same place it is set.
            _dispatcher.DispatchToWorker(CheckInactivityTimeout);
        }

        private void CheckInactivityTimeout()
        {
            // For a timeout of 5, this notifies on the event where idle time is 5 minutes, and not
            // on the one at 6.
            if (InactivityService.InactivityTimeInMinutes == UserInactivityTimeoutInMinutes)
            {
                NotifyInactivityToLabX();
            }
        }

        #endregion

        #region dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // After the first call, further Dispose calls do nothing.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
        }

        private void ReleaseResources()
        {
            StopService();
        }

        #endregion
    }
}
