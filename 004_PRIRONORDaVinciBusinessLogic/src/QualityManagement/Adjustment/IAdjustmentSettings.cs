using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Provides settings concerning the adjustment.
    /// </summary>
    public interface IAdjustmentSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the unique (configuration) external id of the settings.
        /// </summary>
        /// <value>The unique identifier.</value>
        Guid ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the unique modification id of this settings.
        /// </summary>
        /// <value>The unique identifier.</value>
        Guid ModificationId { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="AdjustmentType"/> the configuration refers to.
        /// </summary>
        /// <value>The adjustment type.</value>
        AdjustmentType AdjustmentType { get; set; }

        /// <summary>
        /// Gets or sets the last executed successfully date and time.
        /// </summary>
        /// <value>The last executed successfully date and time.</value>
        DateTime? LastExecutedSuccessfully { get; set; }

        /// <summary>
        /// Gets or sets the last executed date and time.
        /// </summary>
        /// <value>The last executed date and time.</value>
        DateTime? LastExecuted { get; set; }

        /// <summary>
        /// Gets or sets the last outcome of the adjustment.
        /// </summary>
        /// <value>The last outcome.</value>
        AdjustmentOutcome? LastOutcome { get; set; }

        /// <summary>
        /// Determines whether as found is active.
        /// </summary>
        /// <value><c>true</c> if as found is active; otherwise, <c>false</c>.</value>
        bool AsFoundActive { get; set; }

        /// <summary>
        /// Determines whether as left is active.
        /// </summary>
        /// <value><c>true</c> if as left is active; otherwise, <c>false</c>.</value>
        bool AsLeftActive { get; set; }

        /// <summary>
        /// Determines whether adjustment shall start if the balance is leveled in again.
        /// </summary>
        /// <value><c>true</c> if start after leveling is active; otherwise, <c>false</c>.</value>
        bool StartAfterLeveling { get; set; }

        /// <summary>
        /// Determines whether the last adjustment (started by trigger) has been started after leveling.
        /// </summary>
        bool LastStartAfterLeveling { get; set; }

        /// <summary>
        /// Gets or sets the starting time for start time 1.
        /// </summary>
        /// <value>The start time.</value>
        TimeSpan? StartTime1 { get; set; }

        /// <summary>
        /// Gets or sets the starting time for a the last executed adjustment of start time 1.
        /// </summary>
        /// <value>The start time.</value>
        TimeSpan? LastStartTime1 { get; set; }

        /// <summary>
        /// Gets or sets the starting time for start time 2.
        /// </summary>
        /// <value>The start time.</value>
        TimeSpan? StartTime2 { get; set; }

        /// <summary>
        /// Gets or sets the starting time for a the last executed adjustment of start time 2.
        /// </summary>
        /// <value>The start time.</value>
        TimeSpan? LastStartTime2 { get; set; }

        /// <summary>
        /// Gets or sets the starting time for start time 3.
        /// </summary>
        /// <value>The start time.</value>
        TimeSpan? StartTime3 { get; set; }

        /// <summary>
        /// Gets or sets the starting time for a the last executed adjustment of start time 3.
        /// </summary>
        /// <value>The start time.</value>
        TimeSpan? LastStartTime3 { get; set; }

        /// <summary>
        /// Determines whether adjustment shall start if the environment temperature has changed,
        /// the balance is in level and it is not in warm up state.
        /// </summary>
        /// <value><c>true</c> if scheduling is active; otherwise, <c>false</c>.</value>
        bool StartAfterTemperatureChange { get; set; }

        /// <summary>
        /// Determines whether the last adjustment (started by trigger) has been started after the temperature changed.
        /// </summary>
        bool LastStartAfterTemperatureChange { get; set; }

        /// <summary>
        /// Gets a flag field of all scheduled weekdays.
        /// </summary>
        SchedulingWeekdays Weekdays { get; set; }

        /// <summary>
        /// Gets a flag field of all the scheduled weekdays the last adjustment was executed.
        /// </summary>
        SchedulingWeekdays LastWeekdays { get; set; }

        /// <summary>
        /// Gets or sets the warn limit in percent.
        /// </summary>
        /// <value>The warn limit.</value>
        decimal? WarnLimit { get; set; }

        /// <summary>
        /// Gets or sets the error limit in percent.
        /// </summary>
        /// <value>The error limit.</value>
        decimal ErrorLimit { get; set; }

        /// <summary>
        /// True, if the balance should be blocked on error; false otherwise.
        /// </summary>
        bool BlockOnError { get; set; }

        /// <summary>
        /// True, if the adjustment protocol should be printed to the internal strip printer; false otherwise.
        /// </summary>
        bool ShouldPrintToStrip { get; set; }

        /// <summary>
        /// True, if the adjustment protocol should be printed to the office (external) printer; false otherwise.
        /// </summary>
        bool ShouldPrintToOffice { get; set; }

        /// <summary>
        /// True, if the adjustment protocol should be printed to PDF; false otherwise.
        /// </summary>
        bool ShouldPrintToPdf { get; set; }

        /// <summary>
        /// True, if the adjustment protocol should be exported; false otherwise.
        /// </summary>
        bool ShouldExport { get; set; }

        /// <summary>
        /// Gets or sets the external and recommended nominal test weight value of a adjustment.
        /// </summary>
        decimal ExternalAdjustmentWeightValue { get; set; }

        /// <summary>
        /// Gets or sets the external and recommended nominal test weight unit value of an adjustment.
        /// </summary>
        ushort ExternalAdjustmentWeightUnit { get; set; }

        /// <summary>
        /// Gets or sets the external and recommended nominal test weight modificationid of an adjustment.
        /// </summary>
        Guid ExternalAdjustmentWeightModificationId { get; set; }

        /// <summary>
        /// Title of the internal adjustment protocol part.
        /// </summary>
        string InternalAdjustmentProtocolTitle { get; set; }

        /// <summary>
        /// Configuration of the internal adjustment protocol part.
        /// </summary>
        string InternalAdjustmentProtocolConfiguration { get; set; }

        /// <summary>
        /// Title of the external adjustment protocol part.
        /// </summary>
        string ExternalAdjustmentProtocolTitle { get; set; }

        /// <summary>
        /// Configuration of the external adjustment protocol part.
        /// </summary>
        string ExternalAdjustmentProtocolConfiguration { get; set; }
    }
}
