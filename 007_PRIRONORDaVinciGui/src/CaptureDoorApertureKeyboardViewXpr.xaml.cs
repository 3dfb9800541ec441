/*
 * An empty NavigatableView subclass, registered under its XamlControl Guid, that adds no members
 * of its own.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "CBCF9120-AEF8-4D5D-B108-6BF39491B16D")]
    public class CaptureDoorApertureKeyboardViewXpr : NavigatableView
    {
    }
}
