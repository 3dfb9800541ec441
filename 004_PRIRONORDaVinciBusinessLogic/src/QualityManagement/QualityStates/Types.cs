using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Represents the contract for a handler of a callibration monitor.
    /// </summary>
    public interface ICalibrationMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True, if the reminder is enabled; false otherwise.
        /// </summary>
        bool ReminderEnabled { get; set; }

        /// <summary>
        /// True, if the blocking is enabled; false otherwise.
        /// </summary>
        bool BlockingEnabled { get; set; }

        /// <summary>
        /// True, if the verification message is pending; false otherwise.
        /// </summary>
        bool HasUnconfirmedReminder { get; }

        /// <summary>
        /// True, if the calibration is expired; false otherwise.
        /// </summary>
        bool HasExpiredCalibration { get; }

        /// <summary>
        /// True, if the blocking is active; false otherwise.
        /// </summary>
        bool HasBlockCalibration { get; }

        /// <summary>
        /// Return the reminder value, in days
        /// </summary>
        int ReminderLeadTime { get; set; }

        /// <summary>
        /// Return the blocking deadline, in days
        /// </summary>
        int BlockingDeadline { get; set; }

        /// <summary>
        /// Sets the verification message confirmed.
        /// </summary>
        /// <param name="systemMessage">Verification message to confirm.</param>
        void Confirm(SystemMessage.CalibrationSystemMessage systemMessage);
    }

    /// <summary>
    /// Monitors date, time events like unset or lost (CMOS defect).
    /// </summary>
    public interface IDateTimeMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True, if it detected that the date and time is mislead; false otherwise.
        /// </summary>
        bool DateNotSetOrLost { get; }

        /// <summary>
        /// Gets the date and time error limit.
        /// </summary>
        DateTime DateTimeErrorLimit { get; }

        /// <summary>
        /// Starts the monitoring (Without this call nothing will happen).
        /// </summary>
        void Start();
    }

    /// <summary>
    /// Represents the contract for a handler of a GWP violation monitor.
    /// </summary>
    public interface IGwpViolationMonitor : IDisposable
    {
        /// <summary>
        /// Starts business event source.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops business event source.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming",
                                                                  "CA1716:IdentifiersShouldNotMatchKeywords",
                                                                  MessageId = "Stop")]
        void Stop();
    }

    /// <summary>
    /// Represents the contract for a handler of a hardware monitor.
    /// </summary>
    public interface IHardwareMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Starts business event workers for monitoring.
        /// </summary>
        void Start();

        /// <summary>
        /// Sets the warning for automatic door that is not working confirmed.
        /// Clears the business flag too.
        /// </summary>
        void ConfirmWarningForAutomaticDoorNotWorking();

        /// <summary>
        /// True, if a warning has been issued but not confirmed by the user yet; false otherwise.
        /// </summary>
        bool HasUnconfirmedWarningForAutomaticDoorNotWorking { get; }

        /// <summary>
        /// True, if optional hardware is not working; false otherwise.
        /// </summary>
        bool OptionalHardwareNotWorking { get; }

        /// <summary>
        /// True, if there is no space left; false otherwise.
        /// </summary>
        bool AlibiMemoryFull { get; }

        /// <summary>
        /// True, if the alibi memory is almost full; false otherwise.
        /// </summary>
        bool AlibiMemoryAlmostFull { get; }

        /// <summary>
        /// True, if the alibi memory is not working; false otherwise.
        /// </summary>
        bool AlibiMemoryNotWorking { get; }

        /// <summary>
        /// Sets the warning for optional hardware that is not working confirmed.
        /// Clears the business flag too.
        /// </summary>
        /// <param name="infoSystemMessageType">The info system message type.</param>
        void ConfirmWarningForOptionalHardwareNotWorking(SystemMessage.InfoSystemMessageType infoSystemMessageType);

        /// <summary>
        /// True, if a warning has been issued but not confirmed by the user yet; false otherwise.
        /// </summary>
        bool HasUnconfirmedWarningForOptionalHardwareNotWorking { get; }

        /// <summary>
        /// True, if the communication with the weighing bridge is not possible; false otherwise.
        /// </summary>
        bool CommunicationWithWeighingBridgeNotPossible { get; }

        /// <summary>
        /// True, if a pairing error has been detected; false otherwise.
        /// </summary>
        bool PairingErrorDetected { get; }

        /// <summary>
        /// Removes the error message for specified pump.
        /// </summary>
        /// <param name="pumpId">The pump id.</param>
        void RemoveSystemMessageForSpecifiedPump(System.Guid pumpId);
    }

    /// <summary>
    /// Represents the contract for a handler of a leveling monitor.
    /// </summary>
    public interface ILevelingMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True, if the balance stands in level; false otherwise.
        /// </summary>
        bool BalanceInLevel { get; }

        /// <summary>
        /// True, if the leveling sensor is available; false otherwise.
        /// </summary>
        bool IsLevelingAvailable { get; }

        /// <summary>
        /// Gets or sets the warning mode.
        /// </summary>
        /// <value>The warning mode.</value>
        Settings.LevelingWarningMode WarningMode { get; set; }

        /// <summary>
        /// Determines whether a result creation is allowed depending on the leveling properties.
        /// </summary>
        bool ResultCreationAllowed { get; }

        /// <summary>
        /// Determines whether a method or test execution is allowed depending on the leveling properties.
        /// </summary>
        bool MethodOrTestExecutionAllowed { get; }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Activate();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        void Deactivate();
    }

    /// <summary>
    /// Describes the GWP state of a resonstate.
    /// </summary>
    public enum GwpApprovedState
    {
        /// <summary>
        /// No state is to be set.
        /// </summary>
        Disabled,

        /// <summary>
        /// GWP requirements are fulfilled.
        /// </summary>
        Approved,

        /// <summary>
        /// GWP requirements are not fulfilled.
        /// </summary>
        NotApproved,
        Error,
    }

    /// <summary>
    /// Describes the functions for the quality state of the balance.
    /// </summary>
    public interface IQualityStateService : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets the status light state.
        /// </summary>
        StatusLightState StatusLightState { get; }

        /// <summary>
        /// Gets the GWP approved balance state.
        /// </summary>
        GwpApprovedState GwpApprovedBalanceState { get; }

        /// <summary>
        /// Gets the GWP-approved weight state.
        /// </summary>
        GwpApprovedState GwpApprovedWeightState { get; }

        /// <summary>
        /// Gets the GWP violation details as a sequence of strings.
        /// </summary>
        GwpViolationDetails GwpViolationDetails { get; }

        /// <summary>
        /// Gets a value indicating whether a error has been detected in the GWP mode.
        /// </summary>
        bool HasGwpModeError { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [GWP approved enabled].
        /// </summary>
        /// <value><c>true</c> if [GWP approved enabled]; otherwise, <c>false</c>.</value>
        bool GwpApprovedModeEnabled { get; set; }

        /// <summary>
        /// Adds a quality limitation object with notification to the quality state service.
        /// </summary>
        /// <param name="qualityLimitation">The object to add.</param>
        void AddQualityLimitation(BaseQualityLimitation qualityLimitation);

        /// <summary>
        /// Determines the GWP approved state based on the settings.
        /// </summary>
        /// <param name="isBalanceInLevel">Nullable: the balance is inlevel or not.</param>
        /// <param name="displayWeight">The balance display weight.</param>
        /// <returns>The function describes the GWP requirements: (true = with output, false = without output, null = return null for res state gwp approved with or without output).</returns>
        GwpApprovedState GetResultGwpApprovedState(bool? isBalanceInLevel, PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample displayWeight);
    }

    /// <summary>
    /// Represents the contract for a handler of a service monitor.
    /// </summary>
    public interface IServiceMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the service mode is active.
        /// </summary>
        /// <value><c>true</c> if the service mode is active; otherwise, <c>false</c>.</value>
        bool IsServiceModeActive { get; }

        /// <summary>
        /// True, if a service reminder has been issued but not confirmed by the user yet; false otherwise.
        /// </summary>
        bool HasUnconfirmedServiceReminder { get; }

        /// <summary>
        /// Return the service due date
        /// </summary>
        DateTime ServiceDueDate { get; }

        /// <summary>
        /// Sets the reminder confirmed.
        /// Clears the business flag too.
        /// </summary>
        void ConfirmServiceReminder();
    }

    /// <summary>
    /// Represents background processing for the status light on the balance.
    /// </summary>
    public interface IStatusLight : IDisposable
    {
        /// <summary>
        /// Gets or sets the color of the status light.
        /// </summary>
        /// <value>The color of the status light.</value>
        StatusLightColor StatusLightColor { get; set; }

        /// <summary>
        /// Gets or sets the brightness of the status light in percent.
        /// </summary>
        int StatusLightBrightnessInPercent { get; set; }

        /// <summary>
        /// Starts blinking with the given color.
        /// </summary>
        /// <param name="blinkingColor">Color of the blinking.</param>
        void StartBlinking(StatusLightColor blinkingColor);

        /// <summary>
        /// Stops the blinking.
        /// </summary>
        void StopBlinking();
    }

    /// <summary>
    /// Provides a status light controller.
    /// </summary>
    public interface IStatusLightController : IDisposable
    {
        /// <summary>
        /// Activates this instance.
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Runs the test sequence.
        /// </summary>
        void RunTestSequence();
    }

    /// <summary>
    /// Represents processing for office supervision of the balance.
    /// </summary>
    public interface ISystemMonitor : IActivatableService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets the memory usage state.
        /// </summary>
        MemoryUsageState MemoryUsageState { get; }

        /// <summary>
        /// Gets the storage usage state.
        /// </summary>
        StorageUsageState StorageUsageState { get; }
    }

    /// <summary>
    /// Represents the contract for a handler of a test weight monitor.
    /// </summary>
    public interface ITestWeightMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets or sets a value indicating whether warning should be displayed regarding the calibration status of the test weights.
        /// </summary>
        /// <value><c>true</c> if calibration related warning is enabled; otherwise, <c>false</c>.</value>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the number of days before the next calibration is due.
        /// </summary>
        int LeadTime { get; set; }

        /// <summary>
        /// Determines whether a reminder action is currently pending.
        /// </summary>
        bool HasUnconfirmedReminder { get; }

        /// <summary>
        /// Confirms the currently pending reminder action with the given
        /// confirmation due date. 
        /// </summary>
        /// <param name="nextCalibrationDate"> The next calibration date provided by the user</param>
        void ConfirmReminder(DateTime nextCalibrationDate);
    }

    /// <summary>
    /// Represents the contract for a handler of a tolerance profile monitor.
    /// </summary>
    public interface IToleranceProfileMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True, if the last user-adjustment OR manual calibration exceeded the T23 (900 days).
        /// </summary>
        bool DefaultCalibrationExpired { get; }

        /// <summary>
        /// True, if the last user-adjustment or external calibration exceeded the T23
        /// AND the last manual calibration exceeded the expiration date of the calibration status (but not the calibration sensitivity).
        /// </summary>
        bool CalibrationExpired { get; }

        /// <summary>
        /// True, if the last user-adjustment OR external calibration exceeded the T23 (900 days),
        /// AND the last manual calibration exceeded the expiration date of the calibration status AND the calibration sensitivity.
        /// </summary>
        bool ToleranceProfileNotGwp { get; }

        /// <summary>
        /// Starts processing as a business event listener.
        /// </summary>
        void Start();
    }

    /// <summary>
    /// Represents the contract for a handler of a weighing monitor.
    /// </summary>
    public interface IWeighingMonitor : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True, if the preload is stepwise under the MinWeigh; false otherwise.
        /// </summary>
        bool IsBelowMinWeigh { get; }

        /// <summary>
        /// True, if the weight is below Min; false otherwise.
        /// </summary>
        bool IsUnderload { get; }

        /// <summary>
        /// True, if the weight is above Max; false otherwise.
        /// </summary>
        bool IsOverload { get; }
    }

    /// <summary>
    /// Describes the memory usage state.
    /// </summary>
    public enum MemoryUsageState
    {
        /// <summary>
        /// Normal memory usage.
        /// </summary>
        Normal,

        /// <summary>
        /// High memory usage.
        /// </summary>
        High,

        /// <summary>
        /// Critical high memory usage.
        /// </summary>
        Critical
    }

    /// <summary>
    /// Describes the support status light states.
    /// </summary>
    public enum StatusLightState
    {
        /// <summary>
        /// The balance is ok.
        /// </summary>
        Ok,

        /// <summary>
        /// The balance is busy.
        /// </summary>
        Busy,

        /// <summary>
        /// The balance is busy, but user action is required.
        /// </summary>
        BusyWithActionRequired,

        /// <summary>
        /// User action is required.
        /// </summary>
        ActionRequired,

        /// <summary>
        /// The balance is busy. User action is required and will break the current action.
        /// </summary>
        PrioritizedBusy,

        /// <summary>
        /// System error.
        /// </summary>
        Error
    }

    /// <summary>
    /// Describes the possible colors for the status light.
    /// </summary>
    public enum StatusLightColor
    {
        /// <summary>
        /// Black color.
        /// </summary>
        Black,

        /// <summary>
        /// Green color.
        /// </summary>
        Green,

        /// <summary>
        /// Yellow color.
        /// </summary>
        Yellow,

        /// <summary>
        /// Red color.
        /// </summary>
        Red,

        /// <summary>
        /// Blue color.
        /// </summary>
        Blue,
        Inactive,
        Information,
        Off,
        Pass,
        Warning,
    }

    /// <summary>
    /// Describes the storage usage state.
    /// </summary>
    public enum StorageUsageState
    {
        /// <summary>
        /// Normal storage usage.
        /// </summary>
        Normal,

        /// <summary>
        /// High storage usage.
        /// </summary>
        High,

        /// <summary>
        /// Critical high storage usage.
        /// </summary>
        Critical
    }
}
