using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceGwpConfigurationActivationViewModel"/> view.
    /// </summary>
    public class ServiceGwpConfigurationActivationView : NavigatableView
    {
    }
}
