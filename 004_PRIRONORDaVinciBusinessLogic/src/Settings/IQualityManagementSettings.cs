using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Quality-management settings, observable through INotifyPropertyChanged so bound views follow
    /// changes.
    /// </summary>
    public interface IQualityManagementSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or Sets the Flag for the Alibi Memory
        /// </summary>
        bool AlibiEnabled { get; set; }

        /// <summary>
        /// Gets or sets the flag if the GWP Mode is enabled
        /// </summary>
        bool GwpApprovedModeEnabled { get; set; }

        /// <summary>
        /// Gets or Sets the number of test in GWP mode
        /// </summary>
        int NumberOfTestsForGwpApproved { get; set; }

        /// <summary>
        /// Gets or sets the flag for the Test Weight Reminder
        /// </summary>
        bool TestWeightReminderEnabled { get; set; }

        /// <summary>
        /// Gets or sets the Test Weight Lead Time
        /// </summary>
        int TestWeightReminderLeadTime { get; set; }

        /// <summary>
        /// Gets or sets the Calibration Reminder
        /// </summary>
        bool CalibrationReminderEnabled { get; set; }

        /// <summary>
        /// Gets or sets the Calibration Lead Time
        /// </summary>
        int CalibrationReminderLeadTime { get; set; }

        /// <summary>
        /// Gets or sets the flag for the Calibration Blocking
        /// </summary>
        bool CalibrationBlockingEnabled { get; set; }

        /// <summary>
        /// Gets or sets the Calibration Lead Time
        /// </summary>
        int CalibrationBlockingDeadline { get; set; }

        /// <summary>
        /// Gets or sets the hash of the parameters for communication with LabX
        /// </summary>
        string LabXMonitoringSettingsHash { get; set; }

        /// <summary>
        /// Gets or sets the id of the version of the parameters for communication with LabX
        /// </summary>
        Guid LabXMonitoringSettingsVersionId { get; set; }

        /// <summary>
        /// Gets or sets the flag for the Robust Static detection Mode
        /// </summary>
        bool RobustStaticDetectionModeEnabled { get; set; }
    }
}
