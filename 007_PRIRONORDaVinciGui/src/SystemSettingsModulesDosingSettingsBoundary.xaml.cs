/*
 * Declares a view type whose only member is an empty parameterless constructor, so everything else
 * comes from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsModulesDosingSettingsBoundary.xaml
    /// </summary>
    public class SystemSettingsModulesDosingSettingsBoundary : NavigatableView
    {
        public SystemSettingsModulesDosingSettingsBoundary()
        {
        }
    }
}
