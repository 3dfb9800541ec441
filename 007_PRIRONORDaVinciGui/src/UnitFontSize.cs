/*
 * Font size for a unit display: small, standard or large.
 */
namespace PRIRONOR.DaVinci.Gui {
    public enum UnitFontSize {
        Small,

        Standard,

        Large
    }
}
