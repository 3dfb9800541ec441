/*
 * Keeps the cancel state of one import or export run, as a thread-safe flag set by CancelRequest
 * and read through IsCancelRequested. When the run ends, NotifyCancel hands the requester's
 * callback a single completion notice. It also offers a static helper that runs a file action and
 * logs common file system errors instead of throwing them.
 */
using System;
using System.IO;
using log4net;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    /// <summary>
    /// Cancellation token for cancel-able importers and exporters
    /// </summary>
    internal class CancelToken
    {
        #region members

        private static readonly ILog Log = LogManager.GetLogger(typeof(CancelToken));
        private readonly Object _lock = new Object();
        private OnEndNotification _onCancelCallback;
        private Boolean _isCancelRequested;

        #endregion

        #region request

        /// <summary>
        /// Request a cancel
        /// </summary>
        public void CancelRequest(OnEndNotification onCancelCallback)
        {
            // A second request replaces the stored callback, so only the latest requester is
            // notified.
            _onCancelCallback = onCancelCallback;
            IsCancelRequested = true;
        }

        public Boolean IsCancelRequested
        {
            get
            {
                lock (_lock)
                {
                    return _isCancelRequested;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _isCancelRequested = value;
                }
            }
        }

        #endregion
        #region bookkeeping
        /// <summary>
        /// Notify the operation is cancelled
        /// </summary>
        public void NotifyCancel()
        {
            // Nothing happens unless a cancel was requested. The callback is cleared after use, so
            // a repeated call does not notify twice.
            if (IsCancelRequested && _onCancelCallback != null)
            {
                _onCancelCallback(false, "Completed.");
                _onCancelCallback = null;
            }
        }
        #endregion

        #region io helper methods

        public static void IgnoreFileSystemErrors(Action action)
        {
            try
            {
                action();
            }
            catch (DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException and FileNotFoundException derive from IOException, so
                // they must be caught before it. Every file system error is logged at Info and
                // swallowed, while other exception types still propagate.
                Log.Info("Exception has occurred.", ex);
            }
            catch (FileNotFoundException ex)
            {
                Log.Info("Exception has occurred.", ex);
            }
            catch (IOException ex)
            {
                Log.Info("Exception has occurred.", ex);
            }
        }

        #endregion
    }
}
