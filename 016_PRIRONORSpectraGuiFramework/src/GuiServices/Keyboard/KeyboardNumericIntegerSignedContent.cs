namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Button block for signed integer input. Both constructors are kept; the handle one forwards
    /// to the base class unchanged.
    /// </summary>
    [XamlControl(Guid = "{D5A54011-F04F-42DF-9B75-F02846A6C57A}")]
    public class KeyboardNumericIntegerSignedContent : XamlBridge.Framework.View.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the KeyboardNumericIntegerSignedContent class-
        /// </summary>
        public KeyboardNumericIntegerSignedContent()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericIntegerSignedContent class.
        /// </summary>
        /// <param name="handle">The handle of the type to create this instance for.</param>
        public KeyboardNumericIntegerSignedContent(object handle)
            : base(handle)
        {
        }
    }
}
