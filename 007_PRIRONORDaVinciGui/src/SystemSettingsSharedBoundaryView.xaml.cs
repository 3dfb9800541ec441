/*
 * Declares a view class that defines only an empty parameterless constructor and relies entirely
 * on NavigatableView for its behavior.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsSharedBoundaryView.xaml
    /// </summary>
    public class SystemSettingsSharedBoundaryView : NavigatableView
    {
        public SystemSettingsSharedBoundaryView()
        {
        }
    }
}
