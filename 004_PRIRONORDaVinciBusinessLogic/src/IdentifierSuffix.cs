namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines the suffix mode to use for an identifier.
    /// </summary>
    public enum IdentifierSuffix
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Timestamp.
        /// </summary>
        Timestamp = 1,

        /// <summary>
        /// Counter.
        /// </summary>
        Counter = 2,

        /// <summary>
        /// From Rfid tag.
        /// </summary>
        FromRfidTag = 3
    }
}
