namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Defines a weight value output mode.
    /// </summary>
    public enum AutomaticWeightValueOutputMode
    {
        /// <summary>
        /// The weight value is output with the protocol.
        /// </summary>
        Protocol = 0,

        /// <summary>
        /// The weight value in output continuously.
        /// </summary>
        Continuous = 1,
        Custom = 2,
    }
}
