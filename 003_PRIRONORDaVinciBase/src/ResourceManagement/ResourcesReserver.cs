/*
 * Reserves a fixed set of resources as a group, each through its own reserver's asynchronous
 * Reserve call, and reports one combined result once every reserver has answered. A lock guards
 * the ongoing flag and two lists: the reservers still owed an answer and the reservers that
 * succeeded. If any reserver fails, the ones that succeeded are released before the callback
 * receives a fault. The Execute methods chain three steps: reserve, run the caller's action with
 * the reservation result, and release once that action reports it has finished. Only one
 * reservation may run at a time, and a new one needs the previous set released first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
    public class ResourcesReserver : IResourcesReserver
    {
        /// <summary>
        /// Fixed group of reservers, copied into a new array at construction so later changes to
        /// the caller's array don't alter the group.
        /// </summary>
        private readonly IReserver[] _reservers;
        /// <summary>
        /// Passed unchanged to every Reserve call; what the number means is left to each reserver.
        /// </summary>
        private readonly int _reservationTimeout;
        private readonly IWorker _backgroundWorker;

        private readonly object _lock = new object();

        /// <summary>
        /// Filled as reservers report success and emptied by ReleaseReservations; while it is
        /// non-empty, ReserveResources refuses to start.
        /// </summary>
        private readonly List<IReserver> _reserversOfSuccessfullyReservedResources = new List<IReserver>();
        /// <summary>
        /// Filled with every reserver when a reservation starts and drained as each one answers;
        /// empty means all answers are in.
        /// </summary>
        private readonly List<IReserver> _reserversWithPendingAnswers = new List<IReserver>();

        /// <summary>
        /// True from the start of ReserveResources until the last answer is handled, or reset at
        /// once when the group has no reservers.
        /// </summary>
        private bool _isReservationOngoing;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ResourcesReserver));

        public ResourcesReserver(IWorker backgroundWorker, int reservationTimeout, params IReserver[] reservers)
        {
            _backgroundWorker = ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");
            _reservationTimeout = reservationTimeout;
            _reservers = ParameterHelper.ThrowIfNull(reservers, "reservers").ToArray();
        }

        public void ExecuteWithResourceReservations(ActionWithResourceReservations actionWithResourceReservations,
            AsyncCallback onExecutionFinished)
        {
            ParameterHelper.ThrowIfNull(actionWithResourceReservations, "actionWithResourceReservations");
            ParameterHelper.ThrowIfNull(onExecutionFinished, "onExecutionFinished");

            ReserveResources(
                (result) =>
                {
                    // The action runs whatever the reservation result is, so it must check that
                    // result itself. The completion callback it receives releases the reservations
                    // before the caller hears the outcome; if reservation failed, the success list
                    // is already empty and the release does nothing.
                    actionWithResourceReservations(result, (executionResult) => HandleExecutionFinished(executionResult, onExecutionFinished));
                });
        }

        private void HandleExecutionFinished(AsyncResult executionResult, AsyncCallback onExecutionFinished)
        {
            // Release comes first so the caller's callback can start a new reservation on this
            // instance without hitting the already-reserved check.
            ReleaseReservations();
            onExecutionFinished(executionResult);
        }

        public void ExecuteWithResourceReservations<TResult>(ActionWithResourceReservations<TResult> actionWithResourceReservations,
            AsyncCallback<TResult> onExecutionFinished)
        {
            ParameterHelper.ThrowIfNull(actionWithResourceReservations, "actionWithResourceReservations");
            ParameterHelper.ThrowIfNull(onExecutionFinished, "onExecutionFinished");

            ReserveResources(
                (result) =>
                {
                    // Same chain as the untyped overload, carrying a typed execution result.
                    actionWithResourceReservations(result, (executionResult) => HandleExecutionFinished(executionResult, onExecutionFinished));
                });
        }

        private void HandleExecutionFinished<TResult>(AsyncResult<TResult> executionResult, AsyncCallback<TResult> onExecutionFinished)
        {
            ReleaseReservations();
            onExecutionFinished(executionResult);
        }

        public void ReserveResources(AsyncCallback onResourceReservationsFinished)
        {
            ParameterHelper.ThrowIfNull(onResourceReservationsFinished, "onResourceReservationsFinished");

            // Both checks and the state change sit in one locked block, so two concurrent calls
            // can't both begin a reservation.
            lock (_lock)
            {
                if (_isReservationOngoing)
                {
                    throw new InvalidOperationException("Reservation already ongoing.");
                }

                if (_reserversOfSuccessfullyReservedResources.Count > 0)
                {
                    // For example, held reservers whose resource names are A and B give the
                    // message "Resources already reserved: A,B".
                    string alreadyReservedResources = string.Join(",", _reserversOfSuccessfullyReservedResources.Select((reserver) => reserver.ResourceName).ToArray());
                    throw new InvalidOperationException("Resources already reserved: " + alreadyReservedResources);
                }

                _isReservationOngoing = true;
                _reserversWithPendingAnswers.AddRange(_reservers);
            }

            // With no reservers no answer would ever arrive, so the flag is reset here and success
            // is reported through the background worker rather than on the caller's thread.
            if (_reservers.Length == 0)
            {
                lock (_lock)
                {
                    _isReservationOngoing = false;
                }

                _backgroundWorker.DoTask(() => AsyncResult.NotifyCompleted(onResourceReservationsFinished));
                return;
            }

            // Reserve calls go out after the lock is released; answers may come back in any order,
            // and each is handled by ReserverOnReserved.
            foreach (IReserver reserver in _reservers)
            {
                // Local copy so each callback is bound to the reserver it answers for.
                IReserver currentReserver = reserver;
                currentReserver.Reserve(_reservationTimeout, (reservationResult) => ReserverOnReserved(currentReserver, reservationResult, onResourceReservationsFinished));
            }
        }

        public void ReleaseReservations()
        {
            // Each successful reserver gets one Release and the list is cleared; with nothing
            // reserved this does nothing. HandleAllReservationsDone calls this while already
            // holding the lock, which works because C# locks are reentrant on the same thread.
            lock (_lock)
            {
                foreach (var reserver in _reserversOfSuccessfullyReservedResources)
                {
                    reserver.Release();
                }

                _reserversOfSuccessfullyReservedResources.Clear();
            }
        }

        /// <summary>
        /// Runs once per reserver answer. The group outcome is decided under the lock, but the
        /// caller's callback is invoked only after the lock is left, so caller code never runs
        /// while the lock is held.
        /// </summary>
        private void ReserverOnReserved(IReserver reserver, AsyncResult reservationResult, AsyncCallback onResourceReservationsFinished)
        {
            bool allReservationsDone;
            bool wereAllReservationsSuccessful = false;
            lock (_lock)
            {
                // An answer arriving when no reservation is running is rejected instead of being
                // counted.
                if (!_isReservationOngoing)
                {
                    throw new InvalidOperationException("Reserve callback has been called after resource reservation already has been finished.");
                }

                HandleReservationResult(reserver, reservationResult);
                allReservationsDone = _reserversWithPendingAnswers.Count == 0;

                if (allReservationsDone)
                {
                    wereAllReservationsSuccessful = HandleAllReservationsDone();
                }
            }

            if (allReservationsDone)
            {
                CallResourceReservationsFinished(wereAllReservationsSuccessful, onResourceReservationsFinished);
            }
        }

        private void HandleReservationResult(IReserver reserver, AsyncResult reservationResult)
        {
            // A reserver that answers twice is caught here, because its first answer already
            // removed it from the pending list.
            bool wasSuccesfullyRemoved = _reserversWithPendingAnswers.Remove(reserver);
            if (!wasSuccesfullyRemoved)
            {
                throw new InvalidOperationException(
                    StringHelper.Format(
                        "Reserver '{0}' of resource '{1}' was not pending anymore (it has very probably already answered before)!",
                        reserver.GetType(), reserver.ResourceName));
            }

            // Only the success handler adds to the success list; a failure is just logged at Info
            // level, and the group outcome is decided later by comparing counts.
            reservationResult.HandleWithNotCompleted(
                (completed) =>
                    {
                        Logger.Debug(
                            "Reserver '{0}' of resource '{1}' has successfully reserved the resource.".FormatInvariant(reserver.GetType(),
                                                                                                                       reserver.ResourceName));
                        _reserversOfSuccessfullyReservedResources.Add(reserver);
                    }, (failed) =>
                        {
                            try
                            {
                                // The failure is caught and logged, so the reserver counts as
                                // failed and the group release still happens.
                                failed.RethrowException();
                            }
                            catch (SpectraException ex)
                            {
                                string errorMessage = "Reserver '{0}' of resource '{1}' failed to reserve the resource.".FormatInvariant(reserver.GetType(), reserver.ResourceName);
                                Logger.LogSpectraException(Level.Info, errorMessage, ex);
                            }
                            catch (Exception ex)
                            {
                                string errorMessage = "Reserver '{0}' of resource '{1}' failed to reserve the resource.".FormatInvariant(reserver.GetType(), reserver.ResourceName);
                                Logger.Info(errorMessage, ex);
                            }
                        });
        }

        /// <summary>
        /// Called under the lock, only by the answer that empties the pending list.
        /// </summary>
        private bool HandleAllReservationsDone()
        {
            _isReservationOngoing = false;
            // For example, three reservers with two successes gives 3 != 2, so the two held
            // resources are released and the caller gets a fault.
            bool wereAllReservationsSuccessful = _reservers.Count() == _reserversOfSuccessfullyReservedResources.Count;
            if (!wereAllReservationsSuccessful)
            {
                ReleaseReservations();
            }
            return wereAllReservationsSuccessful;
        }

        private static void CallResourceReservationsFinished(bool wereAllReservationsSuccessful, AsyncCallback onResourceReservationsFinished)
        {
            if (wereAllReservationsSuccessful)
            {
                AsyncResult.NotifyCompleted(onResourceReservationsFinished);
            }
            else
            {
                // A single generic failure is reported; the individual reserver failures appear
                // only in the log.
                AsyncResult.NotifyFaulted(onResourceReservationsFinished, new SpectraOperationFailedException("Not all reservations were successful."));
            }
        }
    }
}
