/*
 * Runs an import or export action on the injected worker and reports its outcome once through an
 * end callback. Execute calls StartOperation on the caller's thread, which creates a CancelToken
 * for a cancelable run. The worker task then runs the action, maps exceptions to failure messages,
 * and calls EndOperation. EndOperation cleans up, drops the token, and notifies either the
 * canceller or the end callback. CancelOperation, called from outside, marks the current token.
 * Lock guards the token between these threads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer
{
    /// <summary>
    /// Base implementation of importer or exporter
    /// </summary>
    internal abstract class ImporterExporterBase
    {
        protected readonly Object Lock = new Object();
        private static readonly ILog Log = LogManager.GetLogger(typeof(ImporterExporterBase));

        internal ImporterExporterBase(IWorker worker)
        {
            Worker = ParameterHelper.ThrowIfNull(worker, "worker");
        }

        /// <summary>
        /// Gets the worker that triggers the export
        /// </summary>
        /// <value>The worker.</value>
        internal IWorker Worker { get; private set; }

        /// <summary>
        /// Try to cancel a running operation
        /// </summary>
        /// <param name="onCancelled">The on cancelled.</param>
        /// <returns><c>true</c> on success else <c>false</c></returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public Boolean CancelOperation(OnEndNotification onCancelled)
        {
            // CurrentCancelToken throws InvalidOperationException when the current or last
            // operation was not cancelable, and IsCancelable is false before any Execute. In those
            // cases this method throws rather than returning false.
            lock (Lock)
            {
                if (CurrentCancelToken == null)
                {
                    return false;
                }

                CurrentCancelToken.CancelRequest(onCancelled);
                return true;
            }
        }

        #region cancel token

        // cancel token protected by Lock
        // ReSharper disable once InconsistentlySynchronizedField
        protected CancelToken CurrentCancelToken
        {
            get
            {
                lock (Lock)
                {
                    // Reading the token is refused unless the operation is cancelable. The setter
                    // has no such check, which lets EndOperation clear the token in both cases.
                    if (IsCancelable == false)
                    {
                        throw new InvalidOperationException("Since operation is not cancelable, this access is not valid.");
                    }

                    return _cancelToken;
                }
            }

            set
            {
                lock (Lock)
                {
                    _cancelToken = value;
                }
            }
        }

        #endregion

        #region operation bookkeeping

        protected Boolean IsCancelable { get; private set; }

        private CancelToken _cancelToken;

        protected void StartOperation(Boolean isCancelable)
        {
            IsCancelable = isCancelable;
            if (IsCancelable == false)
            {
                return;
            }

            // A second cancelable Execute while a token still exists throws on the caller's
            // thread, before any work is queued.
            if (CurrentCancelToken != null)
            {
                throw new InvalidOperationException(
                    "Only one cancelable operation at a time is allowed.");
            }

            CurrentCancelToken = new CancelToken();
        }

        private void EndOperation(Boolean success, String message, OnEndNotification onEndCallback)
        {
            ExecuteCleanup();
            // For a cancelable run, the token should still be present here. A missing token means
            // the bookkeeping was broken, for example by an overlapping run.
            if (IsCancelable && CurrentCancelToken == null)
            {
                throw new InvalidOperationException("The current operation was not marked as cancelable.");
            }
            // The getter would throw for a non-cancelable run, so the token is read only when
            // IsCancelable is true.
            CancelToken token = IsCancelable ? CurrentCancelToken : null;
            CurrentCancelToken = null;
            // Example: a cancelable export completes but was cancelled during its run. The
            // canceller's callback gets (false, "Completed.") and onEndCallback is not called at
            // all.
            if (IsCancelable && token.IsCancelRequested)
            {
                token.NotifyCancel();
                return;
            }
            onEndCallback(success, message);
        }

        #endregion

        #region finishing

        protected virtual void CreateFailureAuditTrail()
        {
            // use default implementation by default
        }

        protected virtual void ExecuteCleanup()
        {
            // use no default implementation by default
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Fix for random test failure changed code to now produce this CA error, even though it was always there. Leaving it to prevent accidental new bugs.")]
        protected virtual void Execute(Action action, Boolean actionIsCancelable, OnEndNotification onEndCallback)
        {
            // The callback is validated before StartOperation, so a null callback cannot leave a
            // token behind that would block the next cancelable run.
            ParameterHelper.ThrowIfNull(onEndCallback, "onEndCallback");
            StartOperation(actionIsCancelable);

            Worker.DoTask(() =>
            {
                try
                {
                    action();
                }
                catch (DirectoryNotFoundException ex)
                {
                    // DirectoryNotFoundException must precede IOException because it derives from
                    // it. Directory errors report the full exception text, while other IO errors
                    // report "IoError".
                    Log.Error("DirectoryNotFoundException has occured.", ex);
                    EndOperation(false, ex.ToString(), onEndCallback);
                    return;
                }
                catch (SpectraIOException ex)
                {
                    Log.Error("SpectraIOException has occured.", ex);
                    EndOperation(false, "IoError", onEndCallback);
                    return;
                }
                catch (SpectraInvalidDataException ex)
                {
                    Log.Error(ex.Message, ex);
                    EndOperation(false, "InvalidDataError", onEndCallback);
                    return;
                }
                catch (IOException ex)
                {
                    Log.Error("IOException has occured.", ex);
                    EndOperation(false, "IoError", onEndCallback);
                    return;
                }
                catch (Exception ex)
                {
                    // Only unexpected exceptions trigger CreateFailureAuditTrail, and their full
                    // exception text becomes the message.
                    Log.Error("Exception has occured.", ex);
                    CreateFailureAuditTrail();
                    EndOperation(false, ex.ToString(), onEndCallback);
                    return;
                }
                // This is reached only when the action returned normally, because every catch
                // branch returns after ending the operation.
                EndOperation(true, "Ok", onEndCallback);
            });
        }

        #endregion
    }
}
