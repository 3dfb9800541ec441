/*
 * Sample changer position states: Undefined, the default value 0, or Error.
 */
namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    public enum SampleChangerPositionState {
        Undefined,
        Error
    }
}
