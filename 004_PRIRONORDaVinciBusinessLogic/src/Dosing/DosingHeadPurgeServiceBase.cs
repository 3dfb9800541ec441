/*
 * Works out whether a dosing-head purge may run, runs or cancels that purge, and checks the liquid
 * dosing-head data for errors. Purging counts as available only while a head is attached and the
 * pump service reports the pump as available, and IsPurgingAvailableChanged is raised only when
 * that combined value changes. Data checks are an asynchronous chain: reserve the data source,
 * read it, release the reservation, then validate. Each failure on the way is handed back to the
 * caller's callback. One lock guards the head id, the flags and the purge cancel action. Activate
 * subscribes to pump availability changes; Deactivate and Dispose remove that subscription.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DosingHead;
    using PurgeProcess;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
    using PRIRONOR.Spectra.BaseFramework;
    using log4net;

    public abstract class DosingHeadPurgeServiceBase : IDosingHeadPurgeService, IActivatableService, IDisposable
    {
        /// <summary>
        /// Passed as the timeout when reserving the dosing-head data source in
        /// ValidateDosingHeadData.
        /// </summary>
        private const int ReservationTimeout = 5000;
        /// <summary>
        /// Guards every field below that changes after construction, so a reader never sees a
        /// half-updated mix of head id and flags.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IPurgeProcessFactory _purgeProcessFactory;
        private readonly ILog _logger;
        private readonly IPumpService _pumpService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private volatile bool _disposed;
        /// <summary>
        /// Cached result of _isLiquidHeadAttached &amp;&amp; _isPumpAvailable. It is kept so the
        /// update methods can tell a real change from a repeated value and raise the event only on
        /// change.
        /// </summary>
        private bool _isPurgingAvailable;
        private bool _isPumpAvailable;
        private bool _isLiquidHeadAttached;
        /// <summary>
        /// Guid.Empty means no head is attached; UpdateIsLiquidHeadAttached derives
        /// _isLiquidHeadAttached from this.
        /// </summary>
        private Guid _dosingHeadId = Guid.Empty;
        /// <summary>
        /// Holds the running process's Cancel while a purge runs, and null once its callback has
        /// fired.
        /// </summary>
        private Action _cancelPurge;

        protected DosingHeadPurgeServiceBase(IPurgeProcessFactory purgeProcessFactory,
                                             IPumpService pumpService,
                                             ILiquidDosingHeadDataService liquidDosingHeadDataService)
        {
            _purgeProcessFactory = purgeProcessFactory.ThrowIfNull("purgeProcessFactory");
            _pumpService = pumpService.ThrowIfNull("pumpService");
            _liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
            _logger = LogManager.GetLogger(GetType());
        }

        public abstract bool IsConfigurationAllowed { get; }
        public event EventHandler IsPurgingAvailableChanged;
        public bool IsPurgingAvailable
        {
            get
            {
                lock (_lock)
                {
                    return _isPurgingAvailable;
                }
            }
        }

        /// <summary>
        /// Reads the current head id under the lock so one consistent value is used for the whole
        /// chain. The chain then continues in ReadAndValidateDosingHeadData and ends in the private
        /// ValidateDosingHeadData overload.
        /// </summary>
        public void ValidateDosingHeadData(AsyncCallback<List<DosingWorkflowValidationError>> onDataValidated)
        {
            Guid dosingHeadId;
            lock (_lock)
            {
                dosingHeadId = _dosingHeadId;
            }

            _liquidDosingHeadDataService.ReserveDosingHeadDataSource(dosingHeadId,
                                                                     ReservationTimeout,
                                                                     reservationResult =>
                                                                     {
                                                                         reservationResult.HandleWithNotCompleted(reservationCompleted =>
                                                                         {
                                                                             // On success, Result is the reservation id, which
                                                                             // the read and the release both need.
                                                                             ReadAndValidateDosingHeadData(reservationCompleted.Result, onDataValidated);
                                                                         },
                                                                                                                  reservationNotCompleted =>
                                                                                                                  {
                                                                                                                      // A reservation that did not complete is passed to
                                                                                                                      // the caller as not completed, with the exception
                                                                                                                      // passed through unchanged. No read is attempted and
                                                                                                                      // there is nothing to release.
                                                                                                                      reservationNotCompleted.NotifyInheritNotCompleted(onDataValidated, exception => exception);
                                                                                                                  });
                                                                     });
        }

        private void ReadAndValidateDosingHeadData(Guid headReservationId, AsyncCallback<List<DosingWorkflowValidationError>> onDataValidated)
        {
            var readOptions = new ReadOptions(true, true, true);
            _liquidDosingHeadDataService.ReadData(headReservationId, readOptions, onDataRead =>
                                                                                  {
                                                                                      onDataRead.HandleWithNotCompleted(readCompleted =>
                                                                                                                        {
                                                                                                                            // Releases the reservation as soon as the data is
                                                                                                                            // read, before validation, so the data source is not
                                                                                                                            // held while validation runs.
                                                                                                                            _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(headReservationId);
                                                                                                                            ValidateDosingHeadData(readCompleted.Result, onDataValidated);
                                                                                                                        },
                                                                                                                        readNotCompleted =>
                                                                                                                        {
                                                                                                                            // The failed-read path also releases the
                                                                                                                            // reservation, so a failed read does not leave the
                                                                                                                            // data source reserved.
                                                                                                                            _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(headReservationId);
                                                                                                                            readNotCompleted.NotifyInheritNotCompleted(onDataValidated, exception => exception);
                                                                                                                        });
                                                                                  });
        }

        private void ValidateDosingHeadData(LiquidDosingHeadData headData, AsyncCallback<List<DosingWorkflowValidationError>> onDataValidated)
        {
            // ToList materialises the validator's result, so the callback gets a concrete list
            // rather than a deferred sequence.
            List<DosingWorkflowValidationError> result = DosingDataValidator.ValidateDosingHeadData(null,
                                                                                                    headData.SubstanceData,
                                                                                                    headData.AlgorithmData,
                                                                                                    headData.ProductionData,
                                                                                                    _liquidDosingHeadDataService.CurrentGeneralVersion,
                                                                                                    new Dosing.DosingHead.DosingHeadDataValidator()).ToList();
            // Validation errors come back as a completed result; an empty list means no errors
            // were found.
            AsyncResult<List<DosingWorkflowValidationError>>.NotifyCompleted(onDataValidated, result);
        }

        /// <summary>
        /// duration is in seconds. For example, 30 becomes 30000 milliseconds for the purge
        /// process.
        /// </summary>
        public void Purge(int duration, AsyncCallback<PurgeProcessAbortReason?> onPurgeFinished)
        {
            onPurgeFinished.ThrowIfNull("onPurgeFinished");

            TimeSpan timeSpan = TimeSpan.FromSeconds(Convert.ToDouble(duration));
            // The checked cast throws OverflowException when the milliseconds do not fit a uint.
            // This happens for a negative duration, or for one above 4294967 seconds (4294967296
            // ms exceeds uint.MaxValue).
            var intervalMilliSeconds = checked((uint)timeSpan.TotalMilliseconds);

            IProcess<PurgeProcessAbortReason, PurgeProcessStepIdentifier> process = _purgeProcessFactory.CreatePurgeProcess(intervalMilliSeconds, _dosingHeadId);
            lock (_lock)
            {
                // Published under the lock so that CancelPurge on another thread can find the
                // running process.
                _cancelPurge = process.Cancel;
            }

            process.ExecuteWithAsyncCallback(processResult =>
                                             {
                                                 lock (_lock)
                                                 {
                                                     // Cleared before the caller is notified, so a
                                                     // CancelPurge arriving after completion only logs a
                                                     // warning and does not cancel a finished process.
                                                     _cancelPurge = null;
                                                 }
                                                 onPurgeFinished(processResult);
                                             });
        }

        public void CancelPurge()
        {
            // Copied under the lock and invoked outside it, so the process's Cancel never runs
            // while this service's lock is held.
            Action localCancelPurge;
            lock (_lock)
            {
                localCancelPurge = _cancelPurge;
            }
            if (localCancelPurge != null)
            {
                localCancelPurge();
            }
            else
            {
                _logger.Warn("CancelPurge called but no purge process is not running.");
            }
        }

        public void HandleDosingHeadConnectedOnDosingModule(Guid dosingHeadId)
        {
            UpdateIsLiquidHeadAttached(dosingHeadId);
        }

        public void HandleDosingHeadDisconnectedFromDosingModule()
        {
            UpdateIsLiquidHeadAttached(Guid.Empty);
        }

        /// <summary>
        /// Guid.Empty marks detachment; any other id marks an attached head and becomes the id used
        /// by purge and validation.
        /// </summary>
        private void UpdateIsLiquidHeadAttached(Guid dosingHeadId)
        {
            bool newValue;
            lock (_lock)
            {
                _isLiquidHeadAttached = dosingHeadId != Guid.Empty;
                _dosingHeadId = dosingHeadId;

                newValue = _isLiquidHeadAttached && _isPumpAvailable;

                // No event when the combined value is unchanged. For example, attaching a head
                // while the pump is unavailable leaves it false.
                if (_isPurgingAvailable == newValue)
                {
                    return;
                }

                _isPurgingAvailable = newValue;
            }
            // Raised after the lock is released, so handlers can read IsPurgingAvailable without
            // waiting on this lock.
            FireIsPurgingAvailableChanged();
        }

        private void OnPumpServicePumpAvailableChanged(object sender, PumpAvailableEventArgs eventArgs)
        {
            UpdateIsPumpAvailable(eventArgs.IsPumpAvailable);
        }

        /// <summary>
        /// Same logic as UpdateIsLiquidHeadAttached, starting from the pump side. The head is
        /// attached and the pump turning available flips the value to true and raises the event.
        /// </summary>
        private void UpdateIsPumpAvailable(bool isPumpAvailable)
        {
            bool newValue;
            lock (_lock)
            {
                _isPumpAvailable = isPumpAvailable;
                newValue = _isLiquidHeadAttached && _isPumpAvailable;

                if (_isPurgingAvailable == newValue)
                {
                    return;
                }

                _isPurgingAvailable = newValue;
            }
            FireIsPurgingAvailableChanged();
        }

        private void FireIsPurgingAvailableChanged()
        {
            // Copying the delegate to a local first avoids a race with a handler unsubscribing
            // between the null check and the call.
            EventHandler handler = IsPurgingAvailableChanged;
            handler.WhenNotNull(x => x(this, new EventArgs()));
        }

        /// <summary>
        /// Subscribes first and then seeds the flag from the pump's current state, so the starting
        /// value is known without waiting for a change event. When called here, any event is raised
        /// while the lock is still held, because the lock is reentrant.
        /// </summary>
        public void Activate()
        {
            lock (_lock)
            {
                _logger.Info("Activating dosing head purge service...");
                _pumpService.PumpAvailableChanged += OnPumpServicePumpAvailableChanged;
                UpdateIsPumpAvailable(_pumpService.IsPumpAvailable);
            }
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                _logger.Info("Deactivating dosing head purge service...");
                ReleaseResources();
            }
        }

        /// <summary>
        /// Shared by Deactivate and Dispose; it removes the pump availability subscription that
        /// Activate added.
        /// </summary>
        private void ReleaseResources()
        {
            _pumpService.PumpAvailableChanged -= OnPumpServicePumpAvailableChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing guard lets this run once when called with true. Calls with false only set
        /// the flag, and later calls do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                ReleaseResources();
            }
            _disposed = true;
        }
    }
}
