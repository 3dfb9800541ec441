/*
 * Wraps the shared busy-indicator service so a caller can show it once, hold off input
 * notifications during an update, then hide it and log how long it was visible. Show starts a
 * stopwatch and sets the shown flag. EndUpdate re-enables notifications, hides the service, and
 * logs only if that flag was set.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    [PublicAPI]
    public class LabXBusyIndicator : ILabXBusyIndicator, IDisposable
    {
        private readonly Stopwatch _stopWatch;
        private bool _indicatorShown;

        public LabXBusyIndicator()
        {
            _stopWatch = new Stopwatch();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool AreInputNotificationsEnabled { get; set; }

        public bool Show()
        {
            // A second Show before EndUpdate returns false without restarting the stopwatch, so
            // the logged time starts at the first call.
            if (_indicatorShown)
            {
                return false;
            }

            AreInputNotificationsEnabled = false;

            _indicatorShown = true;

            _stopWatch.Reset();
            _stopWatch.Start();

        	ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show();

            return true;
        }

        public void BeginUpdate()
        {
            AreInputNotificationsEnabled = false;
        }

        public void EndUpdate()
        {
            AreInputNotificationsEnabled = true;

        	// Hide is called even if Show never ran or EndUpdate already ran.
        	ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();

            if (_indicatorShown)
            {
                _indicatorShown = false;

                _stopWatch.Stop();
                // Decimal division keeps the fraction, e.g. 2500 ms logs as 2.5 s.
                Log.DebugFormat("LabXBusyIndicator shown for {0} s.", (decimal)_stopWatch.ElapsedMilliseconds / 1000.0m); // convert from milliseconds to seconds
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXBusyIndicator));
    }
}
