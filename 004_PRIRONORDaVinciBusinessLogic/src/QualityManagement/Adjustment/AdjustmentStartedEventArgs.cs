namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;

    /// <summary>
    /// Event arguments for an event signalizing about success of an attempt to start an adjustment operation.
    /// </summary>
    public class AdjustmentStartedEventArgs : EventArgs
    {
        /// <summary>
        /// The issued <see cref="BaseAdjustment"/>.
        /// </summary>
        public AdjustmentStartResult AdjustmentStartResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Initalizes a new instance of AdjustmentStartedEventArgs
        /// </summary>
        /// <param name="adjustmentStartResult">the adjustmentStartResult</param>
        public AdjustmentStartedEventArgs(AdjustmentStartResult adjustmentStartResult)
        {
            this.AdjustmentStartResult = adjustmentStartResult;
        }
    }
}
