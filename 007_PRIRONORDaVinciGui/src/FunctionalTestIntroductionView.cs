/*
 * Declares a navigatable view class without members of its own.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using Spectra.GuiFramework.Navigation;

    public class FunctionalTestIntroductionView : NavigatableView
    {
    }
}
