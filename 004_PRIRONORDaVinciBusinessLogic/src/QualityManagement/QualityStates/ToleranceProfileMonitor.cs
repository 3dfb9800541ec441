/*
 * Keeps three flags up to date and raises PropertyChanged only when a flag's value changes:
 * whether the default tolerance profile's calibration has expired, whether the weighing module's
 * current profile's calibration has expired, and whether that current profile is not GWP-relevant.
 * Start resolves the date-time, weighing and tolerance profile services from the service locator,
 * subscribes to them and computes the initial values. After that, the handlers recompute the
 * affected flags when the clock changes, the default profile or calibration list changes, a
 * watched calibration property changes, or the current profile changes. Expiry is only
 * re-evaluated on these events. Dispose runs Stop, which unsubscribes everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    public class ToleranceProfileMonitor: IToleranceProfileMonitor
    {
        #region INotifyPropertyChanged member

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region ToleranceProfileStatus properties

        private bool _toleranceProfileNotGwp;
        public bool DefaultCalibrationExpired
        {
            get
            {
                return _defaultCalibrationExpired;
            }
            private set
            {
                if (_defaultCalibrationExpired == value)
                {
                    return;
                }
                _defaultCalibrationExpired = value;

                OnPropertyChanged("DefaultCalibrationExpired");
            }
        }

        private bool _calibrationExpired;
        public bool CalibrationExpired
        {
            get
            {
                return _calibrationExpired;
            }
            private set
            {
                if (_calibrationExpired == value)
                {
                    return;
                }
                _calibrationExpired = value;

                OnPropertyChanged("CalibrationExpired");
            }
        }

        public bool ToleranceProfileNotGwp
        {
            get
            {
                return _toleranceProfileNotGwp;
            }
            private set
            {
                if (_toleranceProfileNotGwp == value)
                {
                    return;
                }
                _toleranceProfileNotGwp = value;

                OnPropertyChanged("ToleranceProfileNotGwp");
            }
        }
      
        #endregion

        #region public members

        public void Start()
        {
            // Each service is resolved and subscribed only while its field is null, so calling
            // Start again re-runs the checks without subscribing twice.
            if (_dateTimeService == null)
            { 
                _dateTimeService = ServiceLocator.Default.GetInstance<IDateTimeService>();
                _dateTimeService.TimeChanged += OnDateTimeServiceTimeChanged;
            }

            if (_weighingService == null)
            {
                _weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
                _weighingService.CurrentToleranceProfileChanged += OnCurrentToleranceProfileChanged;
            }

            if (_toleranceProfileService == null)
            {
                _toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
                _toleranceProfileService.PropertyChanged += OnToleranceProfileServicePropertyChanged;                
            }

            // These run after all three services are resolved, because they read the weighing and
            // tolerance profile services. The default calibration is checked here and again inside
            // ReloadAndCheckCalibrations.
            CheckToleranceProfileNotGwp();
            SetDefaultToleranceProfile();
			
            // The calibration reload and checks run while holding ServiceLock, as the Calibrations
            // and clock handlers do too.
            using(new LockScope(ServiceLock.Instance))
            {
                ReloadAndCheckCalibrations();
            }
        }

        /// <summary>
        /// Reached only through Dispose. Handlers are detached before the fields are nulled, so no
        /// service event reaches this instance afterwards.
        /// </summary>
        private void Stop()
        {
            if (_dateTimeService != null)
            {
                _dateTimeService.TimeChanged -= OnDateTimeServiceTimeChanged;
                _dateTimeService = null;
            }

            if (_toleranceProfileService != null)
            {
                _toleranceProfileService.PropertyChanged -= OnToleranceProfileServicePropertyChanged;
                _toleranceProfileService = null;
            }

            if (_weighingService != null)
            {
                _weighingService.CurrentToleranceProfileChanged -= OnCurrentToleranceProfileChanged;
                _weighingService = null;
            }
            
            ReleaseDefaultToleranceProfile();

            ReleaseCalibrations();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Releasing first keeps a calibration that appears in both the old and the new list from
        /// being subscribed twice. Only calibrated entries are watched.
        /// </summary>
        private void SetCalibrations()
        {
            ReleaseCalibrations();
            _calibrations = _toleranceProfileService.Calibrations.Where(c => c.IsCalibrated).ToList();
            foreach (var calibration in _calibrations)
            {
                calibration.PropertyChanged += OnCalibrationPropertyChanged;
            }
        }

        private void ReleaseCalibrations()
        {
            // Null before the first SetCalibrations and after each release.
            if (_calibrations == null)
            {
                return;
            }
            foreach (var calibration in _calibrations)
            {
                calibration.PropertyChanged -= OnCalibrationPropertyChanged;
            }
            _calibrations.Clear();
            _calibrations = null;
        }

        private void SetDefaultToleranceProfile()
        {
            var defaultToleranceProfile = _toleranceProfileService.DefaultToleranceProfile;
            // This is a reference comparison on the interface, so the same profile instance keeps
            // its existing subscription and no re-check happens.
            if (_defaultToleranceProfile == defaultToleranceProfile)
            {
                return;
            }
            ReleaseDefaultToleranceProfile();

            _defaultToleranceProfile = defaultToleranceProfile;

            _defaultToleranceProfile.PropertyChanged += OnDefaultToleranceProfilePropertyChanged;
            CheckDefaultCalibrationExpired();            
        }

        private void ReleaseDefaultToleranceProfile()
        {
            if (_defaultToleranceProfile == null)
            {
                return;
            }
            _defaultToleranceProfile.PropertyChanged -= OnDefaultToleranceProfilePropertyChanged;
            _defaultToleranceProfile = null;
        }

        private void ReloadAndCheckCalibrations()
        {
            SetCalibrations();
            CheckDefaultCalibrationExpired();            
            CheckCalibrationExpired();
        }

        /// <summary>
        /// Reads the service's current default profile rather than the cached
        /// _defaultToleranceProfile.
        /// </summary>
        private void CheckDefaultCalibrationExpired()
        {
            // Check calibration of default tolerance profile only
            var calibration = _toleranceProfileService.DefaultToleranceProfile.Calibration;
            DefaultCalibrationExpired = IsCalibrationExpired(calibration);
        }

        private void CheckCalibrationExpired()
        {
            // Check calibration of tolerance profile currently attached in weighing module 
            var currentToleranceProfile = _weighingService.CurrentToleranceProfile;
            // With no current profile the calibration is null, and IsCalibrationExpired returns
            // false.
            var calibration = currentToleranceProfile != null ? currentToleranceProfile.Calibration : null;
            CalibrationExpired = IsCalibrationExpired(calibration);
        }

        /// <summary>
        /// A null calibration counts as not expired and an invalid one as expired. Otherwise it is
        /// expired only when today's date is strictly after the NextCalibration date, ignoring time
        /// of day: with NextCalibration on day D, the result is false on D and true from D+1. A
        /// missing NextCalibration means not expired.
        /// </summary>
        private static bool IsCalibrationExpired(ICalibrationInformation calibration)
        {
            if (calibration == null)
            {
                return false;
            }

            if (calibration.IsInvalid)
            {
                return true;
            }

            var nextCalibration = calibration.NextCalibration;
            if (nextCalibration != null)
            {
                var dateTimeNow = DateTime.Now;
                return dateTimeNow.Date > calibration.NextCalibration.Value.Date;
            }
            return false;
        }

        private void CheckToleranceProfileNotGwp()
        {
            // With no current profile the flag is true, the same as a profile whose IsGwpRelevant
            // is false.
            var isToleranceProfileNotGwp = true;

            var currentToleranceProfile = _weighingService.CurrentToleranceProfile;
            if (currentToleranceProfile != null)
            {
                isToleranceProfileNotGwp = !currentToleranceProfile.IsGwpRelevant;
            }

            ToleranceProfileNotGwp = isToleranceProfileNotGwp;
        }

        #region INotifyPropertyChanged helper methods

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Event handlers

        /// <summary>
        /// A clock change can move today's date past NextCalibration, so both expiry flags are
        /// recomputed.
        /// </summary>
        private void OnDateTimeServiceTimeChanged(object sender, EventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                CheckDefaultCalibrationExpired();           
                CheckCalibrationExpired();                
            }            
        }

        private void OnToleranceProfileServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // The default profile is re-bound, which re-checks it only if the instance
                // changed, and the calibration list is rebuilt under the lock. Other property
                // names are ignored.
                case "DefaultToleranceProfile":
                    SetDefaultToleranceProfile();
                    break;
                case "Calibrations":
                    using(new LockScope(ServiceLock.Instance))
                    {
                        ReloadAndCheckCalibrations();   
                    }
                    break;
            }
        }
      
        private void OnDefaultToleranceProfilePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Replacing the default profile's calibration affects only the default flag.
                case "Calibration":
                    CheckDefaultCalibrationExpired();
                    break;
            }
        }

        private void OnCalibrationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Any of these three properties can change the expiry result, so both flags are
                // recomputed. The current-profile check is taken under ServiceLock.
                case "NextCalibration":
                case "CalibrationType":
                case "Validity":
                    CheckDefaultCalibrationExpired();
                    using(new LockScope(ServiceLock.Instance))
                    {
                        CheckCalibrationExpired();    
                    }
                    break;
            }
        }

        /// <summary>
        /// A new current profile can change both its GWP relevance and its calibration, so both
        /// flags are recomputed.
        /// </summary>
        private void OnCurrentToleranceProfileChanged(object sender, CurrentToleranceProfileChangedEventArgs e)
        {
            CheckToleranceProfileNotGwp();
            CheckCalibrationExpired();
        }

        #endregion

        #endregion

        #endregion

        #region IDisposable implementation

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed makes a second Dispose call a no-op. It is also set when disposing is false,
        /// in which case Stop is never run.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ReleaseResources();
                }
            }
            _disposed = true;
        }

        private void ReleaseResources()
        {
            Stop();
        }

        #endregion

        #region private members

        private bool _defaultCalibrationExpired;
        private IDateTimeService _dateTimeService;
        private IToleranceProfileService _toleranceProfileService;
        private IToleranceProfile _defaultToleranceProfile;
        private IDaVinciWeighingService _weighingService;
        /// <summary>
        /// Watched calibrations, each subscribed to OnCalibrationPropertyChanged and owned by this
        /// instance.
        /// </summary>
        private List<ICalibrationInformation> _calibrations;

        #endregion
    }
}
