/*
 * Declares a NavigatableView subclass whose only member is an empty parameterless constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupSystemSettingsGryphon4100BarcodeView : NavigatableView
    {
        public PopupSystemSettingsGryphon4100BarcodeView()
        {
        }
    }
}
