/*
 * Coordinates a cancel-all across registered LabX cancel providers. CancelAll asks every provider
 * to cancel and gives each one a completion callback. The nested CancelTracker marks providers as
 * done, and once all are done it calls NotifyPendingCompletion. That method clears the in-progress
 * flag and queues work on the business worker: it either unregisters all providers (the clear
 * variant) or sends the cancel-all notification, then runs the callers' callbacks. The provider
 * list, in-progress flag, pending callback and tracker are shared state guarded by _sync, and
 * CancelAll calls EnsureAccess on the business worker before anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    public class LabXCancelController : ILabXCancelController
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXCancelController));

        private readonly IWorker _businessWorker;
        private readonly ILabXCommonNotifier _commonNotifier;
        private readonly List<ILabXCancelProvider> _providers;
        /// <summary>
        /// Built with NotifyPendingCompletion as its all-done callback, so the last provider
        /// completion ends the cancel run.
        /// </summary>
        private readonly CancelTracker _cancelTracker;

        private readonly Object _sync = new Object();
        /// <summary>
        /// Volatile and also read under _sync; it stays true from the first CancelAll of a run
        /// until NotifyPendingCompletion.
        /// </summary>
        private volatile bool _isCancelInProgress;
        /// <summary>
        /// Set only by the CancelAll that starts a run; calls that join a running cancel do not
        /// change it.
        /// </summary>
        private bool _clearAfterCancel;
        /// <summary>
        /// Multicast: callers arriving while a cancel runs are appended, so one completion invokes
        /// all of them in order of arrival; reset to null at each completion.
        /// </summary>
        private Action _cancelAllCompletedCallback;

        public LabXCancelController(IWorker businessWorker, ILabXCommonNotifier commonNotifier)
        {
            _businessWorker = businessWorker.ThrowIfNull("worker");
            _commonNotifier = commonNotifier.ThrowIfNull("commonNotifier");
            _providers = new List<ILabXCancelProvider>();
            _cancelTracker = new CancelTracker(NotifyPendingCompletion);
        }

        public bool IsCancelInProgress
        {
            get
            {
                lock (_sync)
                {
                    return _isCancelInProgress;
                }
            }
        }

        public void RegisterProvider(ILabXCancelProvider provider)
        {
            // Duplicates are rejected here, which also keeps CancelTracker.Setup from adding the
            // same dictionary key twice.
            provider.ThrowIfNull("provider");

            lock (_sync)
            {
                if (_providers.Contains(provider))
                {
                    throw new InvalidOperationException("Provider is already registerd.");
                }
                Log.DebugFormat("RegisterProvider() '{0}'", provider.GetType().Name);
                _providers.Add(provider);
            }
        }

        public void CancelAllAndClear(Action cancelAllCompletedCallback)
        {
            // Once all providers finish, the provider list is emptied instead of sending the
            // cancel-all notification, so providers must register again before the next run.
            CancelAll(cancelAllCompletedCallback, true);
        }

        public void CancelAll(Action cancelAllCompletedCallback)
        {
            CancelAll(cancelAllCompletedCallback, false);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catch of general exception handling required to call callback.")]
        private void CancelAll(Action cancelAllCompletedCallback, Boolean clear)
        {
            Log.Debug("CancelAll()");
            _businessWorker.EnsureAccess();

            lock (_sync)
            {
                // Reading the property takes _sync again, which Monitor allows on the same thread.
                // A call joining a running cancel only adds its callback; its clear flag is
                // dropped.
                if (IsCancelInProgress)
                {
                    Log.Warn("Another CancelAll call is already executing.");
                    _cancelAllCompletedCallback += cancelAllCompletedCallback;
                    return;
                }

                _clearAfterCancel = clear;
                _isCancelInProgress = true;
                _cancelAllCompletedCallback = cancelAllCompletedCallback;

                // CancelTracker.Setup rejects an empty set, so with no providers the run completes
                // at once: the flag is set and cleared in the same call, and the completion work
                // is still queued.
                if (!_providers.Any())
                {
                    NotifyPendingCompletion();
                    return;
                }

                // With providers A and B the tracker starts as {A:false, B:false}; A completing
                // gives {A:true, B:false} and nothing happens; B completing makes all true and
                // fires NotifyPendingCompletion.
                _cancelTracker.Setup(_providers);

                foreach (var provider in _providers)
                {
                    Action providerCompletedCallback = null;

                    var localProvider = provider;
                    try
                    {
                        // A provider may call back on another thread, hence the lock around
                        // TrackCompleted. If it calls back synchronously on this thread, the
                        // reentrant lock lets it through, and the last one can end the run inside
                        // this loop.
                        provider.CancelAll(providerCompletedCallback ?? (() =>
                        {
                            Log.DebugFormat("CancelAll() Provider '{0}' completed", localProvider.GetType().Name);
                            lock (_sync)
                            {
                                _cancelTracker.TrackCompleted(localProvider);
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        // A throwing provider counts as completed, so one failure cannot keep the
                        // run open; the remaining providers still get their CancelAll.
                        lock (_sync)
                        {
                            _cancelTracker.TrackCompleted(localProvider);
                        }
                        Log.ErrorFormat("CancelAll() of provider '{0}' failed. {1}", localProvider.GetType().Name, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reached with _sync held, from the tracker or the empty-provider path; the
        /// IsCancelInProgress check makes any further call after completion do nothing.
        /// </summary>
        private void NotifyPendingCompletion()
        {
            Log.DebugFormat("NotifyPendingCompletion() IsCancelInProgress={0}.", IsCancelInProgress);

            if (IsCancelInProgress)
            {
                _isCancelInProgress = false;
                // Emptying the tracker makes TrackCompleted ignore a provider callback that
                // arrives late, instead of counting it.
                _cancelTracker.Reset();
                // Copied into locals because the queued task runs later, by which time a new
                // CancelAll may have replaced these fields.
                var clearAfterCancel = _clearAfterCancel;
                var completedCallback = _cancelAllCompletedCallback;
                _cancelAllCompletedCallback = null;

                // Clearing, notifying and calling back are handed to the business worker rather
                // than run here under the lock.
                _businessWorker.DoTask(() =>
                {
                    if (clearAfterCancel)
                    {
                        Log.Debug("Unregister all providers");
                        _providers.Clear();
                    }
                    else
                    {
                        Log.Debug("NotifyPendingCompletion() send CancelAll() notification.");
                        _commonNotifier.SendCancelAllNotification();
                    }

                    if (completedCallback != null)
                    {
                        completedCallback();
                    }
                });
            }
        }

        /// <summary>
        /// Not synchronized itself; every call from the controller is made with _sync held.
        /// </summary>
        private class CancelTracker
        {
            private readonly Action _callbackAllCompleted;
            private readonly Dictionary<ILabXCancelProvider, Boolean> _trackedProviders;

            public CancelTracker(Action callbackAllCompleted)
            {
                _callbackAllCompleted = callbackAllCompleted.ThrowIfNull("callbackAllCompleted");
                _trackedProviders = new Dictionary<ILabXCancelProvider, Boolean>();
            }

            public void Setup(IEnumerable<ILabXCancelProvider> trackedProviders)
            {
                if (!trackedProviders.ThrowIfNull("trackedProviders").Any())
                {
                    throw new ArgumentException("At least one provider must be specified.", "trackedProviders");
                }
                _trackedProviders.Clear();
                trackedProviders.DoForEach(x => _trackedProviders.Add(x, false));
            }

            public void TrackCompleted(ILabXCancelProvider provider)
            {
                provider.ThrowIfNull("provider");
                // Providers outside the current set, including all of them after Reset, are
                // ignored; a second completion from one provider just sets true again.
                if (_trackedProviders.ContainsKey(provider))
                {
                    _trackedProviders[provider] = true;

                    if (_trackedProviders.All(x => x.Value))
                    {
                        _callbackAllCompleted();
                    }
                }
            }

            public void Reset()
            {
                _trackedProviders.Clear();
            }
        }
    }
}
