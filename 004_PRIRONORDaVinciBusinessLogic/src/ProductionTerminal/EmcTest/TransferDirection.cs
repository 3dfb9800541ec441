namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest
{
    /// <summary>
    /// Defines whether IO-Board data is read or written.
    /// </summary>
    public enum TransferDirection
    {
        #region Constants

        /// <summary>
        /// Read
        /// </summary>
        Read,

        /// <summary>
        /// Write
        /// </summary>
        Write

        #endregion
    }
}
