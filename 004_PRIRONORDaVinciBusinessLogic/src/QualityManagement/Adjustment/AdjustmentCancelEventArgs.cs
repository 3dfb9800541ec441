namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;

    /// <summary>
    /// Event arguments for an event signalizing about abortion of an attempt to start an adjustment operation.
    /// </summary>
    public class AdjustmentCancelEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates whether the cancellation was requested by the sevice such that no user interaction is expected.
        /// </summary>
        public bool ForcedCancel { get; set; }
    }
}
