/*
 * Tracks which dosing head sits at the dosing module and reads the data stored on it through a
 * powder or a liquid data service, exposing the results as properties and change events. A read is
 * a chain of asynchronous steps: reserve the head's data source, read production data, for liquid
 * heads also read algorithm parameters, read substance data, release the reservation, then notify
 * the caller's callback. Every step's callback passes through CheckDisposedAndHandleInServiceLock,
 * so steps and service events run one at a time under the shared ServiceLock and are turned into
 * failures once the provider is disposed. Connection and read/write notifications from both
 * services are merged into one ConnectionStatus, which is replaced and announced only when a flag
 * changes. InvalidateChosenDosingHead resets at once when idle, otherwise sets a flag that each
 * later read step checks so the running chain stops and clears the head data itself.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using AsyncResult = PRIRONOR.DaVinci.Base.Threading.AsyncResult;
using HeadType = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHeadType;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    /// <summary>
    /// Serves both head types through one set of properties; DosingHeadType says which service the
    /// current data came from.
    /// </summary>
    public class DosingHeadDataProvider : IDosingHeadDataProvider, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingHeadDataProvider));

        private readonly IPowderDosingHeadDataService _powderDataService;
        private readonly ILiquidDosingHeadDataService _liquidDataService;
        /// <summary>
        /// Last read/write state reported for the dosing module by either service;
        /// InvalidateChosenDosingHead uses it to decide whether it may reset now.
        /// </summary>
        private DosingHeadDataReadWriteState _dosingHeadDataReadWriteState;
        private DosingHeadSubstanceData _currentSubstanceData;
        /// <summary>
        /// Set when invalidation is requested while the head is not idle; every step of a running
        /// read chain checks it, and only ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading
        /// clears it again.
        /// </summary>
        private bool _resetDosingHeadAfterReadingFinished;
        /// <summary>
        /// Set once by Dispose; handlers and callbacks read it under ServiceLock and stop working
        /// once it is true.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Both services feed the same two handlers, which filter by location. The status starts as
        /// not connected, not reading, not writing, and no head is chosen until a notification or a
        /// call sets one.
        /// </summary>
        public DosingHeadDataProvider(IPowderDosingHeadDataService powderDataService, ILiquidDosingHeadDataService liquidDataService)
        {
            _powderDataService = ParameterHelper.ThrowIfNull(powderDataService, "powderDataService");
            _liquidDataService = ParameterHelper.ThrowIfNull(liquidDataService, "liquidDataService");
            _powderDataService.DosingHeadDataReadWriteStateChanged += OnDosingHeadDataReadWriteStateChanged;
            _liquidDataService.DosingHeadDataReadWriteStateChanged += OnDosingHeadDataReadWriteStateChanged;
            _powderDataService.SubscribeForDosingHeadConnectionStateChangedNotifications(HandleDosingHeadConnectionStateChangedNotification);
            _liquidDataService.SubscribeForDosingHeadConnectionStateChangedNotifications(HandleDosingHeadConnectionStateChangedNotification);
            ConnectionStatus = new DosingHeadConnectionStatus(false, false, false);
        }

        private void OnDosingHeadDataReadWriteStateChanged(object sender, DosingHeadDataReadWriteStateChangedEventArgs e)
        {
            // Taken so this handler cannot interleave with read-chain callbacks that change the
            // same fields and status.
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnDosingHeadDataReadWriteStateChanged: DosingHeadDataProvider is already disposed. Event is not handled.");
                    return;
                }

                // Events for any location other than the dosing module are ignored and do not
                // change the stored state.
                if (e.Location == DosingHeadLocation.DosingModule)
                {
                    _dosingHeadDataReadWriteState = e.State;
                    // && binds tighter than ||, so a connected head with no substance data yet
                    // also counts as reading. Example: state Idle, head connected,
                    // CurrentSubstanceData null gives isReading true and isReadingOrWriting true;
                    // after the substance data is stored, the next Idle event gives both false.
                    bool isReading = e.State == DosingHeadDataReadWriteState.Reading || ConnectionStatus.IsDosingHeadConnected && CurrentSubstanceData == null;
                    bool isReadingOrWriting = isReading || e.State == DosingHeadDataReadWriteState.Writing;
                    UpdateIsDosingHeadDataReadingOrWriting(isReading, isReadingOrWriting);
                }
            }
        }

        private void HandleDosingHeadConnectionStateChangedNotification(DosingHeadConnectionStateChangedNotification notification)
        {
            // Same lock as the read chain, so a head change cannot land between two steps of a
            // callback.
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    Logger.Warn("OnDosingHeadStateChanged: DosingHeadDataProvider is already disposed. Event is not handled.");
                    return;
                }

                if (notification.Location == DosingHeadLocation.DosingModule)
                {
                    // The notification's type and id replace the current ones; the connected flag
                    // follows whether the type has a value.
                    SetDosingHead(notification.HeadType, notification.HeadId);
                }
            }
        }

        public DosingHeadConnectionStatus ConnectionStatus { get; private set; }

        public event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged;

        /// <summary>
        /// Logs the three flags and raises ConnectionStatusChanged with the new status object.
        /// </summary>
        private void FireConnectionStatusChanged(DosingHeadConnectionStatus dosingHeadConnectionStatus)
        {
            Logger.DebugFormat("Connection status update: connected = '{0}', reading: '{1}', reading or writing: '{2}'.", dosingHeadConnectionStatus.IsDosingHeadConnected, dosingHeadConnectionStatus.IsDosingHeadDataReading, dosingHeadConnectionStatus.IsDosingHeadDataReadingOrWriting);
            var dataEventArgs = new DataEventArgs<DosingHeadConnectionStatus>(dosingHeadConnectionStatus);
            // Copied to a local so the null check and the invocation use the same delegate even if
            // a subscriber is removed meanwhile.
            EventHandler<DataEventArgs<DosingHeadConnectionStatus>> handler = ConnectionStatusChanged;
            handler.WhenNotNull(eventHandler => eventHandler(this, dataEventArgs));
        }

        /// <summary>
        /// Raises the event only when the connected flag really changes, keeping the two read/write
        /// flags as they were.
        /// </summary>
        private void UpdateIsDosingHeadConnected(bool isDosingHeadConnected)
        {
            if (ConnectionStatus.IsDosingHeadConnected == isDosingHeadConnected)
            {
                return;
            }

            var status = new DosingHeadConnectionStatus(isDosingHeadConnected, ConnectionStatus.IsDosingHeadDataReading, ConnectionStatus.IsDosingHeadDataReadingOrWriting);
            ConnectionStatus = status;
            FireConnectionStatusChanged(status);
        }

        /// <summary>
        /// Raises the event when either of the two read/write flags differs; the connected flag is
        /// carried over unchanged.
        /// </summary>
        private void UpdateIsDosingHeadDataReadingOrWriting(bool isDosingHeadDataReading, bool isDosingHeadDataReadingOrWriting)
        {
            if (ConnectionStatus.IsDosingHeadDataReading == isDosingHeadDataReading && ConnectionStatus.IsDosingHeadDataReadingOrWriting == isDosingHeadDataReadingOrWriting)
            {
                return;
            }

            var status = new DosingHeadConnectionStatus(ConnectionStatus.IsDosingHeadConnected, isDosingHeadDataReading, isDosingHeadDataReadingOrWriting);
            ConnectionStatus = status;
            FireConnectionStatusChanged(status);
        }

        public Guid DosingHeadId { get; private set; }

        public DosingHeadType? DosingHeadType { get; private set; }

        public DosingHeadSubstanceData CurrentSubstanceData
        {
            get
            {
                return _currentSubstanceData;
            }
            private set
            {
                // Compared by reference, so storing a different object with equal content still
                // raises CurrentSubstanceDataChanged, while setting null when already null raises
                // nothing.
                if (ReferenceEquals(value, _currentSubstanceData))
                {
                    return;
                }

                _currentSubstanceData = value;
                var dataEventArgs = new DataEventArgs<DosingHeadSubstanceData>(value);
                EventHandler<DataEventArgs<DosingHeadSubstanceData>> handler = CurrentSubstanceDataChanged;
                handler.WhenNotNull(eventHandler => eventHandler(this, dataEventArgs));
            }
        }

        public event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged;

        public LiquidAlgorithmParameterData LiquidAlgorithmParameterData { get; private set; }

        public DosingHeadProductionData DosingHeadProductionData { get; private set; }

        /// <summary>
        /// Taken from the matching service's CurrentGeneralVersion each time a read starts.
        /// </summary>
        public int ServiceGeneralVersion { get; private set; }

        /// <summary>
        /// Only records type and id and updates the connected flag; no data is read and earlier
        /// read data stays in place.
        /// </summary>
        public void ChooseDosingHead(DosingHeadType dosingHeadType, Guid dosingHeadId)
        {
            SetDosingHead(dosingHeadType, dosingHeadId);
        }

        /// <summary>
        /// Safe reset: when the dosing module is idle the head is cleared at once; otherwise the
        /// running read chain clears it when it reaches its next step.
        /// </summary>
        public void InvalidateChosenDosingHead()
        {
            bool resetNow = false;
            bool isIdle = _dosingHeadDataReadWriteState == DosingHeadDataReadWriteState.Idle;
            if (isIdle)
            {
                resetNow = true;
            }
            else
            {
                // The production, algorithm and substance data are left as they are until the
                // chain sees this flag.
                _resetDosingHeadAfterReadingFinished = true;
            }

            if (resetNow)
            {
                // Cleared before SetDosingHead, so substance-data subscribers are notified before
                // the connection-status change.
                CurrentSubstanceData = null;
                SetDosingHead(null, Guid.Empty);
            }
        }

        /// <summary>
        /// Asks the powder service first; if it reports a compatible head, the liquid service is
        /// not asked. If neither returns a non-empty id, no read starts and onDosingHeadDataRead is
        /// not called.
        /// </summary>
        public void ReadInitialDosingHeadData(AsyncCallback onDosingHeadDataRead)
        {
            Guid powderHeadId = _powderDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
            if (powderHeadId != Guid.Empty)
            {
                ServiceGeneralVersion = _powderDataService.CurrentGeneralVersion;
                // Marks the head as connected before the read, so status subscribers see the head
                // while its data is still loading.
                SetDosingHead(HeadType.Powder, powderHeadId);
                ReserveAndReadPowderProductionData(onDosingHeadDataRead);
                return;
            }

            Guid liquidHeadId = _liquidDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
            if (liquidHeadId != Guid.Empty)
            {
                ServiceGeneralVersion = _liquidDataService.CurrentGeneralVersion;
                SetDosingHead(HeadType.Liquid, liquidHeadId);
                ReserveAndReadLiquidProductionData(onDosingHeadDataRead);
            }
        }

        /// <summary>
        /// Sets type and id directly, without SetDosingHead, so the connected flag in
        /// ConnectionStatus is not changed here. A type that is neither Powder nor Liquid starts no
        /// read and never calls the callback.
        /// </summary>
        public void ReadDosingHeadData(DosingHeadType dosingHeadType, Guid headId, AsyncCallback onDosingHeadDataRead)
        {
            DosingHeadType = dosingHeadType;
            DosingHeadId = headId;
            switch (dosingHeadType)
            {
                case HeadType.Powder:
                    ServiceGeneralVersion = _powderDataService.CurrentGeneralVersion;
                    ReserveAndReadPowderProductionData(onDosingHeadDataRead);
                    break;
                case HeadType.Liquid:
                    ServiceGeneralVersion = _liquidDataService.CurrentGeneralVersion;
                    ReserveAndReadLiquidProductionData(onDosingHeadDataRead);
                    break;
            }
        }

        /// <summary>
        /// First step of the powder chain: reserve the data source of DosingHeadId, then continue
        /// with the reservation id, which every later step uses and which is released at the end or
        /// on any failure.
        /// </summary>
        private void ReserveAndReadPowderProductionData(AsyncCallback onDosingHeadDataRead)
        {
            _powderDataService.ReserveDosingHeadDataSource(DosingHeadId, -1, reservationResult =>
                CheckDisposedAndHandleInServiceLock(reservationResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => ReadPowderProductionData(completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            // Reached with a completed reservation only when the wrapper faulted
                            // it because the provider was disposed; the reservation is released so
                            // the head's data source is not left held.
                            if (reservationResult.Status == AsyncResultStatus.Completed && reservationResult.Result != Guid.Empty)
                            {
                                _powderDataService.ReleaseDosingHeadDataSource(reservationResult.Result);
                            }

                            // Only SpectraException is handled; a failed reservation becomes a
                            // cancellation for the caller, not a fault.
                            try
                            {
                                notCompletedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                Logger.Debug("ReserveDosingHeadDataSource failed in ReserveAndReadPowderProductionData.", notCompletedResult.Exception);
                                AsyncResult.NotifyCanceled(onDosingHeadDataRead);
                            }
                        }), "_powderDataService.ReserveDosingHeadDataSource"));
        }

        /// <summary>
        /// Second powder step. On failure the reservation is released, production data is cleared
        /// or the pending reset is done, and the failure is passed on to the caller.
        /// </summary>
        private void ReadPowderProductionData(Guid headReservationId, AsyncCallback onDosingHeadDataRead)
        {
            _powderDataService.ReadProductionData(headReservationId, readProductionDataResult =>
                CheckDisposedAndHandleInServiceLock(readProductionDataResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => UpdatePowderProductionDataAfterSuccessAndReadSubstanceData(headReservationId, completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            UpdatePowderProductionDataAfterFailedRead(headReservationId);
                            HandleAndLogReadException(notCompletedResult, onDosingHeadDataRead, "ReadProductionData");
                        }), "_powderDataService.ReadProductionData"));
        }

        /// <summary>
        /// The reset flag is checked before storing anything, so data from a head that was
        /// invalidated mid-read is never published.
        /// </summary>
        private void UpdatePowderProductionDataAfterSuccessAndReadSubstanceData(Guid headReservationId, DosingHeadProductionData productionData, AsyncCallback onDosingHeadDataRead)
        {
            if (_resetDosingHeadAfterReadingFinished)
            {
                _powderDataService.ReleaseDosingHeadDataSource(headReservationId);
                HandleHeadDisconnectedAfterReadFinishedSuccessfully(onDosingHeadDataRead);
                return;
            }

            // Stored before the substance read; the reservation is kept open for that next read.
            DosingHeadProductionData = productionData;
            _powderDataService.ReadSubstanceData(headReservationId, readSubstanceDataResult =>
                CheckDisposedAndHandleInServiceLock(readSubstanceDataResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => UpdatePowderSubstanceDataAfterSuccessfulRead(headReservationId, completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            UpdatePowderSubstanceDataAfterFailedRead(headReservationId);
                            HandleAndLogReadException(notCompletedResult, onDosingHeadDataRead, "ReadSubstanceData");
                        }), "_powderDataService.ReadSubstanceData"));
        }

        /// <summary>
        /// The reservation is released first in every case. With a pending reset the full reset
        /// replaces clearing only the production data.
        /// </summary>
        private void UpdatePowderProductionDataAfterFailedRead(Guid headReservationId)
        {
            _powderDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading();
                return;
            }

            DosingHeadProductionData = null;
        }

        /// <summary>
        /// Last powder step: release the reservation, then either apply the pending reset and
        /// cancel, or publish the substance data and report completion.
        /// </summary>
        private void UpdatePowderSubstanceDataAfterSuccessfulRead(Guid headReservationId, DosingHeadSubstanceData substanceData, AsyncCallback onDosingHeadDataRead)
        {
            _powderDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                HandleHeadDisconnectedAfterReadFinishedSuccessfully(onDosingHeadDataRead);
                return;
            }

            // Setting this raises CurrentSubstanceDataChanged before the caller's completion
            // callback runs.
            CurrentSubstanceData = substanceData;
            AsyncResult.NotifyCompleted(onDosingHeadDataRead);
        }

        /// <summary>
        /// Only the substance data is cleared here; the production data read in the earlier step
        /// stays.
        /// </summary>
        private void UpdatePowderSubstanceDataAfterFailedRead(Guid headReservationId)
        {
            _powderDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading();
                return;
            }

            CurrentSubstanceData = null;
        }

        /// <summary>
        /// Liquid counterpart of the powder chain, with an extra algorithm-parameter read between
        /// production data and substance data.
        /// </summary>
        private void ReserveAndReadLiquidProductionData(AsyncCallback onDosingHeadDataRead)
        {
            _liquidDataService.ReserveDosingHeadDataSource(DosingHeadId, -1, reservationResult =>
                CheckDisposedAndHandleInServiceLock(reservationResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => ReadLiquidProductionData(completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            // As in the powder chain, a reservation that succeeded but reached
                            // this branch because of disposal is released here.
                            if (reservationResult.Status == AsyncResultStatus.Completed && reservationResult.Result != Guid.Empty)
                            {
                                _liquidDataService.ReleaseDosingHeadDataSource(reservationResult.Result);
                            }

                            try
                            {
                                notCompletedResult.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                Logger.Debug("ReserveDosingHeadDataSource failed in ReserveAndReadLiquidProductionData.", notCompletedResult.Exception);
                                AsyncResult.NotifyCanceled(onDosingHeadDataRead);
                            }
                        }), "_liquidDataService.ReserveDosingHeadDataSource"));
        }

        /// <summary>
        /// On failure the reservation is released and the error is passed on through
        /// HandleAndLogReadException.
        /// </summary>
        private void ReadLiquidProductionData(Guid headReservationId, AsyncCallback onDosingHeadDataRead)
        {
            _liquidDataService.ReadProductionData(headReservationId, readProductionDataResult =>
                CheckDisposedAndHandleInServiceLock(readProductionDataResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => UpdateLiquidProductionDataAfterSuccessAndReadAlgorithmData(headReservationId, completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            UpdateLiquidProductionDataAfterFailedRead(headReservationId);
                            HandleAndLogReadException(notCompletedResult, onDosingHeadDataRead, "ReadProductionData");
                        }), "_liquidDataService.ReadProductionData"));
        }

        /// <summary>
        /// Checks the reset flag before storing, then keeps the reservation for the algorithm-data
        /// read.
        /// </summary>
        private void UpdateLiquidProductionDataAfterSuccessAndReadAlgorithmData(Guid headReservationId, DosingHeadProductionData productionData, AsyncCallback onDosingHeadDataRead)
        {
            if (_resetDosingHeadAfterReadingFinished)
            {
                _liquidDataService.ReleaseDosingHeadDataSource(headReservationId);
                HandleHeadDisconnectedAfterReadFinishedSuccessfully(onDosingHeadDataRead);
                return;
            }

            DosingHeadProductionData = productionData;
            _liquidDataService.ReadLiquidDosingAlgorithmData(headReservationId, readAlgorithmDataResult =>
                CheckDisposedAndHandleInServiceLock(readAlgorithmDataResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => UpdateLiquidAlgorithmDataAfterSuccessAndReadSubstanceData(headReservationId, completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            UpdateLiquidAlgorithmDataDataAfterFailedRead(headReservationId);
                            HandleAndLogReadException(notCompletedResult, onDosingHeadDataRead, "ReadLiquidDosingAlgorithmData");
                        }), "_liquidDataService.ReadLiquidDosingAlgorithmData"));
        }

        /// <summary>
        /// Releases the reservation, then either does the full pending reset or clears only the
        /// production data.
        /// </summary>
        private void UpdateLiquidProductionDataAfterFailedRead(Guid headReservationId)
        {
            _liquidDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading();
                return;
            }

            DosingHeadProductionData = null;
        }

        /// <summary>
        /// Third liquid step: stores the algorithm parameters and continues to the substance read
        /// on the same reservation unless a reset is pending.
        /// </summary>
        private void UpdateLiquidAlgorithmDataAfterSuccessAndReadSubstanceData(Guid headReservationId, LiquidAlgorithmParameterData algorithmParameterData, AsyncCallback onDosingHeadDataRead)
        {
            if (_resetDosingHeadAfterReadingFinished)
            {
                _liquidDataService.ReleaseDosingHeadDataSource(headReservationId);
                HandleHeadDisconnectedAfterReadFinishedSuccessfully(onDosingHeadDataRead);
                return;
            }

            LiquidAlgorithmParameterData = algorithmParameterData;
            _liquidDataService.ReadSubstanceData(headReservationId, readSubstanceDataResult =>
                CheckDisposedAndHandleInServiceLock(readSubstanceDataResult, asyncResult =>
                    asyncResult.HandleWithNotCompleted(
                        completedResult => UpdateLiquidSubstanceDataAfterSuccessfulRead(headReservationId, completedResult.Result, onDosingHeadDataRead),
                        notCompletedResult =>
                        {
                            UpdateLiquidSubstanceDataAfterFailedRead(headReservationId);
                            HandleAndLogReadException(notCompletedResult, onDosingHeadDataRead, "ReadSubstanceData");
                        }), "_liquidDataService.ReadSubstanceData"));
        }

        /// <summary>
        /// On failure only the algorithm parameters are cleared; the production data from the
        /// previous step is kept unless a reset is pending.
        /// </summary>
        private void UpdateLiquidAlgorithmDataDataAfterFailedRead(Guid headReservationId)
        {
            _liquidDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading();
                return;
            }

            LiquidAlgorithmParameterData = null;
        }

        /// <summary>
        /// Final liquid step, the same as the powder one: release, then publish and complete, or
        /// reset and cancel.
        /// </summary>
        private void UpdateLiquidSubstanceDataAfterSuccessfulRead(Guid headReservationId, DosingHeadSubstanceData substanceData, AsyncCallback onDosingHeadDataRead)
        {
            _liquidDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                HandleHeadDisconnectedAfterReadFinishedSuccessfully(onDosingHeadDataRead);
                return;
            }

            CurrentSubstanceData = substanceData;
            AsyncResult.NotifyCompleted(onDosingHeadDataRead);
        }

        /// <summary>
        /// Releases the reservation and clears substance data; the production and algorithm data
        /// read earlier stay.
        /// </summary>
        private void UpdateLiquidSubstanceDataAfterFailedRead(Guid headReservationId)
        {
            _liquidDataService.ReleaseDosingHeadDataSource(headReservationId);
            if (_resetDosingHeadAfterReadingFinished)
            {
                ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading();
                return;
            }

            CurrentSubstanceData = null;
        }

        /// <summary>
        /// Wraps every service callback: holds ServiceLock for the whole handler, so chain steps
        /// and service events never run at once. After disposal the handler still runs, but with a
        /// faulted result, so its not-completed branch releases reservations and tells the caller.
        /// </summary>
        private void CheckDisposedAndHandleInServiceLock<TResult>(AsyncResult<TResult> asyncResult, AsyncCallback<TResult> handleResult, string asyncCallName)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_disposed)
                {
                    string message = StringHelper.Format("{0}: DosingHeadDataProvider is already disposed. Callback is failed.", asyncCallName);
                    SpectraException exception;
                    // RethrowException is used to get at the original SpectraException, which then
                    // becomes the inner exception; if the result was not failed, the new exception
                    // has no inner one.
                    try
                    {
                        asyncResult.RethrowException();
                        exception = new SpectraOperationFailedException(message);
                    }
                    catch (SpectraException innerException)
                    {
                        exception = new SpectraOperationFailedException(message, innerException);
                    }

                    AsyncResult<TResult>.NotifyFaulted(handleResult, exception);
                    return;
                }

                // Not disposed: the real result goes straight to the step's handler inside the
                // lock.
                handleResult(asyncResult);
            }
        }

        /// <summary>
        /// Logs the failed read at warn level and passes the result on to the caller, keeping its
        /// not-completed status and the same exception. Exceptions other than SpectraException are
        /// not caught here.
        /// </summary>
        private static void HandleAndLogReadException(AsyncResult notCompletedResult, AsyncCallback onDosingHeadDataRead, string readCallName)
        {
            try
            {
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                Logger.Warn(StringHelper.Format("{0} failed.", readCallName), notCompletedResult.Exception);
                // The identity function keeps the caller's exception exactly as the service
                // reported it.
                notCompletedResult.NotifyInheritNotCompleted(onDosingHeadDataRead, exception => exception);
            }
        }

        /// <summary>
        /// Used when a step succeeded but a reset is pending; the data just read is dropped and the
        /// caller gets a cancellation, not a completion.
        /// </summary>
        private void HandleHeadDisconnectedAfterReadFinishedSuccessfully(AsyncCallback onDosingHeadDataRead)
        {
            if (_resetDosingHeadAfterReadingFinished)
            {
                ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading();
            }

            AsyncResult.NotifyCanceled(onDosingHeadDataRead);
        }

        /// <summary>
        /// Clears every piece of read data and the pending flag, then marks the head as gone, which
        /// raises CurrentSubstanceDataChanged and ConnectionStatusChanged if values change.
        /// DosingHeadId becomes Guid.Empty.
        /// </summary>
        private void ResetHeadDataAndValidateIfHeadGotDisconnectedWhileReading()
        {
            DosingHeadProductionData = null;
            LiquidAlgorithmParameterData = null;
            _resetDosingHeadAfterReadingFinished = false;
            CurrentSubstanceData = null;
            SetDosingHead(null, Guid.Empty);
        }

        /// <summary>
        /// The connected flag comes only from whether a type is given; a non-null type with
        /// Guid.Empty still counts as connected.
        /// </summary>
        private void SetDosingHead(DosingHeadType? dosingHeadType, Guid dosingHeadId)
        {
            DosingHeadType = dosingHeadType;
            DosingHeadId = dosingHeadId;
            bool isConnected = dosingHeadType.HasValue;
            UpdateIsDosingHeadConnected(isConnected);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its body only once; later calls, and calls with disposing false, do nothing.
        /// Callbacks already queued by the services still arrive and are failed by
        /// CheckDisposedAndHandleInServiceLock.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Set before unsubscribing, so an event that is delivered during unsubscription is
                // already ignored by the handlers' check.
                _disposed = true;
                _powderDataService.DosingHeadDataReadWriteStateChanged -= OnDosingHeadDataReadWriteStateChanged;
                _liquidDataService.DosingHeadDataReadWriteStateChanged -= OnDosingHeadDataReadWriteStateChanged;
                _powderDataService.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandleDosingHeadConnectionStateChangedNotification);
                _liquidDataService.UnsubscribeFromDosingHeadConnectionStateChangedNotifications(HandleDosingHeadConnectionStateChangedNotification);
            }
        }
    }
}
