using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Describes the trigger management interface for adjustment processing as a service to the DaVinci.
    /// </summary>
    public interface IAdjustmentTriggerHandler : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Triggers automatically started internal adjustment after leveling.
        /// </summary>
        void TriggerAfterLeveling();

        /// <summary>
        /// Gets a value indicating whether an internal residual calibration execution is due.
        /// </summary>
        /// <value><c>true</c> if an internal residual calibration execution is due; otherwise, <c>false</c>.</value>
        bool IsInternalAdjustmentDue { get; }

        /// <summary>
        /// Gets a value indicating whether an internal residual calibration execution is postponed.
        /// </summary>
        /// <value><c>true</c> if an internal residual calibration execution is postponed; otherwise, <c>false</c>.</value>
        bool IsPostponed { get; }

        /// <summary>
        /// Gets the type of the current trigger.
        /// </summary>
        /// <value>
        /// The type of the current trigger.
        /// </value>
        AdjustmentTrigger CurrentTrigger { get; }

        /// <summary>
        /// Gets the next business event start event.
        /// </summary>
        DateTime DueTime { get; }

        /// <summary>
        /// Starts the trigger logic running in background.
        /// </summary>
        void Activate();

        /// <summary>
        /// Stops the trigger logic running in background.
        /// </summary>
        void Deactivate();
    }
}
