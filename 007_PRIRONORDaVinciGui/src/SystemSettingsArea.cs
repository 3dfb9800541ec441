/*
 * System settings areas such as balance, interfaces or peripherals; None is the default.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum SystemSettingsArea {
        None,

        Balance,

        ModulesDosing,

        Interfaces,

        Peripherals,

        Services
    }
}
