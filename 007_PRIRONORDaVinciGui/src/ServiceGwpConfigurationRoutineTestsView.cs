using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceGwpConfigurationRoutineTestsViewModel"/> view.
    /// </summary>
    public class ServiceGwpConfigurationRoutineTestsView : NavigatableView
    {
    }
}
