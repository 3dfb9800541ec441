using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateRollbackViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateRollbackView : NavigatableView
    {
    }
}
