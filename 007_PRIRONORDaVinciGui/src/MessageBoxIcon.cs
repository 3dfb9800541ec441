/*
 * Icon choice for a message box: information, confirm, warning or critical.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum MessageBoxIcon {
        Information,

        Confirm,

        Warning,

        Critical
    }
}
