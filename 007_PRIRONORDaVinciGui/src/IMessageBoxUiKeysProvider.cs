namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interface for returning keys for UI components concerning message boxes
    /// </summary>
    public interface IMessageBoxUiKeysProvider
    {
        /// <summary>
        /// Returns the key for the placeholder where the view shall be put
        /// </summary>
        /// <param name="messageBoxSubtype">The subtype of the message box</param>
        /// <returns>The view key</returns>
        string GetViewKey(MessageBoxType messageBoxSubtype);

        /// <summary>
        /// Returns the key of the scope in which the placeholder resides
        /// </summary>
        string ScopeKey { get; }
    }
}
