using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents an action that needs to be executed in the UI thread
    /// </summary>
    public interface IUiJob
    {
        /// <summary>
        /// Occurs when the action has finished
        /// </summary>
        event EventHandler<JobFinishedEventArgs> Finished;

        /// <summary>
        /// Executes the action
        /// </summary>
        void Execute();

        /// <summary>
        /// Returns if the action can be executed, for example through a dequeue operation
        /// </summary>
        bool CanExecute();

        /// <summary>
        /// Cancels a running action or removes it from a queue
        /// </summary>
        void Cancel();

        /// <summary>
        /// Called when execution has been postponed until other actions have been executed
        /// </summary>
        void PostponedExecution();
    }
}
