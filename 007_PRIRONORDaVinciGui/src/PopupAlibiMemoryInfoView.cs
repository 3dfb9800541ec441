/*
 * Empty navigatable view that hosts the alibi memory info popup.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class PopupAlibiMemoryInfoView : NavigatableView
    {
        public PopupAlibiMemoryInfoView() { }
    }
}
