namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Defines status of a terminal block. 
    /// </summary>
    public enum BlockSettingsState
    {
        /// <summary>
        /// Terminal is blocked.
        /// </summary> 
        Blocked,

        /// <summary>
        /// Terminal is not blocked.
        /// </summary>
        Unblocked,

        /// <summary>
        /// Blocking system is not used.
        /// </summary>
        Disabled,
    }
}
