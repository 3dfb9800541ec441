/*
 * Declares a NavigatableView subclass with no members of its own besides an empty parameterless
 * constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsModulesDosingContentView.xaml
    /// </summary>
    public class SystemSettingsModulesDosingContentView : NavigatableView
    {
        public SystemSettingsModulesDosingContentView()
        {
        }
    }
}
