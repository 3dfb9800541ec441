namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    using System;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using Stateless;

    /// <summary>
    /// A state machine whose triggers are fired one after the other on a worker. A trigger queued
    /// with discardPendingTriggers set drops the triggers queued before it that have not fired yet.
    /// </summary>
    public class WorkerStateMachine<TState, TTrigger> : StateMachine<TState, TTrigger>, IDisposable
    {
        private readonly IWorker _worker;
        private int _generation;
        private volatile bool _disposed;

        public WorkerStateMachine(IWorker worker, Func<TState> stateAccessor, Action<TState> stateMutator)
            : base(stateAccessor, stateMutator)
        {
            _worker = worker.ThrowIfNull("worker");
        }

        public void QueueTrigger(TTrigger trigger)
        {
            QueueTrigger(trigger, false);
        }

        public void QueueTrigger(TTrigger trigger, bool discardPendingTriggers)
        {
            var generation = discardPendingTriggers ? Interlocked.Increment(ref _generation) : Volatile.Read(ref _generation);
            Enqueue(generation, () => Fire(trigger));
        }

        public void QueueTrigger<TArg0>(TriggerWithParameters<TArg0> trigger, TArg0 arg0)
        {
            Enqueue(Volatile.Read(ref _generation), () => Fire(trigger, arg0));
        }

        public void Dispose()
        {
            _disposed = true;
        }

        private void Enqueue(int generation, Action fire)
        {
            _worker.DoTask(() =>
            {
                if (_disposed || generation != Volatile.Read(ref _generation))
                {
                    return;
                }

                fire();
            });
        }
    }
}
