namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// A keyboard control containing all alpha-numeric buttons in a small version for configuration GUI elements.
    /// </summary>
    [XamlControl(Guid = "{5B64DDA4-92A1-494F-B4D6-C05A088E8507}")]
    public class KeyboardNumericControlContentSmall : XamlBridge.Framework.View.UserControl
    {
        /// <summary>
        /// Initializes a new instance of the KeyboardNumericControlContentSmall class-
        /// </summary>
        public KeyboardNumericControlContentSmall()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericControlContentSmall class.
        /// </summary>
        /// <param name="handle">The handle of the type to create this instance for.</param>
        public KeyboardNumericControlContentSmall(object handle)
            : base(handle)
        {
        }
    }
}
