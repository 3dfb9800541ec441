/*
 * Extends a worker with running a value-returning task under a timeout.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Threading
{
    public interface ISyncWorker : IWorker
    {
        T DoSyncTask<T>(Func<T> task, int timeout);
    }
}
