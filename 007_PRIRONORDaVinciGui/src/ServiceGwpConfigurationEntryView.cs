using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="ServiceGwpConfigurationEntryViewModel"/> view.
    /// </summary>
    public class ServiceGwpConfigurationEntryView : NavigatableView
    {
    }
}
