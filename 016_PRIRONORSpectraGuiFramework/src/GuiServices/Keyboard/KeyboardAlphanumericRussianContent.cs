/*
 * An empty UserControl subclass whose two constructors either do nothing or pass the supplied
 * handle object on to the base constructor.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{7938B1D0-74D0-429A-AFCA-4F0EA5674F81}")]
    public class KeyboardAlphanumericRussianContent : UserControl
    {
        public KeyboardAlphanumericRussianContent()
        {
        }

        public KeyboardAlphanumericRussianContent(object handle)
            : base(handle)
        {
        }
    }
}
