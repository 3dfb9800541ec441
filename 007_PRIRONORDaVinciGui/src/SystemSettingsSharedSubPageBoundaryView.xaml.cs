/*
 * Declares a view type whose single member is an empty parameterless constructor; everything else
 * is inherited from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsSharedSubPageBoundaryView.xaml
    /// </summary>
    public class SystemSettingsSharedSubPageBoundaryView : NavigatableView
    {
        public SystemSettingsSharedSubPageBoundaryView()
        {
        }
    }
}
