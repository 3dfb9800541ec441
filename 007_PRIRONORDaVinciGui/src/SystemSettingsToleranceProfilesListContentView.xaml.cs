/*
 * Declares a view type that has no behavior beyond NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsToleranceProfilesListContentView : NavigatableView
    {
        public SystemSettingsToleranceProfilesListContentView()
        {
        }
    }
}
