/*
 * Declares a NavigatableView subclass that defines only an empty parameterless constructor, so all
 * its behavior comes from the base; it carries a CA1709 naming suppression.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsSharedDeviceSettingsBoundaryView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")]
    public class SystemSettingsSharedDeviceSettingsBoundaryView : NavigatableView
    {
        public SystemSettingsSharedDeviceSettingsBoundaryView()
        {
        }
    }
}
