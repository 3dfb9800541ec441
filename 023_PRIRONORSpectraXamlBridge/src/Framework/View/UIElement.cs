namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Base class representing objects that have a visual appearance within the XAML host.
    /// </summary>
    public class UIElement : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIElement"/> class.
        /// </summary>
        public UIElement()
            : base()
        {
        }

        /// <summary>
        /// Wraps an existing native element; used by the bridge when a native peer already exists,
        /// so no new native object is created here.
        /// </summary>
        internal UIElement(object handle)
            : base(handle)
        {
        }
    }
}
