namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using System;

    /// <summary>
    /// Event arguments for an event signalizing about result of an attempt to start an adjustment operation.
    /// </summary>
    public class AdjustmentStartResultEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the start of the adjustment shall suppress any user interactions.
        /// </summary>
        public SuppressUserInteractions SuppressUserInteractions { get; private set; }

        /// <summary>
        /// Gets the result of the start of the adjustment.
        /// </summary>
        public AdjustmentStartResult StartResult { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="AdjustmentStartResultEventArgs"/>.
        /// </summary>
        /// <param name="suppressUserInteractions"> 
        /// A value describing whether the adjustment shall suppress any user interactions.
        /// </param>
        /// <param name="startResult">The result of the start of the adjustment.</param>
        public AdjustmentStartResultEventArgs(SuppressUserInteractions suppressUserInteractions, AdjustmentStartResult startResult)
        {
            // The suppression value is stored as given, so handlers see the caller's choice
            // unchanged.
            this.SuppressUserInteractions = suppressUserInteractions;
            this.StartResult = startResult;
        }
    }
}
