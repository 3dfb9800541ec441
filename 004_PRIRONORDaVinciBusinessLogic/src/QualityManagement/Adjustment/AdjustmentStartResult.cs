namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Defines the possible results of an adjustment start request.
    /// </summary>
    public enum AdjustmentStartResult
    {
        /// <summary>The adjustment was started.</summary>
        Success = 0,

        /// <summary>A routine test is running.</summary>
        RoutineTestRunning = 1,

        /// <summary>A weighing task operation is running.</summary>
        WeighingTaskOperationRunning = 2,

        /// <summary>An operation is starting or cancelling.</summary>
        OperationStartingOrCancelling = 3,

        /// <summary>The balance is blocked.</summary>
        BalanceBlocked = 4,

        /// <summary>Leveling is required.</summary>
        LevelingRequired = 5,

        /// <summary>Another adjustment is running.</summary>
        AnotherAdjustmentIsRunning = 6,

        /// <summary>Service is active.</summary>
        ServiceActive = 7,

        /// <summary>The operation was refused by the DLC.</summary>
        OperationRefusedByDlc = 8,

        /// <summary>The operating state is invalid.</summary>
        InvalidOperatingState = 9,

        /// <summary>A firmware update is in progress.</summary>
        FirmwareUpdate = 10,

        /// <summary>No adjustment.</summary>
        NoAdjustment = 11,

        /// <summary>No FACT adjustment.</summary>
        NoFactAdjustment = 12,

        /// <summary>The start is pending.</summary>
        StartPending = 13,

        /// <summary>The adjustment is suppressed.</summary>
        AdjustmentSuppressed = 14,
        ExternalAdjustmentStarted = 15,
        Cancelled = 16,
        InternalError = 17,
    }
}
