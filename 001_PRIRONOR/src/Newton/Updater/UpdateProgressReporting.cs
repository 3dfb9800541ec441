namespace PRIRONOR.Newton.Updater
{
    using System.Threading;
    using log4net;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Shows the update's progress, errors and countdowns on the splash screen and writes them to
    /// the log.
    /// </summary>
    internal class UpdateProgressReporting
    {
        private const int TextLocation = 0;
        private const int ErrorCountdownSeconds = 10;

        private static readonly ILog Log = LogManager.GetLogger(typeof(UpdateProgressReporting));

        private readonly ISplashScreenService _splashScreen;

        /// <summary>
        /// Whether the splash screen was shown before the updater took it over.
        /// </summary>
        private readonly bool _initiallyVisible;

        public UpdateProgressReporting(UpdateProgress progress)
        {
            _splashScreen = OperatingSystemServicesLocator.Current.GetInstance<ISplashScreenService>();
            _initiallyVisible = _splashScreen.Visible;
            progress.Changed += OnProgressChanged;
        }

        public void WriteSplashScreenText(string text)
        {
            _splashScreen.Show();
            _splashScreen.WriteText(TextLocation, text, false);
        }

        /// <summary>
        /// Keeps the text on screen for displayTime milliseconds before returning.
        /// </summary>
        public void WriteSplashScreenText(string text, int displayTime)
        {
            WriteSplashScreenText(text);
            Thread.Sleep(displayTime);
        }

        /// <summary>
        /// Shows the error and counts down before the action is taken.
        /// </summary>
        public void ReportError(string errorText, string actionText)
        {
            Log.ErrorFormat("{0} - {1}", errorText, actionText);
            ShowCountdown("ERROR: " + errorText, actionText, ErrorCountdownSeconds);
        }

        /// <summary>
        /// Shows the error with the action the user has to take; returns at once.
        /// </summary>
        public void ReportErrorWithoutCountdown(string errorText, string actionText)
        {
            Log.ErrorFormat("{0} - {1}", errorText, actionText);
            WriteSplashScreenText(StringHelper.Format("ERROR: {0}\n\n{1}", errorText, actionText));
        }

        /// <summary>
        /// Counts down one second per step from seconds to 1.
        /// </summary>
        public void ShowCountdown(string title, string actionText, int seconds)
        {
            for (int remaining = seconds; remaining > 0; remaining--)
            {
                WriteSplashScreenText(StringHelper.Format("{0}\n\n{1} in {2}s", title, actionText, remaining), 1000);
            }
        }

        public void ReportExitAndResetSplashScreenToInitialState(bool successful)
        {
            WriteSplashScreenText(successful ? "Update finished" : "Update finished with error", 1000);
            _splashScreen.Clear();
            if (!_initiallyVisible)
            {
                _splashScreen.Hide();
            }
        }

        private void OnProgressChanged(object sender, UpdateProgressEventArgs e)
        {
            // Idle carries no progress (-1).
            var text = e.StateProgress < 0
                ? e.State.ToString()
                : StringHelper.Format("{0}... {1}%", e.State, e.StateProgress);
            Log.Info(text);
            WriteSplashScreenText(text);
        }
    }
}
