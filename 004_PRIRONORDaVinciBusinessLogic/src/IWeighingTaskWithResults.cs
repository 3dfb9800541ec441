using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents a weighing task that contains item templates and/or weighing items that may contain results;
    /// </summary>
    public interface IWeighingTaskWithResults : IWeighingTask, System.IDisposable, IWeighingResultAdder
    {
        /// <summary>
        /// Gets a value indicating whether the balance signals that the measured weight was below the min weigh.
        /// </summary>
        /// <remarks>
        /// If the balance doesn't support this feature, the method returns null.
        /// </remarks>
        System.Nullable<bool> BelowMinWeigh { get; }

        /// <summary>
        /// Gets a value indicating whether the measured weight was measured by Gravimetric Process Control.
        /// </summary>
        /// <remarks>
        /// If the balance doesn't support this feature, the method returns null.
        /// </remarks>
        System.Nullable<bool> GwpApproved { get; }


        /// <summary>
        /// Gets a value indicating whether the add result process is running.
        /// </summary>
        bool IsAddResultRunning { get; }

        /// <summary>
        /// Fires after <see cref="IsAddResultRunning"/> has changed.
        /// </summary>
        event EventHandler<StateChangedEventArgs<bool>> AddResultRunningChanged;

        /// <summary>
        /// Fires after a tare start command could not be executed successfully.
        /// </summary>
        event EventHandler TareStartFailed;

        /// <summary>
        /// Fires after a automatic weighing result item triggered by the automatic result trigger has been received;
        /// </summary>
        event EventHandler<WeighingResultAddedEventArgs> AutomaticResultReceived;

        /// <summary>
        /// Gets units which can be used to set the target weight inside a weighing result item and the state for stopping the production.
        /// </summary>
        /// <remarks>A list of all units which can target weight unit for items measurement.</remarks>
        IEnumerable<WeightUnit> AvailableTargetUnits { get; }

        /// <summary>
        /// Gets the plausibility checker for this task.
        /// </summary>
        IAutomaticFeederPlausibilityChecker PlausibilityChecker { get; }
    }
}
