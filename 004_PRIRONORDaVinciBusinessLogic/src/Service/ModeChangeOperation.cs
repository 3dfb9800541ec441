namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Specifies the different kinds of mode changes.
    /// </summary>
    public enum ModeChangeOperation
    {
        /// <summary>
        /// ActivateUserMode.
        /// </summary>
        ActivateUserMode,

        /// <summary>
        /// ActivateServiceMode.
        /// </summary>
        ActivateServiceMode,

        /// <summary>
        /// ServiceModeButtonPressed.
        /// </summary>
        ServiceModeButtonPressed,

        /// <summary>
        /// StartLarsConnection.
        /// </summary>
        StartLarsConnection,
    }
}
