/*
 * An empty NavigatableView subclass, registered under its XamlControl Guid, with no members of its
 * own.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "097EB00D-51B3-45E3-A4A1-845E038DCAA0")]
    public class CaptureWeightKeyboardViewXpr : NavigatableView
    {
    }
}
