/*
 * Cause of a UI reset, such as home, logout, error or standby.
 */
namespace PRIRONOR.DaVinci.Gui {
    public enum ResetUiTrigger {
        Home,

        Logout,

        Error,
        Standby,
        ExceptionInDaVinciStartup
    }
}
