using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view class for the <see cref="FirmwareUpdateLegalForTradeViewModel"/> view.
    /// </summary>
    public class FirmwareUpdateLegalForTradeView : NavigatableView
    {
    }
}
