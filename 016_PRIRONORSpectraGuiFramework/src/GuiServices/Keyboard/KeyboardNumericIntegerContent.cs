namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Button block for integer input. Both constructors are kept; the handle one forwards to the
    /// base class unchanged.
    /// </summary>
    [XamlControl(Guid = "{D4F48EAA-A0FE-424D-9F57-3E98C87E4446}")]
    public class KeyboardNumericIntegerContent : XamlBridge.Framework.View.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the KeyboardNumericIntegerContent class-
        /// </summary>
        public KeyboardNumericIntegerContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericIntegerContent class.
        /// </summary>
        /// <param name="handle">The handle of the type to create this instance for.</param>
        public KeyboardNumericIntegerContent(object handle)
            : base(handle)
        {
        }
    }
}
