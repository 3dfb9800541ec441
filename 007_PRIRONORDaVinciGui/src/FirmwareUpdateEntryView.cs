using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateEntryViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateEntryView : NavigatableView
    {
    }
}
