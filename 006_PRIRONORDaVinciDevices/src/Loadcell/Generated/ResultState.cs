namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region ResultState

    /// <summary>
    /// Result state.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ResultState : System.UInt16
    {
        /// <summary>
        /// Accepted alibi exceeded 3 times vs. ParFullAlibiDisplayMode, alibi accepted
        /// </summary>
        FailedAlibiFull = 5,

        /// <summary>
        /// Alibi exceeded vs. ParAlibiDisplayMode, alibi not accepted, measurement failed
        /// </summary>
        FailedAlibi = 4,

        /// <summary>
        /// Cancel sent while in a state other then Weighing, timeout or error.
        /// </summary>
        Cancel = 3,

        /// <summary>
        /// Timeout exceeded while operating System.
        /// </summary>
        Timeout = 2,

        /// <summary>
        /// Succeeded.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// General Failure
        /// </summary>
        Failed = 0,
        // values read by 004 BusinessLogic
        UNDEFINED = 6,
        Valid = 8,
        FinishedWeightInKgNotStable = 9,
        Weighing = 10,
        Undefined = 11,
        Terminated = 12,
        Stable = Ok,
        RESULT_OK_MAX_CAPACITY = Ok,
        RESULT_OK_CAPACITY_RESTRICTED = 15,
        ProtocollizingInProgress = 16,
        Overtime = 17,
        Overrun = 18,
        OutputAvailable = 19,
        OVERLOAD = 20,
        NotAvailable = 21,
        NoResult = 22,
        NOT_STABLE = 23,
        InvalidationInProgress = 24,
        Instable = Timeout,
        GlobalAlibiScreenshotFailed = 26,
        Countdown = 27,
        CaptureWeightAlibiScreenshotFailed = 28,
        AutoZeroOff = 29,
        Weight = Ok,
    }

    #endregion
}
