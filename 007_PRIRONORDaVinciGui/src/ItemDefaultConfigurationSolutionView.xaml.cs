/*
 * View type with only an empty constructor; all behavior comes from NavigatableView.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class ItemDefaultConfigurationSolutionView : NavigatableView
    {
        public ItemDefaultConfigurationSolutionView()
        {
            // nothing to do
        }
    }
}
