/*
 * Declares a view type that adds only an empty parameterless constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsToleranceProfileEditorContentView : NavigatableView
    {
        public SystemSettingsToleranceProfileEditorContentView()
        {
        }
    }
}
