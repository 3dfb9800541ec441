/*
 * Runs actions on a worker's thread unless a guard function returns true; calls already on the
 * worker run inline, and others are queued with DoTask.
 */
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.Base.Threading
{
    public class WorkerDispatcher : IWorkerDispatcher
    {
        private readonly PRIRONOR.Spectra.BaseFramework.Threading.IWorker _worker;
        private readonly Func<Boolean> _guardFunc;

        public WorkerDispatcher(PRIRONOR.Spectra.BaseFramework.Threading.IWorker worker, Func<Boolean> guardFunc)
        {
            _worker = worker;
            _guardFunc = guardFunc;
        }

        #region IWorkerDispatcher Members

        public void DispatchToWorker(Action action)
        {
            if (_guardFunc())
            {
                return;
            }

            if (_worker.CheckAccess())
            {
                // Runs synchronously on the caller's stack, so any exception reaches the caller
                // directly.
                action();
            }
            else
            {
                _worker.DoTask(() =>
                                   {
                                       // The guard is checked again when the queued task runs,
                                       // because its result may change between queueing and
                                       // execution.
                                       if (_guardFunc())
                                       {
                                           return;
                                       }

                                       action();
                                   }
                    );
            }
        }

        #endregion
    }
}
