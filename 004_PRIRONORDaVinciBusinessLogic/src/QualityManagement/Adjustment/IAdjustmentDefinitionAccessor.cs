namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.Base;

    /// <summary>
    /// Provides read access to an adjustment definition.
    /// </summary>
    public interface IAdjustmentDefinitionAccessor
    {
        #region Public Properties

        /// <summary>
        /// Gets the adjustment type.
        /// </summary>
        AdjustmentType AdjustmentType { get; }

        /// <summary>
        /// Gets the external id.
        /// </summary>
        Guid ExternalId { get; }

        /// <summary>
        /// Gets the modification id.
        /// </summary>
        Guid ModificationId { get; }

        /// <summary>
        /// Gets a value indicating whether the result should be printed to the strip printer.
        /// </summary>
        bool ShouldPrintToStrip { get; }

        /// <summary>
        /// Gets a value indicating whether an as found test is executed.
        /// </summary>
        bool AsFoundTest { get; }

        /// <summary>
        /// Gets a value indicating whether the as left test is active.
        /// </summary>
        bool AsLeftActive { get; }

        /// <summary>
        /// Gets the warning limit.
        /// </summary>
        decimal? WarnLimit { get; }

        /// <summary>
        /// Gets the error limit.
        /// </summary>
        decimal ErrorLimit { get; }

        /// <summary>
        /// Gets a value indicating whether the balance is blocked on error.
        /// </summary>
        bool BlockOnError { get; }

        /// <summary>
        /// Gets a value indicating whether the adjustment starts after leveling.
        /// </summary>
        bool StartAfterLeveling { get; }

        /// <summary>
        /// Gets a value indicating whether the adjustment starts after a temperature change.
        /// </summary>
        bool StartAfterTemperatureChange { get; }

        /// <summary>
        /// Gets a value indicating whether start times are defined.
        /// </summary>
        bool HasStartTime { get; }

        /// <summary>
        /// Gets the start times.
        /// </summary>
        IEnumerable<TimeSpan> StartTimes { get; }

        /// <summary>
        /// Gets the weekdays.
        /// </summary>
        SchedulingWeekdays Weekdays { get; }

        #endregion
    }
}
