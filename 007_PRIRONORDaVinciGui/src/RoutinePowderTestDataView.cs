using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="RoutinePowderTestDataViewModel"/> view.
    /// </summary>
    public class RoutinePowderTestDataView : NavigatableView
    {
    }
}
