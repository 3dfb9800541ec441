/*
 * Empty navigatable view that hosts the alibi memory history list.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AlibiMemoryHistoryListView : NavigatableView
    {
        public AlibiMemoryHistoryListView() { }
    }
}
