/*
 * Runs a list of dosing jobs: StartExecuting takes the jobs and StopExecuting ends the run. The
 * Confirm methods report vial and dosing head handling, and the events announce execution events
 * and changes of IsProcessRunning.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    using System;
    using System.Collections.Generic;

    public interface IDosingJobListExecutor : IDisposable
    {
        event EventHandler<DosingJobListExecutionEventArgs> DosingJobListExecutionEvent;

        event EventHandler ProcessStateChanged;

        bool IsProcessRunning { get; }

        void StartExecuting(IEnumerable<IDosingJob> dosingJobList);

        void StopExecuting();

        void ConfirmVialPlaced(string vialName);

        void ConfirmVialRemoved();

        void ConfirmDosingHeadPlaced();

        void ConfirmDosingHeadRemoved();
    }
}
