/*
 * Empty navigatable view for a single alibi memory history entry.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AlibiMemoryHistoryDetailView : NavigatableView
    {
        public AlibiMemoryHistoryDetailView() { }
    }
}
