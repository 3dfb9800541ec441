/*
 * Kind of image for a powder dosing test step, or None.
 */
namespace PRIRONOR.DaVinci.Gui {
    public enum PowderDosingTestStepViewModelImageKind {
        None,
        PlaceContainer,
        DosingHeadAttached,
        RemoveDosingHead
    }
}
