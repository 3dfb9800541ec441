/*
 * Holds no fields or behaviour; the default constructor does nothing and the other hands its
 * handle argument to the UserControl base class.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{3B84DE55-E6AE-4490-9513-26363C73468E}")]
    public class KeyboardAlphanumericControlContentSmall : UserControl
    {
        public KeyboardAlphanumericControlContentSmall()
        {
        }

        public KeyboardAlphanumericControlContentSmall(object handle)
            : base(handle)
        {
        }
    }
}
