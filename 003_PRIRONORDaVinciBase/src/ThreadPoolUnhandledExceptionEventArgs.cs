/*
 * Event data holding an exception for thread-pool error handlers, together with a Handled flag.
 */
using System;

namespace PRIRONOR.DaVinci.Base {
    public class ThreadPoolUnhandledExceptionEventArgs : EventArgs {
        private bool _handled = false;

        public Exception ExceptionObject { get; private set; }

        public bool Handled {
            get { return _handled; }

            set { // You cannot unhandle a ThreadPoolUnhandledExceptionEventArgs
                // Only the first true is kept; once set, any later write, true or false, is
                // ignored.
                if (!_handled) {
                    _handled = value;
                }
            }
        }

        public ThreadPoolUnhandledExceptionEventArgs(Exception exception) {
            ExceptionObject = exception;
        }
    }
}
