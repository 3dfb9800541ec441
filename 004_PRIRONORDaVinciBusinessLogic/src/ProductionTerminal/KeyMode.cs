namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    /// <summary>
    /// Describes the processing mode for generic AIS keys.
    /// </summary>
    public enum KeyMode
    {
        /// <summary>
        /// Nothing, AIS keypresses do not trigger key repeat or key start events.
        /// </summary>
        None,

        /// <summary>
        /// Execute, AIS keypresses trigger key repeat or key start events.
        /// </summary>
        Execute,

        /// <summary>
        /// Ignore, AIS keypresses are ignored.
        /// </summary>
        Ignore,

        /// <summary>
        /// Send, AIS keypresses are sent to an AIS event.
        /// </summary>
        Send,

        /// <summary>
        /// Execute and Send, AIS keypresses trigger key repeat or key start events and are then sent to an AIS event.
        /// </summary>
        ExecuteAndSend
    }
}
