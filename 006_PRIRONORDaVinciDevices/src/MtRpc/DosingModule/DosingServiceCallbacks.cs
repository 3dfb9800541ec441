namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    using System;

    /// <summary>
    /// This event argument class is send whenever a dosing operation
    /// is completed.
    /// </summary>
    public class DosingFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DosingFinishedEventArgs"/> class.
        /// </summary>
        /// <param name="dosingResult">The dosing result.</param>
        public DosingFinishedEventArgs(DosingResult dosingResult)
        {
            // The result is set once here. The setter is private, so handlers receive the result
            // as it was when the operation finished.
            Result = dosingResult;
        }

        /// <summary>
        /// Gets the dosing result.
        /// </summary>
        /// <value>The dosing result.</value>
        public DosingResult Result { get; private set; }
    }

    /// <summary>
    /// This event argument class is send whenever a purge operation status
    /// is updated.
    /// </summary>
    public class PurgeStatusUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurgeStatusUpdatedEventArgs"/> class.
        /// </summary>
        /// <param name="status">The purge status.</param>
        public PurgeStatusUpdatedEventArgs(PurgeStatus status)
        {
            // The status is fixed at construction, so each update raises a new instance instead of
            // changing one that has already been sent.
            Status = status;
        }

        /// <summary>
        /// Gets the purge status.
        /// </summary>
        /// <value>The purge status.</value>
        public PurgeStatus Status { get; private set; }
    }
}
