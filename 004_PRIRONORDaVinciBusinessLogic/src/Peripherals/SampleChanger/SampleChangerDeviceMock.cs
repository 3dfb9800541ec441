/*
 * Simulates a sample changer with 31 vial positions in memory, and drives a dead-load mock so that
 * a weighing reader sees 0 or 1 depending on whether the vial reached is occupied. Move requests
 * are queued on an IWorker. Each move checks the device status, resets the dead load to 0, steps
 * the position with sleeps of the simulated move time, then reports through the async callback and
 * the SampleChangerMoveFinished event. Cancel requests and forced results set from other threads
 * are read between steps under the shared _lock, which also guards position, status, adjustment
 * distance and occupancy. Initialize or SetSimulatedSampleChangerStatus has to bring the status to
 * Ready first, since any other status makes moves fault and getters throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IWorker = PRIRONOR.Spectra.BaseFramework.Threading.IWorker;
using SingleThreadedWorker = PRIRONOR.Spectra.BaseFramework.Threading.SingleThreadedWorker;
using ParameterHelper = PRIRONOR.Spectra.BaseFramework.ParameterHelper;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Base.Threading;
using System.Threading;
using IDeadLoadMock = PRIRONOR.DaVinci.Devices.Loadcell.Mocks.IDeadLoadMock;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger
{
    /// <summary>
    /// Besides ISampleChangerDevice, the public setters SetSimulatedSampleChangerStatus,
    /// SimulatedMoveResult, AreAllPositionsOccupied and OccupiedPositions let tests shape how the
    /// simulated device answers.
    /// </summary>
    public class SampleChangerDeviceMock : ISampleChangerDevice, IDisposable
    {
        #region constants and types

        /// <summary>
        /// Inclusive upper bound accepted by UpdateAdjustmentDistance; the lower bound there is 20.
        /// </summary>
        private const int MaxSampleChangerAdjustmentDistance = 65535;
        /// <summary>
        /// Relative moves keep positions within 0 to 30, wrapping around at this count in
        /// CalculatePosition.
        /// </summary>
        private const int PositionCount = 31;

        /// <summary>
        /// A pending request is held in _cancelRequest, where null means no request is pending.
        /// </summary>
        private enum CancelRequest
        {
            /// <summary>
            /// Ends the move with Canceled after one further simulated move time, leaving the vial
            /// status Found.
            /// </summary>
            CancelAndPosition,
            /// <summary>
            /// Ends the move with Canceled at once and leaves the vial status Moving.
            /// </summary>
            CancelAndStay
        }

        #endregion

        #region events

        /// <summary>
        /// Raised only by Initialize, after its callback, carrying the status as it stands then.
        /// </summary>
        public event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;

        /// <summary>
        /// Raised by CompleteMove after the callback, so moves that fault on the status check do
        /// not raise it.
        /// </summary>
        public event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveFinished;
        
        /// <summary>
        /// Raised whenever position or vial status actually changes, while _lock is still held.
        /// </summary>
        public event EventHandler<PositionAndStatusChangedEventArgs> PositionAndStatusChanged;

        /// <summary>
        /// Raised only when SetLightBarrierHomePosDistance stores a value different from the
        /// current one.
        /// </summary>
        public event EventHandler<AdjustmentDistanceChangedEventArgs> AdjustmentDistanceChanged;

        #endregion

        #region fields

        /// <summary>
        /// Guards the mutable state below. Monitor locks are reentrant, so helpers that lock may be
        /// called from inside a locked block.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Live list handed out by OccupiedPositions; its contents decide whether a finished move
        /// loads the dead-load mock.
        /// </summary>
        private readonly IList<int> _occupiedPositions = new List<int>();
        private readonly TimeSpan _simulatedMoveTime;
        /// <summary>
        /// True only when the constructor created the worker; then Initialize starts it and Dispose
        /// disposes it.
        /// </summary>
        private readonly bool _manageWorkerLifecycle;
        private readonly IDeadLoadMock _deadLoadMock;
        private readonly IWorker _worker;

        /// <summary>
        /// Starts at 0. Relative moves keep it within 0 to 30, while MoveToVialPosition stores its
        /// argument as given.
        /// </summary>
        private byte _currentPosition;
        private SampleChangerStatus _currentSampleChangerStatus;
        private SampleChangerVialPositionStatus _currentVialPositionStatus;
        /// <summary>
        /// Set from any thread and cleared by the next GetCanceledOrForcedMoveResult call, so a
        /// request made while no move runs cancels the next move.
        /// </summary>
        private CancelRequest? _cancelRequest;
        private int _currentAdjustmentDistance;
        private bool _areAllPositionsOccupied;
        /// <summary>
        /// When set to anything but Success, every following move ends with this result until it is
        /// reset.
        /// </summary>
        private SampleChangerMoveResult? _simulatedMoveResult;
        private bool _simulateLongInitializationDuration;

        private bool _isDisposed;

        #endregion

        #region constructors

        /// <summary>
        /// Creates and owns a named single-threaded worker, with a simulated move time of 300 ms.
        /// </summary>
        public SampleChangerDeviceMock(IDeadLoadMock deadLoadMock)
            : this(new SingleThreadedWorker(typeof(SampleChangerDeviceMock).Name), TimeSpan.FromMilliseconds(300), true, deadLoadMock)
        {
        }

        /// <summary>
        /// Uses a worker supplied by the caller, which this instance never starts or disposes.
        /// </summary>
        public SampleChangerDeviceMock(IWorker worker, TimeSpan simulatedMoveTime, IDeadLoadMock deadLoadMock)
            : this(worker, simulatedMoveTime, false, deadLoadMock)
        {
        }

        private SampleChangerDeviceMock(IWorker worker, TimeSpan simulatedMoveTime, bool manageWorkerLifecycle, IDeadLoadMock deadLoadMock)
        {
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _simulatedMoveTime = simulatedMoveTime;
            _manageWorkerLifecycle = manageWorkerLifecycle;
            _deadLoadMock = ParameterHelper.ThrowIfNull(deadLoadMock, "deadLoadMock");
            // Default distance, inside the 20 to 65535 range that UpdateAdjustmentDistance
            // enforces.
            _currentAdjustmentDistance = 60;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Runs the initialization on the calling thread. When long initialization is simulated, it
        /// runs instead on the worker after 25 s, and this method returns before the callback runs.
        /// </summary>
        public void Initialize(AsyncCallback<SampleChangerInitializeResult> onInitializeFinished)
        {
            // The cast holds because this flag is true only when the first constructor created a
            // SingleThreadedWorker.
            if (_manageWorkerLifecycle)
            {
                ((SingleThreadedWorker)_worker).Start();
            }

            // On sample changer controller really started/simulated boot and initialization.
            Action initialize = () =>
                {
                    SampleChangerInitializeResult result;

                    // NotInitialized and Ready both end as Ready with Success. Error stays Error
                    // and reports Error. Any other status is left unchanged and reports Success.
                    switch (_currentSampleChangerStatus)
                    {
                        case SampleChangerStatus.NotInitialized:
                        case SampleChangerStatus.Ready:
                            SetInitialDeadLoad();
                            _currentSampleChangerStatus = SampleChangerStatus.Ready;
                            result = SampleChangerInitializeResult.Success;
                            break;
                        case SampleChangerStatus.Error:
                            result = SampleChangerInitializeResult.Error;
                            break;
                        default:
                            result = SampleChangerInitializeResult.Success;
                            break;
                    }

                    // The callback is notified before SampleChangerStatusUpdated is raised.
                    AsyncResult<SampleChangerInitializeResult>.NotifyCompleted(onInitializeFinished, result);
                    SampleChangerStatusUpdated.Raise(this, new SampleChangerStatusEventArgs(_currentSampleChangerStatus));
                };

            if (_simulateLongInitializationDuration)
            {
                // Initialization takes up to 25s. Simulate this by sleeping on the device worker.
                // This might be long enough to run into a read/write timeout.
                this._worker.DoTask(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(25));
                    initialize();
                });
            }
            else
            {
                initialize();
            }
        }

        /// <summary>
        /// Returns at once. The move runs on the worker and reports through the callback, or faults
        /// the callback with the status exception when the status is not Ready.
        /// </summary>
        public void MoveToVialPosition(int position, AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished)
        {
            _worker.DoTask(() => this.PerformMoveToVialPosition(position, onMoveToVialFinished));
        }

        /// <summary>
        /// Steps by +1 numberOfPositions times on the worker; see PerformMoveCounterclockwise for
        /// the loop.
        /// </summary>
        public void MoveCounterclockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            _worker.DoTask(() => this.PerformMoveCounterclockwise(numberOfPositions, onMoveFinished));
        }

        public void MoveClockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            _worker.DoTask(() => this.PerformMoveClockwise(numberOfPositions, onMoveFinished));
        }

        /// <summary>
        /// Only records the request. A running move notices it at its next check; if no move is
        /// running, the next move is canceled.
        /// </summary>
        public void CancelAndStay()
        {
            ThreadSafeCancelRequest = CancelRequest.CancelAndStay;
        }

        public void CancelAndPosition()
        {
            ThreadSafeCancelRequest = CancelRequest.CancelAndPosition;
        }

        /// <summary>
        /// Throws the status exception unless the status is Ready, and
        /// SampleChangerInvalidParamException for values outside 20 to 65535.
        /// </summary>
        public void SetLightBarrierHomePosDistance(int distanceInSteps)
        {
            lock (this._lock)
            {
                EnsureNoCurrentSampleChangerStatusException();
                this.UpdateAdjustmentDistance(distanceInSteps);
            }
        }

        public int GetLightBarrierHomePosDistance()
        {
            lock (this._lock)
            {
                EnsureNoCurrentSampleChangerStatusException();
                return this._currentAdjustmentDistance;
            }
        }

        /// <summary>
        /// Throws the NotInitialized or InitializationError exception unless the status is Ready.
        /// </summary>
        public SampleChangerPositionAndStatus GetCurrentPosition()
        {
            lock (this._lock)
            {
                EnsureNoCurrentSampleChangerStatusException();
                return new SampleChangerPositionAndStatus(_currentPosition, _currentVialPositionStatus);
            }
        }

        public SampleChangerStatus Status
        {
            get
            {
                lock (this._lock)
                {
                    return this._currentSampleChangerStatus;
                }
            }
        }

        /// <summary>
        /// Test hook that changes the status without raising SampleChangerStatusUpdated.
        /// </summary>
        public void SetSimulatedSampleChangerStatus(SampleChangerStatus status)
        {
            lock (this._lock)
            {
                this._currentSampleChangerStatus = status;
            }
        }

        /// <summary>
        /// Takes effect on the next Initialize call.
        /// </summary>
        public void SetSimulatedLongInitializationDuration(bool simulateLongInitializationDuration)
        {
            lock (this._lock)
            {
                this._simulateLongInitializationDuration = simulateLongInitializationDuration;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Notifies the callback first and then raises the event, both on the worker thread.
        /// </summary>
        private void CompleteMove(AsyncCallback<SampleChangerMoveResult> onMoveFinished, SampleChangerMoveResult result)
        {
            AsyncResult<SampleChangerMoveResult>.NotifyCompleted(onMoveFinished, result);
            this.SampleChangerMoveFinished.Raise(this, new SampleChangerMoveEventArgs(result));
        }

        /// <summary>
        /// Returns true after faulting the callback when the status is not Ready; no
        /// SampleChangerMoveFinished event is raised in that case.
        /// </summary>
        private bool CompleteMoveDueToSampleChangerStatusException(AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            Exception ex = this.GetCurrentSampleChangerStatusException();

            if (ex == null)
            {
                return false;
            }

            AsyncResult<SampleChangerMoveResult>.NotifyFaulted(onMoveFinished, ex);
            return true;
        }

        /// <summary>
        /// Used by the synchronous getters and setters, which throw on the caller's thread instead
        /// of faulting a callback.
        /// </summary>
        private void EnsureNoCurrentSampleChangerStatusException()
        {
            Exception ex = GetCurrentSampleChangerStatusException();

            if (ex != null)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Each access takes the lock separately, so the read and the clear in
        /// GetCanceledOrForcedMoveResult are two separate locked steps.
        /// </summary>
        private CancelRequest? ThreadSafeCancelRequest
        {
            get
            {
                lock (this._lock)
                {
                    return this._cancelRequest;
                }
            }
            set
            {
                lock (this._lock)
                {
                    this._cancelRequest = value;
                }
            }
        }

        /// <summary>
        /// When true, every position counts as occupied, whatever OccupiedPositions holds.
        /// </summary>
        public bool AreAllPositionsOccupied
        {
            get
            {
                lock (this._lock)
                {
                    return this._areAllPositionsOccupied;
                }
            }
            set
            {
                lock (this._lock)
                {
                    this._areAllPositionsOccupied = value;
                }
            }
        }

        /// <summary>
        /// The lock covers only fetching the reference; callers add or remove entries on the shared
        /// list directly.
        /// </summary>
        public IList<int> OccupiedPositions
        {
            get
            {
                lock (this._lock)
                {
                    return this._occupiedPositions;
                }
            }
        }

        /// <summary>
        /// Null or Success lets moves run normally; any other value forces that result.
        /// </summary>
        public SampleChangerMoveResult? SimulatedMoveResult
        {
            get
            {
                lock (this._lock)
                {
                    return this._simulatedMoveResult;
                }
            }
            set
            {
                lock (this._lock)
                {
                    this._simulatedMoveResult = value;
                }
            }
        }

        /// <summary>
        /// Adds the offset to the current position modulo 31 and folds negatives back into range.
        /// For example, position 0 with offset -1 gives -1 % 31 = -1, then 31 + (-1) = 30; position
        /// 30 with offset +1 gives 31 % 31 = 0.
        /// </summary>
        private byte CalculatePosition(int positionOffset)
        {
            int nextPosition = checked(this._currentPosition + positionOffset) % PositionCount;

            if (nextPosition < 0)
            {
                nextPosition = checked(PositionCount + nextPosition);
            }

            return checked((byte)nextPosition);
        }

        /// <summary>
        /// Raises PositionAndStatusChanged only on a real change, and does so while holding _lock,
        /// so other threads calling locked members wait until the handlers return.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Not for inherited types.")]
        private void UpdateCurrentPositionAndStatus(byte? position, SampleChangerVialPositionStatus status)
        {
            lock (this._lock)
            {
                // A null position keeps the current one, which lets callers change only the vial
                // status.
                byte newPosition = position ?? _currentPosition;
                if (newPosition != _currentPosition || status != _currentVialPositionStatus)
                {
                    _currentPosition = newPosition;
                    _currentVialPositionStatus = status;
                    OnPositionAndStatusChanged(new PositionAndStatusChangedEventArgs(new SampleChangerPositionAndStatus(
                       _currentPosition, _currentVialPositionStatus)));
                }
            }
        }

        /// <summary>
        /// Callers hold _lock. Both bounds are inclusive: 20 and 65535 are accepted, while 19 and
        /// 65536 throw.
        /// </summary>
        private void UpdateAdjustmentDistance(int distance)
        {
            if (distance < 20 || distance > MaxSampleChangerAdjustmentDistance)
            {
                throw new DaVinci.Devices.MtRpc.SampleChanger.SampleChangerInvalidParamException();
            }

            if (distance != this._currentAdjustmentDistance)
            {
                this._currentAdjustmentDistance = distance;
                OnAdjustmentDistanceChanged(new AdjustmentDistanceChangedEventArgs(distance));
            }
        }

        /// <summary>
        /// Loops from numberOfPositions down to 0. Each round above 0 steps by +1 and yields null,
        /// and the round at 0 reports Found and Success. For 2 starting at 5, the position goes
        /// 5→6→7, then Success at 7. A negative count skips the loop, so neither the callback nor
        /// the event is invoked.
        /// </summary>
        private void PerformMoveCounterclockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            if (this.CompleteMoveDueToSampleChangerStatusException(onMoveFinished))
            {
                return;
            }

            // The dead load reads 0 during the move; UpdateDeadLoad raises it to 1 only on success
            // at an occupied position.
            SetInitialDeadLoad();

            for (int rounds = numberOfPositions; rounds >= 0; rounds = checked(rounds - 1))
            {
                int offset = rounds == 0 ? 0 : 1;

                SampleChangerMoveResult? moveResult = this.SimulateMoveByOffset(offset);
                // Intermediate rounds return null, so the dead load changes only on the final
                // result.
                this.UpdateDeadLoad(moveResult);

                if (moveResult != null)
                {
                    this.CompleteMove(onMoveFinished, moveResult.Value);
                    return;
                }
            }
        }

        /// <summary>
        /// Same loop as the counterclockwise move, but each step is -1, so one step from 0 lands on
        /// 30.
        /// </summary>
        private void PerformMoveClockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            if (this.CompleteMoveDueToSampleChangerStatusException(onMoveFinished))
            {
                return;
            }

            SetInitialDeadLoad();

            for (int rounds = numberOfPositions; rounds >= 0; rounds = checked(rounds - 1))
            {
                int offset = rounds == 0 ? 0 : -1;

                SampleChangerMoveResult? moveResult = this.SimulateMoveByOffset(offset);
                this.UpdateDeadLoad(moveResult);

                if (moveResult != null)
                {
                    this.CompleteMove(onMoveFinished, moveResult.Value);
                    return;
                }
            }
        }

        /// <summary>
        /// Jumps straight to the target after one simulated move time, checking for cancel or
        /// forced results both before and after the sleep.
        /// </summary>
        private void PerformMoveToVialPosition(int position, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            if (this.CompleteMoveDueToSampleChangerStatusException(onMoveFinished))
            {
                return;
            }

            SetInitialDeadLoad();

            // A cancel already pending before the move starts ends it without sleeping.
            SampleChangerMoveResult? result = this.GetCanceledOrForcedMoveResult();
            if (result == null)
            {
                UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Moving);
                // Sleeps outside the lock, so cancel requests and the locked getters stay callable
                // during the move.
                Thread.Sleep(checked((int)_simulatedMoveTime.TotalMilliseconds));

                lock (this._lock)
                {
                    // Check whether a cancel request was received in the meantime. If so, leave the move
                    // function although its simulated move is finished.
                    result = this.GetCanceledOrForcedMoveResult();
                    if (result == null)
                    {
                        result = SampleChangerMoveResult.Success;
                        // The recheck and the position update share one lock block, so a cancel
                        // cannot arrive between them. The checked cast throws OverflowException
                        // for values outside 0 to 255, and no comparison with PositionCount is
                        // made.
                        UpdateCurrentPositionAndStatus(checked((byte)position), SampleChangerVialPositionStatus.Found);
                    }
                }
            }

            // On Canceled or forced results the position is unchanged and the dead load stays 0.
            this.UpdateDeadLoad(result);
            this.CompleteMove(onMoveFinished, result.Value);
        }

        /// <summary>
        /// Only a non-null Success at an occupied position sets the dead load to 1; any other
        /// result leaves the 0 written at the move start.
        /// </summary>
        private void UpdateDeadLoad(SampleChangerMoveResult? moveResult)
        {
            if (moveResult != null
                && moveResult == SampleChangerMoveResult.Success
                && IsCurrentPositionOccupied())
            {
                this._deadLoadMock.DeadLoad = new Devices.Loadcell.Generated.SignalProcessingSample()
                {
                    Value = NumberHelper.ToString(1m),
                    Stable = true,
                    Status = Devices.MtRpc.Weighing.WeightStatus.Normal
                };
            }
        }

        /// <summary>
        /// AreAllPositionsOccupied takes precedence. Otherwise an empty list means unoccupied, and
        /// a non-empty list decides by whether it contains the current position.
        /// </summary>
        private bool IsCurrentPositionOccupied()
        {
            if (this.AreAllPositionsOccupied)
            {
                return true;
            }

            if (!this.OccupiedPositions.Any())
            {
                return false;
            }

            bool isOccupied = this.OccupiedPositions.Contains((int)this._currentPosition);

            return isOccupied;
        }

        /// <summary>
        /// Writes a stable, normal reading of 0 to the dead-load mock; it is called at each move
        /// start and on a successful initialization.
        /// </summary>
        private void SetInitialDeadLoad()
        {
            this._deadLoadMock.DeadLoad = new Devices.Loadcell.Generated.SignalProcessingSample()
            {
                Value = NumberHelper.ToString(0m),
                Stable = true,
                Status = Devices.MtRpc.Weighing.WeightStatus.Normal
            };
        }

        /// <summary>
        /// Returns a result to end the move, or null to continue. A cancel or forced result comes
        /// first; offset 0 reports Success without moving; a non-zero offset steps once and returns
        /// null.
        /// </summary>
        private SampleChangerMoveResult? SimulateMoveByOffset(int offset)
        {
            SampleChangerMoveResult? result = this.GetCanceledOrForcedMoveResult();
            if (result != null)
            {
                return result;
            }

            byte target;

            if (offset == 0)
            {
                UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Found);
                return SampleChangerMoveResult.Success;
            }

            // Start simulated move. 
            UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Moving);
            Thread.Sleep(checked((int)_simulatedMoveTime.TotalMilliseconds));

            // Computing and storing the target under one lock keeps the read and the write of
            // _currentPosition together, with respect to concurrent GetCurrentPosition calls.
            lock (this._lock)
            {
                target = CalculatePosition(offset);

                UpdateCurrentPositionAndStatus(target, SampleChangerVialPositionStatus.Found);
                // Null tells the caller's loop to run another round.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Forced results take precedence over cancel requests and are not cleared. A pending
        /// cancel is cleared once read, and null is returned when the move may proceed.
        /// </summary>
        private SampleChangerMoveResult? GetCanceledOrForcedMoveResult()
        {
            // A forced Success counts as no forcing here.
            SampleChangerMoveResult? moveResult = this.SimulatedMoveResult;
            if (moveResult != null && moveResult != SampleChangerMoveResult.Success)
            {
                this.UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Moving);
                return moveResult.Value;
            }

            CancelRequest? cancelRequest = this.ThreadSafeCancelRequest;
            this.ThreadSafeCancelRequest = null;

            if (cancelRequest == CancelRequest.CancelAndStay)
            {
                // Leave position sensor in 'cannot find vial' mode.
                this.UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Moving);
                return SampleChangerMoveResult.Canceled;
            }

            if (cancelRequest == CancelRequest.CancelAndPosition)
            {
                // Position sensor reports 'vial found' (pseudo movement).
                this.UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Moving);
                Thread.Sleep(checked((int)_simulatedMoveTime.TotalMilliseconds));
                this.UpdateCurrentPositionAndStatus(null, SampleChangerVialPositionStatus.Found);
                return SampleChangerMoveResult.Canceled;
            }

            return null;
        }

        /// <summary>
        /// Ready yields null, and NotInitialized and Error yield exceptions to throw or to fault a
        /// callback with. Any other status throws NotSupportedException right here, which also
        /// escapes from move tasks running on the worker.
        /// </summary>
        private Exception GetCurrentSampleChangerStatusException()
        {
            switch (this._currentSampleChangerStatus)
            {
                case SampleChangerStatus.NotInitialized:
                    return new DaVinci.Devices.MtRpc.SampleChanger.SampleChangerNotInitializedException();
                case SampleChangerStatus.Error:
                    return new DaVinci.Devices.MtRpc.SampleChanger.SampleChangerInitializationErrorException();
                case SampleChangerStatus.Ready:
                    return null;
            }

            throw new NotSupportedException("Value {0}.{1} is not yet supported.".FormatInvariant(
                typeof(SampleChangerStatus).Name, this._currentSampleChangerStatus));
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Not for inherited types.")]
        protected virtual void OnPositionAndStatusChanged(PositionAndStatusChangedEventArgs e)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from turning it null
            // between the check and the call.
            EventHandler<PositionAndStatusChangedEventArgs> handler = this.PositionAndStatusChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Not for inherited types.")]
        protected virtual void OnAdjustmentDistanceChanged(AdjustmentDistanceChangedEventArgs e)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from turning it null
            // between the check and the call.
            EventHandler<AdjustmentDistanceChangedEventArgs> handler = this.AdjustmentDistanceChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the worker only when this instance created it; any call after the first does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this._isDisposed)
            {
                if (this._manageWorkerLifecycle)
                {
                    ((IDisposable)this._worker).Dispose();
                }

                this._isDisposed = true;
            }
        }

        #endregion
    }
}
