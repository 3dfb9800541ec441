/*
 * Empty navigatable view for the alibi memory retention period popup.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupAlibiMemoryRetentionPeriodView : NavigatableView
    {
        public PopupAlibiMemoryRetentionPeriodView() { }
    }
}
