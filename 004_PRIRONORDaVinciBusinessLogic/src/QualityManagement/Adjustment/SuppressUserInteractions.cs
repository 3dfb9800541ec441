using System;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Describes the suppressed user interactions.
    /// </summary>
    [Flags]
    public enum SuppressUserInteractions
    {
        /// <summary>
        /// No user interactions are supressed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Start requested failure is supressed.
        /// </summary>
        StartRequestedFailure = 1 << 0,

        /// <summary>
        /// Canceled invalid preload is supressed.
        /// </summary>
        CanceledInvalidPreload = 1 << 1,

        /// <summary>
        /// Canceled unstable and second zerodrift less than 1 d is supressed.
        /// </summary>
        CanceledUnstableAndSecondZeroDrift = 1 << 2,

        /// <summary>
        /// Completion is suppressed.
        /// </summary>
        AdjustmentCompletion = 1 << 3,

        /// <summary>
        /// All are supressed.
        /// </summary>
        All = StartRequestedFailure | CanceledInvalidPreload | CanceledUnstableAndSecondZeroDrift | AdjustmentCompletion,
        TransferMessages = 16,
    }
}
