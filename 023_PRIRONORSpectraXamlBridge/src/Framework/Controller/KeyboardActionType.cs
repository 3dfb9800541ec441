namespace PRIRONOR.Spectra.XamlBridge.Framework.Controller
{
    /// <summary>
    /// Represents the current action on the default input keyboard.
    /// </summary>
    public enum KeyboardActionType
    {
        /// <summary>
        /// Show is 0, so a default value means show.
        /// </summary>
        Show,
        Hide
    }
}
