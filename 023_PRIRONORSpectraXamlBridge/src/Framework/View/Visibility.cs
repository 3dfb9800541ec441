namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// The main visibility states of a user control.
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// Visible is 0, so a default value shows the control; there is no Hidden state.
        /// </summary>
        Visible,
        Collapsed
    }
}
