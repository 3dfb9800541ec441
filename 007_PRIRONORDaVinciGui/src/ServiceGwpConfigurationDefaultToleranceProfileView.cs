using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceGwpConfigurationDefaultToleranceProfileViewModel"/> view.
    /// </summary>
    public class ServiceGwpConfigurationDefaultToleranceProfileView : NavigatableView
    {
    }
}
