namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// A keyboard control containing the buttons for decimal values.
    /// </summary>
    [XamlControl(Guid = "{AACF0A89-9949-4306-B6A1-5F26E453A0E3}")]
    public class KeyboardNumericDecimalContent : XamlBridge.Framework.View.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the KeyboardNumericDecimalContent class-
        /// </summary>
        public KeyboardNumericDecimalContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericDecimalContent class.
        /// </summary>
        /// <param name="handle">The handle of the type to create this instance for.</param>
        public KeyboardNumericDecimalContent(object handle)
            : base(handle)
        {
        }
    }
}
