using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This class represents the busy indicator view.
    /// </summary>
    public class BusyIndicatorView: NavigatableView
    {
    }
}
