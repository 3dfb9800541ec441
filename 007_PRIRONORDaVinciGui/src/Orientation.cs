/*
 * Layout orientation value: horizontal or vertical.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum Orientation {
        Horizontal,

        Vertical
    }
}
