/*
 * A navigatable view type with only an empty constructor declared.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class TestHistoryDetailView : NavigatableView
    {
        public TestHistoryDetailView()
        {
        }
    }
}
