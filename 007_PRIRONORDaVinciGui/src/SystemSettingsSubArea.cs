/*
 * Sub-areas of system settings; only BalanceRegion besides None.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum SystemSettingsSubArea {
        None,

        BalanceRegion
    }
}
