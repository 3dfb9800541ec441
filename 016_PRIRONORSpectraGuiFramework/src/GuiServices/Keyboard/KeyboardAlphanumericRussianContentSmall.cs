/*
 * Contains only constructors: a default one with an empty body, and one that forwards its handle
 * parameter to the UserControl base class.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{5BDE5F69-45CB-45BF-9EBD-03BF182289D5}")]
    public class KeyboardAlphanumericRussianContentSmall : UserControl
    {
        public KeyboardAlphanumericRussianContentSmall()
        {
        }

        public KeyboardAlphanumericRussianContentSmall(object handle)
            : base(handle)
        {
        }
    }
}
