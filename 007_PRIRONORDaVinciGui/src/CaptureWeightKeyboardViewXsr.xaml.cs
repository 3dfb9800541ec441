/*
 * An empty NavigatableView subclass, registered under its XamlControl Guid, with no members of its
 * own.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    [XamlControl(Guid = "31680FB8-CC83-4A8D-83A5-81F07B6B4DFD")]
    public class CaptureWeightKeyboardViewXsr : NavigatableView
    {
    }
}
