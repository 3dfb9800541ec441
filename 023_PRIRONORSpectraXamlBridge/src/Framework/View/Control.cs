namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Base class of controls.
    /// </summary>
    public class Control : FrameworkElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Control"/> class.
        /// </summary>
        public Control()
            : base()
        {
        }

        /// <summary>
        /// Wraps an existing native control handle instead of creating a new native peer.
        /// </summary>
        internal Control(object handle)
            : base(handle)
        {
        }
    }
}
