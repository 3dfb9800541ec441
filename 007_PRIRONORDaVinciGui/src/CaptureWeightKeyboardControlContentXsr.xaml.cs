/*
 * An empty UserControl subclass that adds no members of its own.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;


namespace PRIRONOR.DaVinci.Gui
{
    public class CaptureWeightKeyboardControlContentXsr : UserControl
    {
    }
}
