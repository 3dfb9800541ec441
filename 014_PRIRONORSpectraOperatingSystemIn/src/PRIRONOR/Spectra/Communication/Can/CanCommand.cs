namespace PRIRONOR.Spectra.Communication.Can
{
    /// <summary>
    /// An enumeration of available CAN commands.
    /// </summary>
    public enum CanCommand
    {
        /// <summary>
        /// Stop the CAN controller.
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Start the CAN controller.
        /// </summary>
        Start = 1,

        /// <summary>
        /// Reset the CAN controller.
        /// </summary>
        Reset = 2,

        /// <summary>
        /// Listen for messages without acknowledgment.
        /// </summary>
        Listen = 3,

        /// <summary>
        /// Set CAN controller to sleep mode.
        /// </summary>
        Sleep = 4,

        /// <summary>
        /// Set CAN controller to test mode.
        /// </summary>
        Testmode = 5,

        /// <summary>
        /// Abort active message transmission(s).
        /// </summary>
        Abort = 6,
 
        /// <summary>
        /// Abort all pending CAN messages.
        /// </summary>
        Abortall = 7
    }
}
