/*
 * Empty UserControl subclass: one constructor with no body and one that passes the handle object
 * unchanged to the base constructor.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    [XamlControl(Guid = "{752D0489-0BD1-4619-AAA5-F152CD63248A}")]
    public class KeyboardControlContent : UserControl
    {
        #region Constructors

        public KeyboardControlContent()
        {
        }

        public KeyboardControlContent(object handle)
            : base(handle)
        {
        }

        #endregion
    }
}
