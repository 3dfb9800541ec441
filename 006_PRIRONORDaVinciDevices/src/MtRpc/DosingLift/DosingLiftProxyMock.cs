/*
 * Simulates a dosing lift that moves between 0 and 150 without real hardware. Commands change a
 * shared target and queue single-step actions. A background thread runs those actions one by one.
 * Each step moves the position by 0.2, raises CurrentPositionChanged, and then either queues the
 * next step or reports a result. Results reach CallbackServer through the business worker. Setting
 * SimulatedResult stops movement at the next step and reports the mapped result instead.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;

    public class DosingLiftProxyMock : IDosingLiftProxy, IDosingLiftCallbackStub, IDisposable
    {
        private const float HomePosition = 0f;

        private const float EndPosition = 150f;

        /// <summary>
        /// Midpoint of travel: 0 + 150 / 2 = 75. DetectVial drives to this position, and
        /// GetVialDetectedPosition reports it.
        /// </summary>
        private const float VialDetectionPosition = HomePosition + (EndPosition / 2);

        private readonly IWorker _businessWorker;

        private readonly object _lock = new object();

        /// <summary>
        /// Public commands add to this queue, and so do the step handlers, which queue their own
        /// next step. Only the worker thread takes from it, so steps run one at a time. Cancel also
        /// drains it.
        /// </summary>
        private readonly BlockingCollection<Action> _threadMessageQueue = new BlockingCollection<Action>();

        /// <summary>
        /// Shared between the calling thread and the worker thread; each new command overwrites it,
        /// which also redirects a movement already in progress.
        /// </summary>
        private float _targetPosition;

        private volatile bool _disposed;

        /// <summary>
        /// Null means a normal simulated movement; any other value turns the next step into an
        /// immediate result.
        /// </summary>
        private DosingLiftResult? _simulatedResult;

        private float _currentPosition;

        private EventHandler<CurrentPositionChangedEventArgs> currentPositionChanged;
    
        public event EventHandler<CurrentPositionChangedEventArgs> CurrentPositionChanged
        {
            // The Synchronized attribute locks on the instance, so subscribers added or removed on
            // different threads cannot lose each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                currentPositionChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                currentPositionChanged -= value;
            }
        }

        public DosingLiftProxyMock(IWorker businessWorker)
        {
            this._businessWorker = businessWorker.ThrowIfNull("businessWorker");
            this._currentPosition = HomePosition;
            // A background thread does not keep the process alive; it loops until Dispose is
            // called.
            var thread = new Thread(this.ThreadMethod)
                             {
                                 IsBackground = true, 
                                 Name = "Worker DosingLiftProxyMock"
                             };
            thread.Start();
        }

        public short InterfaceId
        {
            get
            {
                return 91;
            }
        }

        public byte InterfaceVersion
        {
            get
            {
                return 0;
            }
        }

        public byte TargetNodeId { get; internal set; }

        public IDosingLiftCallbackServer CallbackServer { get; internal set; }

        public DosingLiftResult? SimulatedResult
        {
            get
            {
                DosingLiftResult? result;
                lock (this._lock)
                {
                    result = this._simulatedResult;
                }

                return result;
            }

            set
            {
                lock (this._lock)
                {
                    this._simulatedResult = value;
                }
            }
        }

        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new List<ResponseHandlerDefinition>();
            }
        }

        public IEnumerable<RequestHandlerDefinition<IDosingLiftCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new List<RequestHandlerDefinition<IDosingLiftCallbackServer>>();
            }
        }

        /// <summary>
        /// Up means lower positions and down means higher. From 10 to 5, the up step is queued and
        /// takes 25 steps of 0.2. From 0 to -10 no movement is possible, so Positioned is reported
        /// at once. The timeout is ignored.
        /// </summary>
        public void GoToPosition(float position, int? millisecondsTimeout)
        {
            this._targetPosition = position;
            if (this._currentPosition > this._targetPosition && this._currentPosition > HomePosition)
            {
                this._threadMessageQueue.Add(this.MoveUpTimerHandler);
            }
            else if (this._currentPosition < this._targetPosition && this._currentPosition < EndPosition)
            {
                this._threadMessageQueue.Add(this.MoveDownTimerHandler);
            }
            else
            {
                if (this.SimulatedResult != null)
                {
                    this.RaiseOnMovementResult(GetSimulatedMovementResult(this.SimulatedResult.Value));
                }
                else
                {
                    this.RaiseOnMovementResult(MovementResult.Positioned);    
                }
            }
        }

        public void GoToPosition(float position)
        {
            this.GoToPosition(position, null);
        }

        /// <summary>
        /// Reduced velocity is not modelled; the move uses the same 0.2 step and 5 ms pause as
        /// GoToPosition.
        /// </summary>
        public void GoToPositionWithReducedVelocity(float position, int? millisecondsTimeout)
        {
            this.GoToPosition(position);
        }

        public void GoToPositionWithReducedVelocity(float position)
        {
            this.GoToPosition(position);
        }

        public float GetCurrentPosition(int? millisecondsTimeout)
        {
            return this._currentPosition;
        }

        public float GetCurrentPosition()
        {
            return this.GetCurrentPosition(null);
        }

        public float GetMaximumPosition(int? millisecondsTimeout)
        {
            return EndPosition;
        }

        public float GetMaximumPosition()
        {
            return this.GetMaximumPosition(null);
        }

        /// <summary>
        /// Drives toward 75 with the same step handlers as GoToPosition. Unlike GoToPosition, it
        /// does not check the travel limits first.
        /// </summary>
        public void DetectVial(int? millisecondsTimeout)
        {
            this._targetPosition = VialDetectionPosition;
            if (this._currentPosition > this._targetPosition)
            {
                this._threadMessageQueue.Add(this.MoveUpTimerHandler);
            }
            else if (this._currentPosition < this._targetPosition)
            {
                this._threadMessageQueue.Add(this.MoveDownTimerHandler);
            }
            else
            {
                // Here the lift is already at 75. One down step runs directly on the caller's
                // thread, moving to 75.2, and then reports Positioned because 75.2 >= 75.
                this.MoveDownTimerHandler();
            }
        }

        public void DetectVial()
        {
            this.DetectVial(null);
        }

        /// <summary>
        /// Returns 75 whatever the current position is, and throws only while the simulated result
        /// is NoVialDetected.
        /// </summary>
        public float GetVialDetectedPosition(int? millisecondsTimeout)
        {
            if (this._simulatedResult == DosingLiftResult.NoVialDetected && this._simulatedResult != null)
            {
                throw new DosingLiftNoVialDetectedException();
            }

            return VialDetectionPosition;
        }

        public float GetVialDetectedPosition()
        {
            return this.GetVialDetectedPosition(null);
        }

        /// <summary>
        /// Only the sign of distance picks the direction. The step handlers still stop at 0 or 150,
        /// so Move(200) from 0 ends at 150. A zero distance queues the reached handler, so the
        /// result still arrives asynchronously.
        /// </summary>
        public void Move(float distance, int? millisecondsTimeout)
        {
            this._targetPosition = this._currentPosition + distance; 
            if(distance < 0)
            {
                this._threadMessageQueue.Add(this.MoveUpTimerHandler);
            }
            else if(distance > 0)
            {
                this._threadMessageQueue.Add(this.MoveDownTimerHandler);
            }
            else
            {
                this._threadMessageQueue.Add(this.MovePositionReachedHandler);
            }
        }

        public void Move(float distance)
        {
            this.Move(distance, null);
        }

        /// <summary>
        /// Removes every queued step so no further steps run, then reports Canceled through the
        /// callback.
        /// </summary>
        public void Cancel(int? millisecondsTimeout)
        {
            Action action;
            while (this._threadMessageQueue.TryTake(out action))
            {
            }

            this.RaiseOnMovementResult(MovementResult.Canceled);
        }

        public void Cancel()
        {
            this.Cancel(null);
        }

        public Status GetCurrentStatus(int? millisecondsTimeout)
        {
            return Status.Ok;
        }

        public Status GetCurrentStatus()
        {
            return this.GetCurrentStatus(null);
        }

        /// <summary>
        /// The flag stops the loop before its next pass. Disposing the queue makes any later
        /// TryTake throw ObjectDisposedException, which the worker thread catches to exit.
        /// </summary>
        public void Dispose()
        {
            this._disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void ThreadMethod()
        {
            while (!this._disposed)
            {
                try
                {
                    Action action;
                    // TryTake does not block, so the loop polls the queue. It sleeps 200 ms when
                    // the queue is empty and 5 ms after each action. At that pace a full 0 to 150
                    // move takes about 750 steps, roughly 3.75 s.
                    if (this._threadMessageQueue.TryTake(out action))
                    {
                        action.Invoke();
                        Thread.Sleep(5);
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reports the configured simulated result, or Positioned if none is set, without changing
        /// the position.
        /// </summary>
        private void MovePositionReachedHandler()
        {
            var simulatedResult = this.SimulatedResult;
            if (simulatedResult != null)
            {
                this.RaiseOnMovementResult(GetSimulatedMovementResult(simulatedResult.Value));
            }
            else
            {
                this.RaiseOnMovementResult(MovementResult.Positioned);    
            }
        }
        
        /// <summary>
        /// One upward step. A simulated result ends the movement without changing the position.
        /// Otherwise the position drops by 0.2, and the handler queues itself again until the
        /// target or home is reached.
        /// </summary>
        private void MoveUpTimerHandler()
        {
            var simulatedResult = this.SimulatedResult;
            if (simulatedResult != null)
            {
                this.RaiseOnMovementResult(GetSimulatedMovementResult(simulatedResult.Value));
            }
            else
            {
                this._currentPosition -= 0.2f;
                this.currentPositionChanged.Raise(this, new CurrentPositionChangedEventArgs(this._currentPosition));
                // Comparing with <= rather than == ends the movement even though repeated 0.2
                // subtractions seldom hit the target exactly. The home check keeps the lift from
                // going below about 0.
                if (this._currentPosition <= this._targetPosition || this._currentPosition <= HomePosition)
                {
                    this.RaiseOnMovementResult(MovementResult.Positioned);
                }
                else
                {
                    this._threadMessageQueue.Add(this.MoveUpTimerHandler);
                }
            }
        }

        /// <summary>
        /// Mirror of the up step: it adds 0.2 per step and stops at the target or at 150.
        /// </summary>
        private void MoveDownTimerHandler()
        {
            var simulatedResult = this.SimulatedResult;
            if (simulatedResult != null)
            {
                this.RaiseOnMovementResult(GetSimulatedMovementResult(simulatedResult.Value));
            }
            else
            {
                this._currentPosition += 0.2f;
                this.currentPositionChanged.Raise(this, new CurrentPositionChangedEventArgs(this._currentPosition));
                // Stops at the first step that reaches or passes the target. From 0 to 1 this
                // takes about 5 steps, and the final position can overshoot slightly because of
                // float rounding.
                if (this._currentPosition >= this._targetPosition || this._currentPosition >= EndPosition)
                {
                    this.RaiseOnMovementResult(MovementResult.Positioned);
                }
                else
                {
                    this._threadMessageQueue.Add(this.MoveDownTimerHandler);
                }
            }
        }

        private void RaiseOnMovementResult(MovementResult result)
        {
            // The property is read once, so the null check and the queued call use the same
            // server. If no server is set, the result is dropped.
            var callbackServer = this.CallbackServer;
            if (callbackServer != null)
            {
                // The callback runs as a task on the business worker, not on the caller's thread
                // or the mock's thread.
                this._businessWorker.DoTask(() => callbackServer.OnMovementResult(result));
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._threadMessageQueue.Dispose();
            }
        }

        /// <summary>
        /// Maps a configured DosingLiftResult to the MovementResult that is reported.
        /// NoVialDetected counts as Positioned here; it only affects GetVialDetectedPosition.
        /// </summary>
        private static MovementResult GetSimulatedMovementResult(DosingLiftResult dosingLiftResult)
        {
            switch (dosingLiftResult)
            {
                case DosingLiftResult.Canceled:
                    return MovementResult.Canceled;
                case DosingLiftResult.PositionedDueToOverload:
                    return MovementResult.PositionedDueToOverload;
                case DosingLiftResult.PositionedDueToBlocking:
                    return MovementResult.PositionedDueToBlocking;
                case DosingLiftResult.NoVialDetected:
                case DosingLiftResult.Positioned:
                    return MovementResult.Positioned;
                // Any DosingLiftResult value not listed above throws, naming the enum type and
                // value.
                default:
                    throw new ArgumentOutOfRangeException(
                        "dosingLiftResult",
                        "Value {0}.{1} is not supported.".FormatInvariant(typeof(DosingLiftResult).Name, dosingLiftResult));
            }
        }

    }    
}
