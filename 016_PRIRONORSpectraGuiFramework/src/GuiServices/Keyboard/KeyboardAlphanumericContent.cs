/*
 * Declares an empty UserControl subclass: a parameterless constructor plus one that forwards the
 * given handle object unchanged to the base constructor.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{66AF90FE-C370-4450-BAA0-8DDE357F0435}")]
    public class KeyboardAlphanumericContent : UserControl
    {
        public KeyboardAlphanumericContent()
        {
        }

        public KeyboardAlphanumericContent(object handle)
            : base(handle)
        {
        }
    }
}
