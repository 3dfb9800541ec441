using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsHostView.xaml
    /// </summary>
    public class SystemSettingsHostView : NavigatableView
    {
        /// <summary>
        /// Code-behind only; the host view needs no logic here.
        /// </summary>
        public SystemSettingsHostView()
        {
        }
    }
}
