using System;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// Contains details of the UnhandledException event that was raised from the NavigationRoot.
    /// </summary>
    public class NavigationRootUnhandledExceptionEventArgs : EventArgs
    {
        private bool _handled;

        /// <summary>
        /// Initializes a new instance of the NavigationRootUnhandledExceptionEventArgs
        /// class with the specified exception.
        /// </summary>
        /// <param name="exception">The exception object that represents the error
        /// that occurred.</param>
        public NavigationRootUnhandledExceptionEventArgs(Exception exception)
        {
            this.ExceptionObject = exception;
        }

        /// <summary>
        /// Gets or sets a value that indicates if the unhandled exception was
        /// handled in the event handler.
        /// </summary>
        public bool Handled
        {
            get { return this._handled; }
            set
            {
                // Once set to true it stays true, so a later handler cannot undo an earlier one's
                // handling.
                if(!this._handled)
                {
                    this._handled = value;
                }
            }
        }

        /// <summary>
        /// Gets an object that represents the error that occurred.
        /// </summary>
        public Exception ExceptionObject { get; private set; }
    }
}
