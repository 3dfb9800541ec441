/*
 * Declares a view class with no members of its own except an empty parameterless constructor,
 * inheriting all behavior from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsSharedSystemDefaultsBoundaryView.xaml
    /// </summary>
    public class SystemSettingsSharedSystemDefaultsBoundaryView : NavigatableView
    {
        public SystemSettingsSharedSystemDefaultsBoundaryView()
        {
        }
    }
}
