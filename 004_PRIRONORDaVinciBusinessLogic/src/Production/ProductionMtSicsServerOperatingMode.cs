namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
    /// <summary>
    /// Describes the operating mode of the production PRIRONOR-SICS server.
    /// </summary>
    public enum ProductionMtSicsServerOperatingMode
    {
        /// <summary>
        /// Disabled, means the production PRIRONOR-SICS server does not accept any connection.
        /// </summary>
        Disabled,

        /// <summary>
        /// Power off, means the production PRIRONOR-SICS server only supports the ZZ_32 command.
        /// </summary>
        PowerOff,

        /// <summary>
        /// LFT mode
        /// </summary>
        LftMode,

        /// <summary>
        /// Not LFT mode
        /// </summary>
        NotLftMode
    }
}
