/*
 * Declares a named worker that accepts actions, reports its queue length, raises events for
 * unhandled exceptions, and checks caller access.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Threading
{
    public interface IWorker
    {
        void DoTask(Action task);

        string Name { get; }

        int TaskQueueSize { get; }

        event EventHandler<WorkerUnhandledExceptionEventArgs> TaskUnhandledException;

        event EventHandler<WorkerUnhandledExceptionEventArgs> ThreadExitUnhandledException;

        bool CheckAccess();
    }
}
