namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using log4net;
    using PRIRONOR.Spectra.OperatingSystemInterface;
    using PRIRONOR.Spectra.XamlBridge.Bridge;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// Base class for the XAML Runtime bridges bound to the UI thread.
    /// </summary>
    internal class XRBridgeBase : IDisposable
    {
        #region Private data members
        private readonly XRBridgeInitializer _initializer;
        private readonly int _uiThreadId;
        #endregion

        #region Constructors / destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XRBridgeBase"/> class.
        /// </summary>
        protected XRBridgeBase(XRBridgeInitializer initializer)
        {
            this._initializer = initializer;

            // The UI thread id is read once, at construction. A non-zero HRESULT throws.
            int hr = NativeMethods.XamlBridgeDispatcherGetUserInterfaceThreadID(out this._uiThreadId);
            if (hr != 0)
            {
                ExceptionTranslator.ThrowInvalidOperationFromHResult(hr, "Failed to get UI Thread ID.");
            }
        }

        /// <summary>
        /// Finalizes an instance of the XRBridgeBase class.
        /// </summary>
        ~XRBridgeBase()
        {
            this.Dispose(false);
        }
        #endregion

        #region Protected properties
        protected int UIThreadId
        {
            get { return this._uiThreadId; }
        }

        protected XRBridgeInitializer Initializer
        {
            get { return this._initializer; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Ensures that a call is made on the UI thread of the XAML Bridge Initializer.
        /// </summary>
        public void EnsureUIThread()
        {
            // The stored id is compared with the managed thread id, so the native side must report
            // the managed id for calls on the UI thread to pass.
            if (this._uiThreadId != Thread.CurrentThread.ManagedThreadId)
            {
                throw new UnauthorizedAccessException("Invalid cross-thread access.");
            }
        }

        /// <summary>
        /// This method is called when an unhandled exception was detected.
        /// </summary>
        /// <param name="from">Describes the source of the exception, such as the class name.</param>
        /// <param name="unhandledException">The unhandled exception.</param>
        /// <returns>
        /// <list type="bullet">
        /// <item>0: S_OK</item>
        /// <item>Non-zero: The exception was not handled.</item>
        /// </list>
        /// </returns>
        protected static int OnUnhandledExceptionOccured(string from, Exception unhandledException)
        {
            Logger.Error(
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unhandled Exception in {0}!", from), unhandledException);

            // The log is flushed before the exception is handed on, so the entry is kept if the
            // host then shuts the app down.
            OssLogManager.FlushLog();

            // Not handled, propagating the exception to the unmanaged code to ensure that the app will be shutdown.
            if (!Application.Current.ProcessException(unhandledException, true))
            {
                // A non-zero result tells the native host that the exception was not handled.
                return -65535;
            }

            return 0;
        }

        /// <summary>
        /// Releases the memory occupied by the class/object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the memory occupied by the class/object.
        /// </summary>
        /// <param name="disposing">
        /// Specifies whether or not <see cref="IDisposable.Dispose"/> function was called by the Common Language Runtime.
        /// </param>
        protected virtual void Dispose(bool disposing) { }

        #endregion

        #region Private members
        /// <summary>
        /// The logger is keyed to XRViewBridge, so entries from this base class appear under that
        /// name.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XRViewBridge));
        #endregion
    }
}
