/*
 * Screen area kinds; SmartTracArea is an alias sharing LabXWeighingView's value, 4.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public enum ScreenKind
    {
        FullScreen,
        LabXDialog,
        RightFlyInContent,
        TopFlyInContent,
        LabXWeighingView,
        SmartTracArea = LabXWeighingView
    }
}
