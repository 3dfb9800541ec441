/*
 * Operating modes of the MtSics server; IMtSicsServer.SetDefaultOperatingMode takes one of them as
 * the default.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    /// <summary>
    /// Operating modes of the MtSics server
    /// </summary>
    public enum MtSicsServerOperatingMode
    {
        /// <summary>
        /// Value 0, so an unset mode is Disabled.
        /// </summary>
        Disabled,
        PowerOff,
        LarsListening,
        LftCustomerMode,
        NotLftCustomerMode,
        LftLarsConnectedMode,
        NotLftLarsConnectedMode,
        ServiceModeAndLarsConnectedMode,
        SimpleMtSics2,
        SimpleMtSics2DebugInterface
    }
}
