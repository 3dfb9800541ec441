namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines possible initialization states of the sample changer process.
    /// </summary>
    public enum SampleChangerInitializationStatus
    {
        /// <summary>
        /// No status has been set.
        /// </summary>
        None = 0,

        /// <summary>
        /// The sample changer is not available.
        /// </summary>
        NotAvailable = 1,

        /// <summary>
        /// The user is requested to mount the sample changer.
        /// </summary>
        WaitingForInitialization = 2,

        /// <summary>
        /// Sample changer initialization is ongoing.
        /// </summary>
        Initializing = 3,

        /// <summary>
        /// Sample changer is initialized and ready.
        /// </summary>
        FinishedAndReady = 4,

        /// <summary>
        /// Sample changer initialization failed.
        /// </summary>
        FinishedAndFailed = 5
    }
}
