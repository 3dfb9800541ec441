using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="PeripheralUpdateDeviceVersionViewModel"/> view.
    /// </summary>
    public class PeripheralUpdateDeviceVersionView : NavigatableView
    {
    }
}
