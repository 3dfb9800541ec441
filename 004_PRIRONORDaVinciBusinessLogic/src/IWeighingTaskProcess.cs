using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Controls an executing task process;
    /// </summary>
    internal interface IWeighingTaskProcess : System.IDisposable
    {
        /// <summary>
        /// Fires after progress has been changed;
        /// </summary>
        event System.EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Fires if the state has changed;
        /// </summary>
        event System.EventHandler<System.EventArgs> StateChanged;

        /// <summary>
        /// Gets the state of the process;
        /// </summary>
        WeighingTaskProcessState State { get; }

        /// <summary>
        /// Gets the error state of the process;
        /// </summary>
        WeighingTaskProcessErrorState ErrorState { get; }

        /// <summary>
        /// Gets the current tare error state of the process, if available;
        /// </summary>
        System.Nullable<WeighingTaskProcessTareError> TareError { get; }

        /// <summary>
        /// Gets total number of steps inside the process;
        /// </summary>
        int TotalSteps { get; }

        /// <summary>
        /// Checks if the starting precondition for the process are fulfilled;
        /// </summary>
        /// <returns>
        /// <c>True</c> if the starting precondition for the process are fulfilled,
        /// <c>False</c> if not;
        /// </returns>
        bool IsStartingPreconditionFulfilled();

        /// <summary>
        /// Starts process execution;
        /// </summary>
        void Start();

        /// <summary>
        /// Pauses process execution;
        /// </summary>
        void Pause();

        /// <summary>
        /// Resumes process execution;
        /// </summary>
        void Resume();

        /// <summary>
        /// Stops process execution in a safe way;
        /// </summary>
        void Stop();

        /// <summary>
        /// Cancels process execution;
        /// </summary>
        void Cancel();

        /// <summary>
        /// Handles a situation, where measuring is no longer allowed
        /// or task should enter in completion state;
        /// </summary>
        void HandleMeasuringNotAllowedOrTaskEntersInCompletionState();
    }
}
