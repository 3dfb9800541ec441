using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceGwpConfigurationToleranceProfilesViewModel"/> view.
    /// </summary>
    public class ServiceGwpConfigurationToleranceProfilesView : NavigatableView
    {
    }
}
