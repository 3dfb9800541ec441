using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Exception args class used by the ApplicationUnhandledException event.
    /// </summary>
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        private bool _handled;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="exception">The Exception.</param>
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            // A null exception is stored as given.
            ExceptionObject = exception;
        }

        /// <summary>
        /// Gets or sets a value indicating whether an unhandled exception was handled.
        /// </summary>
        /// <remarks>
        /// Once the value is true, it is not possible to leave the application running. "Handled" cannot be
        /// changed to "not handled" once it has been set.
        /// </remarks>
        public bool Handled
        {
            get { return _handled; }
            // Once true the flag stays true; setting false afterwards is ignored, so any handler
            // can mark it handled but none can undo that.
            set { if (!_handled) _handled = value; }
        }

        /// <summary>
        /// Gets the Exception that occurred.
        /// </summary>
        public Exception ExceptionObject { get; private set; }
    }
}
