using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines a queue of actions that are to be executed in the UI thread, if possible
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "The suffix is appropriate for this interface")]
    public interface IUiJobQueue : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Adds a new job to the queue
        /// </summary>
        /// <param name="job">The job to enqueue</param>
        void Enqueue(IUiJob job);

        /// <summary>
        /// Removes the specified job from the queue
        /// </summary>
        /// <param name="job">The job to remove</param>
        /// <returns>True, if the removal was successful, otherwise false</returns>
        bool Dequeue(IUiJob job);

        /// <summary>
        /// Removes the specified job from the queue and executes it
        /// </summary>
        /// <param name="job">The job to remove</param>
        /// <param name="cancelExecution">Determines wether the executed job should be canceled after execution</param>
        /// <returns>True if the removal and execution was successful, otherwise false</returns>
        bool Dequeue(IUiJob job, bool cancelExecution);

        /// <summary>
        /// Returns if the next job can be executed. 
        /// </summary>
        /// <remarks>WARNING: There might be a job to execute, but execution is currently blocked.</remarks>
        bool CanExecute();

        /// <summary>
        /// Gets the currently executing job
        /// </summary>
        IUiJob ExecutingJob { get; }
    }
}
