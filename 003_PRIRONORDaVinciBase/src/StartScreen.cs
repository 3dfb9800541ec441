/*
 * Shows and writes text on the operating system splash screen through a service found lazily. The
 * text is kept in a static cache and only sent to the screen when it changes. It is written at
 * position 0, using the current Bold setting. The display methods show the screen first if it is
 * hidden. Startup variants put a fixed "Launching application..." heading in front of the text.
 */
using log4net;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Base
{
    public static class StartScreen
    {
        /// <summary>
        /// Starts empty, so a first request to show an empty string is treated as no change and
        /// never reaches the service.
        /// </summary>
        private static string _text = string.Empty;
        private const string StartupPrefix = "Launching application... \n\n";

        /// <summary>
        /// Set the first time SplashScreen is read and reused after that.
        /// </summary>
        private static ISplashScreenService _splashScreenService;

        public static void Show()
        {
            Log.Debug("Show splash screen on operating system interface");
            SplashScreen.Show();
        }

        public static void Hide()
        {
            Log.Debug("Hide splash screen on operating system interface");
            SplashScreen.Hide();
        }

        public static void Clear()
        {
            Log.Debug("Clear splash screen on operating system interface");
            SplashScreen.Clear();
        }

        public static bool Visible
        {
            get
            {
                Log.Debug("Read splash screen visibility from operating system interface");
                return SplashScreen.Visible;
            }
        }

        /// <summary>
        /// Bold is only used when text is written. Changing it does not redraw the text that is
        /// already shown.
        /// </summary>
        public static bool Bold { get; set; }

        public static string Text
        {
            get { return _text; }
            // Writes to the service only when the text differs from the cached value. A null value
            // makes Equals return false and is passed on.
            private set
            {
                if (!_text.Equals(value))
                {
                    _text = value;
                    SplashScreen.WriteText(0, value, Bold);
                }
            }
        }

        /// <summary>
        /// Draws one dash per unit of progress under the startup heading. For example, 3 gives the
        /// heading followed by "---". Zero or a negative value shows just the heading.
        /// </summary>
        public static void DisplayStartupProgress(int progress)
        {
            Log.DebugFormat("Display startup progress: {0}", progress);

            var text = StartupPrefix;
            for (var i = 0; i < progress; i++)
            {
                text += "-";
            }

            // The heading is already part of text, so the plain DisplayText is used to avoid
            // adding it twice.
            DisplayText(text);
        }

        public static void DisplayText(string text)
        {
            DisplayText(text, false);
        }

        public static void DisplayTextDuringStartup(string text)
        {
            DisplayText(text, true);
        }

        private static void DisplayText(string text, bool duringStartup)
        {
            Log.Debug("Prepare to display text on splash screen");
                
            // Reading Visible asks the service and logs a message, then Show is called only if the
            // screen is hidden.
            if (!Visible)
            {
                Show();
            }

            // During startup the heading is put in front of the text. Otherwise the text replaces
            // the screen content unchanged.
            var newText = duringStartup ? StartupPrefix : string.Empty;
            Text = newText + text;

            Log.Debug("Text displayed on splash screen");
        }

        /// <summary>
        /// The service is looked up on first use, not in a static constructor, so nothing touches
        /// the operating system interface until a splash method is called.
        /// </summary>
        private static ISplashScreenService SplashScreen
        {
            get
            {
                if (_splashScreenService == null)
                {
                    Log.Debug("Get splash screen service instance from operating system interface");
                    _splashScreenService = OperatingSystemServicesLocator.Current.GetInstance<ISplashScreenService>();
                }
                return _splashScreenService;
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(StartScreen));
    }
}
