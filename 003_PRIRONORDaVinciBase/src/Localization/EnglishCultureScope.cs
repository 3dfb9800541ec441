using System.Globalization;
using System.Threading;

namespace PRIRONOR.DaVinci.Base.Localization
{
    /// <summary>
    /// Runs the code within it in the English (en-US) culture: the culture scope and the culture
    /// of the current thread are English until the scope is disposed.
    /// <code>
    /// using (new EnglishCultureScope()) {
    ///   // texts and numbers in English
    /// }
    /// </code>
    /// </summary>
    public class EnglishCultureScope : CultureScope
    {
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");

        private readonly CultureInfo _previousCulture;
        private readonly CultureInfo _previousUiCulture;

        public EnglishCultureScope() : base(English)
        {
            _previousCulture = Thread.CurrentThread.CurrentCulture;
            _previousUiCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = English;
            Thread.CurrentThread.CurrentUICulture = English;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Thread.CurrentThread.CurrentCulture = _previousCulture;
                Thread.CurrentThread.CurrentUICulture = _previousUiCulture;
            }

            base.Dispose(disposing);
        }
    }
}
