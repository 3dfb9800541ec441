/*
 * View type with an empty constructor; NavigatableView provides all behavior.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class MethodSettingsLabelView : NavigatableView
    {
        public MethodSettingsLabelView()
        {
        }
    }
}
