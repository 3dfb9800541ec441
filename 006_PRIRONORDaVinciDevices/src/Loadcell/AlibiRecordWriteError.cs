namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    /// <summary>
    /// Errors, which can occur while writing Alibi records.
    /// </summary>
    public enum AlibiRecordWriteError
    {
        /// <summary>
        /// Alibi memory access error.
        /// </summary>
        AlibiMemoryFailure,

        /// <summary>
        /// Alibi memory is full.
        /// </summary>
        AlibiMemoryFull
    }
}
