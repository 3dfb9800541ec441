/*
 * Declares a view class that defines only an empty parameterless constructor and inherits all its
 * behavior from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interaction logic for SystemSettingsBalanceContentView.xaml
    /// </summary>
    public class SystemSettingsBalanceContentView : NavigatableView
    {
        public SystemSettingsBalanceContentView()
        {
        }
    }
}
