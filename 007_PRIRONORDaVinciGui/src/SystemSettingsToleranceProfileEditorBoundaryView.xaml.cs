/*
 * Declares a NavigatableView subclass with only an empty parameterless constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsToleranceProfileEditorBoundaryView : NavigatableView
    {
        public SystemSettingsToleranceProfileEditorBoundaryView()
        {
        }
    }
}
