/*
 * A UserControl with no members beyond two constructors, an empty default one and one passing its
 * handle argument straight to the base.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{45F465E8-DBF1-49cc-91CE-B6768CA93BFE}")]
    public class KeyboardAlphanumericContentSmall : UserControl
    {
        public KeyboardAlphanumericContentSmall()
        {
        }

        public KeyboardAlphanumericContentSmall(object handle)
            : base(handle)
        {
        }
    }
}
