namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>
    /// Service used to manage splash screen operations.
    /// </summary>
    /// <remarks>
    /// This service wraps the OS Services (OSS) library provided by the OEM.
    /// </remarks>
    internal class SplashScreenService : ISplashScreenService, IDisposable
    {
        /// <summary>
        /// Error code reported when the splash screen OSS library is not initialized.
        /// </summary>
        private const int SplashScreenOssNotInitialized = 6;

        #region Public Methods

        /// <summary>
        /// Gets a value indicating whether the splash screen is visible.
        /// </summary>
        /// <value><see langword="true"/> if visible; otherwise, <see langword="false"/>.</value>
        public bool Visible
        {
            // Each read asks the native library, so the value is never cached.
            get { return NativeMethods.ShellIsSplashScreenVisible(); }
        }

        /// <summary>
        /// Shows the splash screen.
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void Show()
        {
            bool result = NativeMethods.ShellShowSplashScreen();

            if (!result)
            {
                // A false result is always reported as the "not initialized" code (6), whatever
                // the native cause was, because this path does not read the last Win32 error.
                ExceptionTranslator.ThrowFrom(SplashScreenOssNotInitialized);
            }
        }

        /// <summary>
        /// Hides the splash screen.
        /// </summary>
        public void Hide()
        {
            // The result of the hide call is not checked, so Hide never throws on a native
            // failure.
            NativeMethods.ShellHideSplashScreen();
        }

        /// <summary>
        /// Writes text to the splash screen.
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        /// <param name="locationId">The location ID.</param>
        /// <param name="text">The text.</param>
        /// <param name="bold">if set to <see langword="true"/> [bold].</param>
        public void WriteText(int locationId, string text, bool bold)
        {
            // Failure here is reported with the same fixed "not initialized" code as Show.
            bool result = NativeMethods.ShellWriteSplashScreenText(locationId, text, bold);

            if (!result)
            {
                ExceptionTranslator.ThrowFrom(SplashScreenOssNotInitialized);
            }
        }

        /// <summary>
        /// Clears the entire splash screen (images and text).
        /// </summary>
        /// <exception cref="OperationFailedException">Thrown when the operation is not completed successfully.</exception>
        public void Clear()
        {
            bool result = NativeMethods.ShellClearSplashScreen();

            if (!result)
            {
                ExceptionTranslator.ThrowFrom(SplashScreenOssNotInitialized);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            // no-op
        }
        #endregion
    }
}
