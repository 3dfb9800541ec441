/*
 * An empty NavigatableView subclass, registered under its XamlControl Guid, that adds no members
 * of its own.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "AAAEDFA1-0871-4942-977A-9458857801C8")]
    public class CaptureDoorApertureKeyboardViewXsr : NavigatableView
    {
    }
}
