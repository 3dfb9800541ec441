/*
 * Wraps the cancel, abort and exception callbacks of any IWeighingProcessProgress, plus its two
 * environment-ignore flags, in one non-generic object. This lets the environment-aware job base
 * handle those notices without knowing the progress's result type. Create captures the three
 * notification methods as delegates and reads both nullable flags once. The jobs pass it to their
 * base constructor and keep the typed progress themselves for ReportResult.
 */
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    internal class EnvironmentAwareWeighingProcessProgressAdapter
    {
        private readonly Action _notifyCanceled;
        private readonly Action<WeighingProcessAbortReason> _notifyAbort;
        private readonly Action<Exception> _notifyException;

        public static EnvironmentAwareWeighingProcessProgressAdapter Create<TResult>(IWeighingProcessProgress<TResult> weighingProcessProgress) where TResult : class
        {
            // The flags are bool? values copied at this moment, so later changes to the progress's
            // IgnoreBadEnvironment or IgnoreUnknownEnvironment are not seen through the adapter.
            var environmentAwareWeighingProcessProgressAdapter = new EnvironmentAwareWeighingProcessProgressAdapter(weighingProcessProgress.NotifyCanceled, weighingProcessProgress.NotifyAbort, weighingProcessProgress.NotifyException, weighingProcessProgress.IgnoreBadEnvironment, weighingProcessProgress.IgnoreUnknownEnvironment);

            return environmentAwareWeighingProcessProgressAdapter;
        }

        /// <summary>
        /// The constructor is private, so instances come only from Create. Each delegate is checked
        /// with ThrowIfNull, while the flags may be null.
        /// </summary>
        private EnvironmentAwareWeighingProcessProgressAdapter(Action notifyCanceled, Action<WeighingProcessAbortReason> notifyAbort, Action<Exception> notifyException, bool? ignoreBadEnvironment, bool? ignoreUnknownEnvironment)
        {
            _notifyCanceled = notifyCanceled.ThrowIfNull("notifyCanceled");
            _notifyAbort = notifyAbort.ThrowIfNull("notifyAbort");
            _notifyException = notifyException.ThrowIfNull("notifyException");
            IgnoreBadEnvironment = ignoreBadEnvironment;
            IgnoreUnknownEnvironment = ignoreUnknownEnvironment;
        }

        internal void NotifyCanceled()
        {
            _notifyCanceled();
        }

        internal void NotifyAbort(WeighingProcessAbortReason abortReason)
        {
            _notifyAbort(abortReason);
        }

        internal void NotifyException(Exception exception)
        {
            _notifyException(exception);
        }

        /// <summary>
        /// Null, true and false are all kept as given, and the adapter passes the value on without
        /// interpreting it.
        /// </summary>
        internal bool? IgnoreBadEnvironment { get; private set; }

        internal bool? IgnoreUnknownEnvironment { get; private set; }
    }
}
