namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Reusable button block. The parameterless constructor and the handle constructor must both
    /// stay, because the handle one passes straight to the base class.
    /// </summary>
    [XamlControl(Guid = "{66FFACDB-BE59-4055-A76E-13910185F2E4}")]
    public class KeyboardNumericDecimalSignedContent : XamlBridge.Framework.View.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the KeyboardNumericDecimalSignedContent class-
        /// </summary>
        public KeyboardNumericDecimalSignedContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericDecimalSignedContent class.
        /// </summary>
        /// <param name="handle">The handle of the type to create this instance for.</param>
        public KeyboardNumericDecimalSignedContent(object handle)
            : base(handle)
        {
        }
    }
}
