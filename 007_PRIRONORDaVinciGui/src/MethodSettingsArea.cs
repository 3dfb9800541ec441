/*
 * Selects which method settings area is addressed: default or identification.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum MethodSettingsArea {
        DefaultArea,

        IdentificationArea
    }
}
