/*
 * View type with only an empty constructor, so all its behavior comes from NavigatableView.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class TaskProtocolDensityDeterminationItemDetailsView : NavigatableView
    {
        public TaskProtocolDensityDeterminationItemDetailsView()
        {
            // nothing to do
        }
    }
}
